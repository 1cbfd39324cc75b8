/*
 * Wraps this component's Redis access for sorted sets, lists, Lua scripts, server administration,
 * hashes, sets and plain keys. The synchronous wrappers call CheckOperation, take a client from
 * this.Manager for the single call and dispose it afterwards. The Eval* members turn a script into
 * its SHA1 through GetRedisLua and reuse the ExecLuaSha* wrappers. The async members await a
 * client from GetClientAsync and convert typed values to and from hash text through
 * Serializer.IRedisText, the Redis helpers and DData. Batched DData saves queue one hash write per
 * id in a transaction that is committed once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MongoDB.Bson.Serialization.Attributes;
using ServiceStack.Redis;
using ServiceStack.Redis.Generic;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// Static, so one value is shared by every RedisProxyComponent instance in the process; it
        /// starts out true.
        /// </summary>
        public static bool DisableSyncOperation = true;
        /// <summary>
        /// Also static and shared process-wide; it starts out false.
        /// </summary>
        public static bool EnableMainThreadSyncOperation = false;

        /// <summary>
        /// Zero-based rank counted from the highest score down: with a=5 and b=9, b is 0 and a is
        /// 1.
        /// </summary>
        public long GetItemIndexInSortedSetDesc(string setId, string item)
        {
            // Runs before a client is taken, so if it throws, no connection is borrowed from the
            // manager.
            CheckOperation();
            // The using block disposes the client whether the call returns or throws; the same
            // acquire, call and dispose steps repeat in each synchronous wrapper below.
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetItemIndexInSortedSetDesc(setId, item);
            }
        }

        public double GetItemScoreInSortedSet(string setId, string item)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetItemScoreInSortedSet(setId, item);
            }
        }

        /// <summary>
        /// Ranks are zero-based, both ends inclusive, in ascending score order: 0 and 9 give the
        /// ten lowest items, and negative ranks count from the end, so 0 and -1 return the whole
        /// set.
        /// </summary>
        public List<string> GetRangeFromSortedSet(string setId, int fromRank, int toRank)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeFromSortedSet(setId, fromRank, toRank);
            }
        }

        /// <summary>
        /// Same rank window read from the highest score down: 0 and 2 give the top three items.
        /// </summary>
        public List<string> GetRangeFromSortedSetDesc(string setId, int fromRank, int toRank)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeFromSortedSetDesc(setId, fromRank, toRank);
            }
        }

        /// <summary>
        /// Returns item-to-score pairs for the same inclusive rank window as GetRangeFromSortedSet.
        /// </summary>
        public IDictionary<string, double> GetRangeWithScoresFromSortedSet(string setId, int fromRank, int toRank)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSet(setId, fromRank, toRank);
            }
        }

        public IDictionary<string, double> GetRangeWithScoresFromSortedSetDesc(string setId, int fromRank, int toRank)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSetDesc(setId, fromRank, toRank);
            }
        }

        /// <summary>
        /// Selects by score rather than by rank and orders results from high to low; the long and
        /// double overloads differ only in the bound type they pass on.
        /// </summary>
        public IDictionary<string, double> GetRangeWithScoresFromSortedSetByHighestScore(string setId, long fromScore,
            long toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSetByHighestScore(setId, fromScore, toScore);
            }
        }

        public IDictionary<string, double> GetRangeWithScoresFromSortedSetByHighestScore(string setId, double fromScore,
            double toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSetByHighestScore(setId, fromScore, toScore);
            }
        }

        /// <summary>
        /// Score-bounded like the pair above, but ordered from low to high.
        /// </summary>
        public IDictionary<string, double> GetRangeWithScoresFromSortedSetByLowestScore(string setId, long fromScore,
            long toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSetByLowestScore(setId, fromScore, toScore);
            }
        }

        public IDictionary<string, double> GetRangeWithScoresFromSortedSetByLowestScore(string setId, double fromScore,
            double toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeWithScoresFromSortedSetByLowestScore(setId, fromScore, toScore);
            }
        }

        /// <summary>
        /// Counts every member regardless of score.
        /// </summary>
        public long GetSortedSetCount(string setId)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetSortedSetCount(setId);
            }
        }

        /// <summary>
        /// Counts members whose score lies between the two bounds, both included: scores 1, 5 and
        /// 10 with bounds 1 and 5 give 2.
        /// </summary>
        public long GetSortedSetCount(string setId, long fromScore, long toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetSortedSetCount(setId, fromScore, toScore);
            }
        }

        public long GetSortedSetCount(string setId, double fromScore, double toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetSortedSetCount(setId, fromScore, toScore);
            }
        }

        /// <summary>
        /// Tests membership only; the item's score plays no part.
        /// </summary>
        public bool ContainsSortedSetItem(string setId, string item)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.SortedSetContainsItem(setId, item);
            }
        }

        /// <summary>
        /// True only when the item was present and got removed.
        /// </summary>
        public bool RemoveItemFromSortedSet(string setId, string item)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveItemFromSortedSet(setId, item);
            }
        }

        /// <summary>
        /// Returns how many of the listed items were actually removed; items not in the set are not
        /// counted.
        /// </summary>
        public long RemoveItemsFromSortedSet(string setId, List<string> items)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveItemsFromSortedSet(setId, items);
            }
        }

        /// <summary>
        /// Removes by inclusive rank in ascending score order: 0 and 9 drop the ten lowest-scored
        /// items, and the result is how many went.
        /// </summary>
        public long RemoveRangeFromSortedSet(string setId, int minRank, int maxRank)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveRangeFromSortedSet(setId, minRank, maxRank);
            }
        }

        /// <summary>
        /// Removes members whose scores fall inside the inclusive bounds and returns that count.
        /// </summary>
        public long RemoveRangeFromSortedSetByScore(string setId, double fromScore, double toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveRangeFromSortedSetByScore(setId, fromScore, toScore);
            }
        }

        public long RemoveRangeFromSortedSetByScore(string setId, long fromScore, long toScore)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveRangeFromSortedSetByScore(setId, fromScore, toScore);
            }
        }

        /// <summary>
        /// Appends at the tail of the list.
        /// </summary>
        public void AddItemToList(string listId, string value)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.AddItemToList(listId, value);
            }
        }

        /// <summary>
        /// Appends each value at the tail, in the order given.
        /// </summary>
        public void AddRangeToList(string listId, List<string> values)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.AddRangeToList(listId, values);
            }
        }

        /// <summary>
        /// Inserts at the head, so the new value becomes index 0.
        /// </summary>
        public void PrependItemToList(string listId, string value)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.PrependItemToList(listId, value);
            }
        }

        public void PrependRangeToList(string listId, List<string> values)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.PrependRangeToList(listId, values);
            }
        }

        public List<string> GetAllItemsFromList(string listId)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetAllItemsFromList(listId);
            }
        }

        /// <summary>
        /// Both indexes are zero-based and inclusive; negative ones count from the tail, so 0 and
        /// -1 read the whole list.
        /// </summary>
        public List<string> GetRangeFromList(string listId, int startingFrom, int endingAt)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetRangeFromList(listId, startingFrom, endingAt);
            }
        }

        public long GetListCount(string listId)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetListCount(listId);
            }
        }

        /// <summary>
        /// Keeps only the inclusive index range and drops the rest: 0 and 99 leave at most the
        /// first 100 items.
        /// </summary>
        public void TrimList(string listId, int keepStartingFrom, int keepEndingAt)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.TrimList(listId, keepStartingFrom, keepEndingAt);
            }
        }

        /// <summary>
        /// Takes from the tail, so together with PushItemToList the list behaves as a stack; null
        /// comes back when the list is empty.
        /// </summary>
        public string PopItemFromList(string listId)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.PopItemFromList(listId);
            }
        }

        public void PushItemToList(string listId, string value)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.PushItemToList(listId, value);
            }
        }

        /// <summary>
        /// Adds at the head, while DequeueItemFromList takes from the tail, so the pair gives
        /// first-in, first-out order.
        /// </summary>
        public void EnqueueItemOnList(string listId, string value)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.EnqueueItemOnList(listId, value);
            }
        }

        public string DequeueItemFromList(string listId)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.DequeueItemFromList(listId);
            }
        }

        /// <summary>
        /// Removes every occurrence of item, not just the first, and returns how many were removed.
        /// </summary>
        public long RemoveItemFromList(string listId, string item)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.RemoveItemFromList(listId, item);
            }
        }

        /// <summary>
        /// The server caches the script and returns its SHA1, which is the reference the
        /// ExecLuaSha* methods expect.
        /// </summary>
        public string LoadLuaScript(string luaScript)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.LoadLuaScript(luaScript);
            }
        }

        /// <summary>
        /// Asks the server whether a script with this SHA1 is cached; EVALSHA with an unknown hash
        /// fails.
        /// </summary>
        public bool HasLuaScript(string sha1Ref)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.HasLuaScript(sha1Ref);
            }
        }

        /// <summary>
        /// Runs the cached script by SHA1 with keys as KEYS and args as ARGV, and reads the reply
        /// as a string.
        /// </summary>
        public string ExecLuaShaAsString(string sha1, string[] keys, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsString(sha1, keys, args);
            }
        }
        
        /// <summary>
        /// Overload without keys: KEYS is empty and args fill ARGV.
        /// </summary>
        public string ExecLuaShaAsString(string sha1, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsString(sha1, args);
            }
        }

        /// <summary>
        /// Same call, with the reply read as an integer.
        /// </summary>
        public long ExecLuaShaAsInt(string sha1, string[] keys, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsInt(sha1, keys, args);
            }
        }
        
        public long ExecLuaShaAsInt(string sha1, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsInt(sha1, args);
            }
        }

        /// <summary>
        /// Same call, with the reply read as a list of strings.
        /// </summary>
        public List<string> ExecLuaShaAsList(string sha1, string[] keys, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsList(sha1, keys, args);
            }
        }

        public List<string> ExecLuaShaAsList(string sha1, string[] args)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.ExecLuaShaAsList(sha1, args);
            }
        }

        /// <summary>
        /// Resolves the script through GetRedisLua, takes its SHA1 and runs it through
        /// ExecLuaShaAsInt, so CheckOperation runs only after GetRedisLua. Only the hash reaches
        /// the server, and EVALSHA needs the script already cached there.
        /// </summary>
        public long EvalAsInt(string redisLua, string[] keys, string[] args)
        {
            return ExecLuaShaAsInt(GetRedisLua(redisLua).GetSha1(), keys, args);
        }
        
        public long EvalAsInt(string redisLua, string[] args)
        {
            return ExecLuaShaAsInt(GetRedisLua(redisLua).GetSha1(), args);
        }

        /// <summary>
        /// Same lookup as EvalAsInt, ending in a string reply.
        /// </summary>
        public string EvalAsString(string redisLua, string[] keys, string[] args)
        {
            return ExecLuaShaAsString(GetRedisLua(redisLua).GetSha1(), keys, args);
        }
        
        public string EvalAsString(string redisLua, string[] args)
        {
            return ExecLuaShaAsString(GetRedisLua(redisLua).GetSha1(), args);
        }

        /// <summary>
        /// Same lookup, ending in a list reply.
        /// </summary>
        public List<string> EvalAsList(string redisLua, string[] keys, string[] args)
        {
            return ExecLuaShaAsList(GetRedisLua(redisLua).GetSha1(), keys, args);
        }

        public List<string> EvalAsList(string redisLua, string[] args)
        {
            return ExecLuaShaAsList(GetRedisLua(redisLua).GetSha1(), args);
        }

        /// <summary>
        /// The server blocks until the dataset is written to disk.
        /// </summary>
        public void Save()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.Save();
            }
        }

        /// <summary>
        /// Despite the library method's name, this is a synchronous call: it asks the server to
        /// write a snapshot in a background process and returns without waiting for that write.
        /// </summary>
        public void BackgroundSave()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.SaveAsync();
            }
        }

        /// <summary>
        /// Requests an append-only-file rewrite in the background and returns before it finishes.
        /// </summary>
        public void BackgroundRewriteAppendOnlyFile()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.RewriteAppendOnlyFileAsync();
            }
        }

        /// <summary>
        /// Deletes every key in the database this client is connected to, not only keys this
        /// component wrote.
        /// </summary>
        public void FlushDb()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.FlushDb();
            }
        }

        /// <summary>
        /// Reads one server configuration parameter by name.
        /// </summary>
        public string GetConfig(string item)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                return redisClient.GetConfig(item);
            }
        }

        public void SetConfig(string item, string value)
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.SetConfig(item, value);
            }
        }

        /// <summary>
        /// Writes the running configuration, including SetConfig changes, back to the server's
        /// config file.
        /// </summary>
        public void SaveConfig()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.SaveConfig();
            }
        }

        /// <summary>
        /// Saves the data and stops the server; ShutdownNoSave below stops it without saving.
        /// </summary>
        public void Shutdown()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.Shutdown();
            }
        }

        public void ShutdownNoSave()
        {
            CheckOperation();
            using (IRedisClient redisClient = this.Manager.GetClient())
            {
                redisClient.ShutdownNoSave();
            }
        }

        /// <summary>
        /// The async members from here on call CheckOperation nowhere directly; the ones that open
        /// a client await it from GetClientAsync and release it through await using. This one
        /// returns true only when the key existed and was removed.
        /// </summary>
        public async ETTask<bool> SafeRemoveKeyAsync(string key, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.RemoveKeyAsync(key, token);
            }
        }

        /// <summary>
        /// A missing hash yields an empty dictionary.
        /// </summary>
        public async ETTask<Dictionary<string, string>> SafeGetHashAllAsync(string hashId, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.GetAllEntriesFromHashAsync(hashId, token);
            }
        }

        /// <summary>
        /// Fetches the whole hash, then builds the DData from it; the client is already released
        /// before FromRedisHash runs.
        /// </summary>
        public async ETTask<DData> SafeLoadDDataAsync(string hashId, CancellationToken token = default)
        {
            return DData.FromRedisHash(await this.SafeGetHashAllAsync(hashId, token));
        }

        public async ETTask SafeSetValueAsync(string key, string value, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                await redisAsync.SetValueAsync(key, value, token);
            }
        }

        /// <summary>
        /// Converts value with ToRedisText and reuses the string overload, which returns true when
        /// the field was new and false when an existing one was overwritten.
        /// </summary>
        public ETTask<bool> SafeSetHashAsync(string hashId, string key, Serializer.IRedisText value, CancellationToken token = default)
        {
            return this.SafeSetHashAsync(hashId, key, value.ToRedisText(), token);
        }
        
        public async ETTask<bool> SafeSetHashAsync(string hashId, string key, string value, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.SetEntryInHashAsync(hashId, key, value, token);
            }
        }
        
        /// <summary>
        /// Writes all pairs in one command; fields already in the hash but absent from the pairs
        /// keep their values.
        /// </summary>
        public async ETTask SafeSetMultiHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                await redisAsync.SetRangeInHashAsync(hashId, keyValuePairs, token);
            }
        }

        /// <summary>
        /// Turns each typed value into text with Redis.ToHashText, then writes the pairs as above.
        /// </summary>
        public ETTask SafeSetMultiHashAsync<T>(string hashId, Dictionary<string, T> dict, CancellationToken token = default) where T : Serializer.IRedisText
        {
            return this.SafeSetMultiHashAsync(hashId, Redis.ToHashText(dict), token);
        }

        /// <summary>
        /// Deletes the whole hash before writing dict, so fields missing from dict do not survive.
        /// The two commands run one after the other on the same client, and with no token taken,
        /// neither can be cancelled.
        /// </summary>
        public async ETTask SafeUpdateHashAsync<T>(string hashId, Dictionary<string, T> dict) where T : Serializer.IRedisText
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                var text = Redis.ToHashText(dict);
                await redisAsync.RemoveAllFromHashAsync(hashId);
                await redisAsync.SetRangeInHashAsync(hashId, text);
            }
        }
        
        /// <summary>
        /// True only when the field existed.
        /// </summary>
        public async ETTask<bool> SafeRemoveHashAsync(string hashId, string key, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.RemoveEntryFromHashAsync(hashId, key, token);
            }
        }

        /// <summary>
        /// Returns how many of the keys were present and removed.
        /// </summary>
        public async ETTask<long> SafeRemoveMultiHashAsync(string hashId, ICollection<string> keys, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.RemoveEntryFromHashAsync(hashId, keys, token);
            }
        }

        /// <summary>
        /// Set members are unique, so items already present stay as they are.
        /// </summary>
        public async ETTask SafeAddRangeToSetAsync(string setId, List<string> items, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                await redisAsync.AddRangeToSetAsync(setId, items, token);
            }
        }

        public async ETTask SafeAddItemToSetAsync(string setId, string item, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                await redisAsync.AddItemToSetAsync(setId, item, token);
            }
        }

        public async ETTask SafeRemoveItemFromSetAsync(string setId, string item, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                await redisAsync.RemoveItemFromSetAsync(setId, item, token);
            }
        }

        /// <summary>
        /// True when item was new to the set; false when it already existed and only its score was
        /// replaced.
        /// </summary>
        public async ETTask<bool> SafeAddItemToSortedSetAsync(
            string setId, string item, double score, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.AddItemToSortedSetAsync(setId, item, score, token);
            }
        }

        /// <summary>
        /// Adds or rescores every item in scores; this overload takes long scores and the next one
        /// takes doubles.
        /// </summary>
        public async ETTask<long> SafeAddRangeToSortedSetAsync(
            string setId, IDictionary<string, long> scores, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.AddRangeToSortedSetAsync(setId, scores, token);
            }
        }

        public async ETTask<long> SafeAddRangeToSortedSetAsync(
            string setId, IDictionary<string, double> scores, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.AddRangeToSortedSetAsync(setId, scores, token);
            }
        }

        /// <summary>
        /// Adds score to the item's current score, starting from 0 when the item is absent: adding
        /// 3 and then 4 leaves 7.
        /// </summary>
        public async ETTask<long> SafeIncrementItemInSortedSetAsync(
            string setId, string item, long score, CancellationToken token = default)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                return await redisAsync.IncrementItemInSortedSetAsync(setId, item, score, token);
            }
        }
        
        /// <summary>
        /// s is null when the field is absent, and that null goes to FromText unchanged.
        /// </summary>
        public async ETTask<T> GetHashAsync<T>(string hashId, string key, CancellationToken token = default) where T : Serializer.IRedisText, new()
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                string s = await redisAsync.GetValueFromHashAsync(hashId, key, token);
                return Redis.FromText<T>(s);
            }
        }

        /// <summary>
        /// Converts every field of the hash to T through Redis.FromHashText.
        /// </summary>
        public async ETTask<Dictionary<string, T>> GetHashAllAsync<T>(string hashId, CancellationToken token = default) where T : Serializer.IRedisText, new()
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                var textHash = await redisAsync.GetAllEntriesFromHashAsync(hashId, token);
                return Redis.FromHashText<T>(textHash);
            }
        }

        /// <summary>
        /// Same text conversion as SafeSetHashAsync, delegated to the string overload of
        /// SetHashAsync.
        /// </summary>
        public ETTask<bool> SetHashAsync(string hashId, string key, Serializer.IRedisText value, CancellationToken token = default)
        {
            return this.SetHashAsync(hashId, key, value.ToRedisText(), token);
        }

        public ETTask SetMultiHashAsync<T>(string hashId, Dictionary<string, T> dict, CancellationToken token = default) where T : Serializer.IRedisText
        {
            return this.SetMultiHashAsync(hashId, Redis.ToHashText(dict), token);
        }
        
        /// <summary>
        /// Values come back in the order of keys, one per key with null for missing fields, so
        /// list[i] belongs to keys[i].
        /// </summary>
        public async ETTask<List<T>> GetMultiHashAsync<T>(string hashId, string[] keys, CancellationToken token = default) where T : Serializer.IRedisText, new()
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                List<string> ss = await redisAsync.GetValuesFromHashAsync(hashId, keys, token);
                List<T> list = new List<T>();
                foreach (var item in ss)
                {
                    list.Add(Redis.FromText<T>(item));
                }

                return list;
            }
        }
        
        /// <summary>
        /// Same clear-then-write sequence as SafeUpdateHashAsync.
        /// </summary>
        public async ETTask UpdateHashAsync<T>(string hashId, Dictionary<string, T> dict) where T : Serializer.IRedisText
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                var text = Redis.ToHashText(dict);
                await redisAsync.RemoveAllFromHashAsync(hashId);
                await redisAsync.SetRangeInHashAsync(hashId, text);
            } 
        }
        
        /// <summary>
        /// Merges all of data's fields into the hash; stored fields absent from data stay.
        /// </summary>
        public ETTask SafeSaveDDataAsync(string hashId, DData data)
        {
            return this.SafeSetMultiHashAsync(hashId, data.ToRedisHash());
        }
        
        /// <summary>
        /// Pairs hashIds[i] with datas[i]; datas needs at least as many entries as hashIds, or the
        /// indexing throws.
        /// </summary>
        public async ETTask SafeSaveDDataAsync(string[] hashIds, DData[] datas)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                // Queued commands reach the server only at CommitAsync and run there as one
                // MULTI/EXEC block.
                IRedisTransactionAsync t = await redisAsync.CreateTransactionAsync();
                for (int i = 0; i < hashIds.Length; i++)
                {
                    // Copies into locals declared inside the loop so each queued lambda captures
                    // its own id and text; the lambdas run at commit, after the loop has finished.
                    var hashId = hashIds[i];
                    var text = datas[i].ToRedisHash();
                    t.QueueCommand(r => r.SetRangeInHashAsync(hashId, text));
                }

                await t.CommitAsync();
            } 
        }

        /// <summary>
        /// Stores the whole DData as the text of one field, under index, instead of spreading its
        /// fields over the hash.
        /// </summary>
        public ETTask<bool> SafeSaveDDataAsync(string hashId, string index, DData data)
        {
            return this.SafeSetHashAsync(hashId, index, data.ToRedis());
        }

        /// <summary>
        /// Merges the given fields into the hash; fields not present in dirtyFields keep their
        /// stored values. A null field is a removed one: it leaves the hash (and dirtyFields), as
        /// UpdateDDataAsync does, rather than being written as the text "null".
        /// </summary>
        public async ETTask SafeUpdateDDataAsync(string hashId, DData dirtyFields)
        {
            // A null result means nothing was removed, so the removal round trip is skipped.
            List<string> removed = TakeRemovedFields(dirtyFields);
            if (removed != null) await this.SafeRemoveMultiHashAsync(hashId, removed);
            // Skipped when only removals were left or nothing changed, so no empty field set is
            // written.
            if (dirtyFields.Count > 0) await this.SafeSetMultiHashAsync(hashId, dirtyFields.ToRedisHash());
        }
        
        /// <summary>
        /// Works like the batched save above: one transaction, with each dirtyFields[i] merged into
        /// hashIds[i] at commit.
        /// </summary>
        public async ETTask SafeUpdateDDataAsync(string[] hashIds, DData[] dirtyFields)
        {
            await using (IRedisClientAsync redisAsync = await this.Manager.GetClientAsync())
            {
                var t = await redisAsync.CreateTransactionAsync();
                for (int i = 0; i < hashIds.Length; i++)
                {
                    var hashId = hashIds[i];
                    var text = dirtyFields[i].ToRedisHash();
                    t.QueueCommand(r => r.SetRangeInHashAsync(hashId, text));
                }

                await t.CommitAsync();
            } 
        }

        /// <summary>
        /// Resolves the SHA1 the same way as the synchronous EvalAsInt and awaits the async
        /// ExecLuaSha call.
        /// </summary>
        public async ETTask<long> SafeEvalAsIntAsync(string redisLua, string[] keys, string[] args, CancellationToken token = default)
        {
            return await this.ExecLuaShaAsIntAsync(this.GetRedisLua(redisLua).GetSha1(), keys, args, token);
        }
        
        public async ETTask<long> SafeEvalAsIntAsync(string redisLua, string[] args, CancellationToken token = default)
        {
            return await this.ExecLuaShaAsIntAsync(this.GetRedisLua(redisLua).GetSha1(), args, token);
        }

        /// <summary>
        /// Same SHA1 lookup, ending in a string reply.
        /// </summary>
        public async ETTask<string> SafeEvalAsStringAsync(string redisLua, string[] keys, string[] args, CancellationToken token = default)
        {
            return await this.ExecLuaShaAsStringAsync(this.GetRedisLua(redisLua).GetSha1(), keys, args, token);
        }
        
        public async ETTask<string> SafeEvalAsStringAsync(string redisLua, string[] args, CancellationToken token = default)
        {
            return await this.ExecLuaShaAsStringAsync(this.GetRedisLua(redisLua).GetSha1(), args, token);
        }
    }
}
