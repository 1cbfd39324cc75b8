/*
 * Wraps Redis commands one per method: each takes a client from this.Manager inside a using block,
 * sends one command and disposes the client before returning, so no method keeps a connection
 * between calls. The async methods cover lists, Lua scripts addressed by SHA1 and server
 * management, and await the library's async calls with no extra checks. The Eval overloads send a
 * script registered by name through ExecLuaAs*Async. The synchronous methods cover strings, keys,
 * hashes, sets and sorted sets, and first call CheckOperation, which throws when sync calls are
 * switched off or are made on the main thread without permission. Copy is the only method built
 * from others, running Dump and then Restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ETModel;
using ServiceStack;
using ServiceStack.Caching;
using ServiceStack.Redis;
using ServiceStack.Text;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        /// <summary>
        /// In each async wrapper the using block spans the await, so the client stays open until
        /// the awaited command finishes and is disposed right after. None of these methods calls
        /// CheckOperation, so they may run on the main thread.
        /// </summary>
        public async ETTask<long> GetListCountAsync(string listId, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Redis counts a missing key as an empty list, so an unknown listId gives 0 rather
                // than an error.
                return  await client.GetListCountAsync(listId);
            }
        }
        
        /// <summary>
        /// Keeps only the elements from keepStartingFrom to keepEndingAt, both inclusive, and
        /// deletes the rest. Negative indexes count from the tail, so (0, 99) keeps the first 100
        /// items and (-10, -1) keeps the last 10.
        /// </summary>
        public async ETTask TrimListAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.TrimListAsync(listId, keepStartingFrom, keepEndingAt);
            }
        }

        

        public async ETTask<string> PopItemFromListAsync(string listId, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // On an empty or missing list Redis answers nil, which comes back as null rather
                // than as an exception.
                return await client.PopItemFromListAsync(listId);
            }
        }

        

        public async ETTask PushItemToListAsync(string listId, string value, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.PushItemToListAsync(listId, value);
            }
        }

        public async ETTask EnqueueItemOnListAsync(string listId, string value, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.EnqueueItemOnListAsync(listId, value);
            }
        }
        
        public async ETTask<string> DequeueItemFromListAsync(string listId, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.DequeueItemFromListAsync(listId);
            } 
        }
        public async ETTask<long> RemoveItemFromListAsync(string listId, string item, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Removes every element equal to item and returns how many were removed, or 0 if
                // none matched.
                return await client.RemoveItemFromListAsync(listId, item);
            }
        }

        public async ETTask<string> LoadLuaScriptAsync(string body, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Redis answers SCRIPT LOAD with the script's SHA1 as a bulk string, which the
                // library returns as raw bytes.
                byte[] loadLuaBytes = await client.LoadLuaScriptAsync(body);
                // Decoded to text so that the hash can be stored and passed to HasLuaScriptAsync
                // and the ExecLuaSha* methods, which all take it as a string.
                string sha1 = loadLuaBytes.FromUtf8Bytes();
                return sha1;
            }
        }

        public async ETTask<bool> HasLuaScriptAsync(string sha1Ref, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // The server's script cache can lose a loaded script, for example on restart or
                // SCRIPT FLUSH, so this check tells whether the SHA1 can still be run.
                return await client.HasLuaScriptAsync(sha1Ref);
            }
        }

        /// <summary>
        /// The overloads that take keys send them as KEYS and args as ARGV. The overloads without
        /// keys send args only, so the script sees an empty KEYS table.
        /// </summary>
        public async ETTask<string> ExecLuaShaAsStringAsync(string sha1, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsStringAsync(sha1, keys, args);
            }
        }
        public async ETTask<string> ExecLuaShaAsStringAsync(string sha1, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsStringAsync(sha1, args);
            }
        }

        /// <summary>
        /// For scripts that return a Redis integer; Redis truncates a Lua number to an integer when
        /// it builds the reply.
        /// </summary>
        public async ETTask<long> ExecLuaShaAsIntAsync(string sha1, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsIntAsync(sha1, keys, args);
            }
        }
        public async ETTask<long> ExecLuaShaAsIntAsync(string sha1, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsIntAsync(sha1, args);
            }
        }

        /// <summary>
        /// For scripts that return a Lua table, which arrives as a multi-bulk reply and is turned
        /// into a list of strings.
        /// </summary>
        public async ETTask<List<string>> ExecLuaShaAsListAsync(string sha1, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsListAsync(sha1, keys, args);
            }
        }
        public async ETTask<List<string>> ExecLuaShaAsListAsync(string sha1, string[] args, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                return await client.ExecLuaShaAsListAsync(sha1, args);
            }
        }
        
        //////////////////////////Redis Lua//////////////////////////
        public ARedisLua GetRedisLua(string name)
        {
            // Looks up the ARedisLua registered under name in LuaSha1Dict. An unknown name returns
            // null instead of throwing, so callers must check the result.
            if (this.LuaSha1Dict.TryGetValue(name, out ARedisLua arl))
            {
                return arl;
            }
            return null;
        }

        /// <summary>
        /// The Eval overloads run the script registered under the name redisLua (see Load) by its
        /// SHA1, through ExecLuaAs*Async, which loads it again once when the server answers NOSCRIPT.
        /// </summary>
        public async ETTask<long> EvalAsIntAsync(string redisLua, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            // keys and args are passed on unchanged. The overloads without keys below mirror the
            // ExecLuaSha* pairs, where the script gets only ARGV.
            return await this.ExecLuaAsIntAsync(redisLua, keys, args, token);
        }

        public async ETTask<long> EvalAsIntAsync(string redisLua, string[] args, CancellationToken token = default(CancellationToken))
        {
            return await this.ExecLuaAsIntAsync(redisLua, args, token);
        }

        public async ETTask<string> EvalAsStringAsync(string redisLua, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            return await this.ExecLuaAsStringAsync(redisLua, keys, args, token);
        }

        public async ETTask<string> EvalAsStringAsync(string redisLua, string[] args, CancellationToken token = default(CancellationToken))
        {
            return await this.ExecLuaAsStringAsync(redisLua, args, token);
        }

        public async ETTask<List<string>> EvalAsListAsync(string redisLua, string[] keys, string[] args, CancellationToken token = default(CancellationToken))
        {
            return await this.ExecLuaAsListAsync(redisLua, keys, args, token);
        }

        
        public async ETTask<List<string>> EvalAsListAsync(string redisLua, string[] args, CancellationToken token = default(CancellationToken))
        {
            return await this.ExecLuaAsListAsync(redisLua, args, token);
        }
        
        // Manage Commands
        public async ETTask ForegroundSaveAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // SAVE blocks the Redis server until the snapshot is written, so every other
                // client waits. BackgroundSaveAsync below forks a child process instead, and the
                // server keeps serving.
                await client.ForegroundSaveAsync();
            }
        }

        public async ETTask BackgroundSaveAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.BackgroundSaveAsync();
            }
        }

        public async ETTask BackgroundRewriteAppendOnlyFileAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Asks the server to rewrite its append-only file in the background, compacting it
                // to the minimal set of commands that rebuilds the current data.
                await client.BackgroundRewriteAppendOnlyFileAsync();
            }
        }

        public async ETTask FlushDbAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Deletes every key in the database this client has selected; other databases on
                // the same server are untouched.
                await client.FlushDbAsync();
            }
        }
        
        public async ETTask<string> GetConfigAsync(string item, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // item is a CONFIG GET parameter name, and the reply is returned as a string.
                return await client.GetConfigAsync(item);
            }
        }

        public async ETTask SetConfigAsync(string item, string value, CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Changes only the running server's settings. SaveConfigAsync must follow for the
                // change to be written to the config file; otherwise a restart loses it.
                await client.SetConfigAsync(item, value);
            }
        }

        public async ETTask SaveConfigAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.SaveConfigAsync();
            }
        }

        public async ETTask ShutdownAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                // SHUTDOWN saves according to the server's persistence settings before it stops.
                // ShutdownNoSaveAsync below stops without saving, so writes made since the last
                // snapshot are lost.
                await client.ShutdownAsync();
            }
        }

        public async ETTask ShutdownNoSaveAsync(CancellationToken token = default(CancellationToken))
        {
            using (IRedisClient client = this.Manager.GetClient())
            {
                await client.ShutdownNoSaveAsync();
            }
        }

        /// <summary>
        /// Guard that each synchronous method talking to Redis runs first. DisableSyncOperation is
        /// tested before the thread check, so it rejects sync calls on every thread. The second
        /// test rejects them only on the main thread, unless EnableMainThreadSyncOperation is set.
        /// Example: with both flags false, a call from a worker thread passes and the same call
        /// from the main thread throws.
        /// </summary>
        private void CheckOperation()
        {
            if (DisableSyncOperation)
            {
                throw new InvalidOperationException("Redis disable sync block operation.");
            }
            if (OneThreadSynchronizationContext.Instance.IsMainThread && !EnableMainThreadSyncOperation)
            {
                throw new InvalidOperationException("Redis sync operation is disable on main thread, it will block thread.");
            }
        }

        public void SetValue(string key, string value)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                ((ICacheClient)client).Set<string>(key, value);
            }
        }

        public void SetValues(Dictionary<string, string> map)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Writes all pairs of map in one call, replacing any existing values for those
                // keys.
                client.SetValues(map);
            }
        }

        public bool SetValueIfNotExists(string key, string value)
        {
            this.CheckOperation();
            // Returns true only when the key was absent and has now been set. An existing key is
            // left unchanged, and false is returned.
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.SetValueIfNotExists(key, value);
            }
        }

        public bool SetValueIfExists(string key, string value)
        {
            this.CheckOperation();
            // The reverse case: writes only when the key already exists, and otherwise returns
            // false without creating the key.
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.SetValueIfExists(key, value);
            }
        }

        public string GetAndSetValue(string key, string value, CancellationToken token = default(CancellationToken))
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Replaces the value and returns the previous one in a single command, or null if
                // the key did not exist.
                return client.GetAndSetValue(key, value);
            }
        }

        public bool ContainsKey(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.ContainsKey(key);
            }
        }

        public List<string> GetAllKeys()
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Lists every key in the current database in one reply. On a large database this
                // can stall both the server and the calling thread.
                return client.GetAllKeys();
            }
        }

        public IEnumerable<string> GetKeysByPattern(string pattern)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // ToList reads the whole sequence while the client is still open. A lazy sequence
                // returned instead would be enumerated after the using block had disposed the
                // client.
                return ((ICacheClientExtended)client).GetKeysByPattern(pattern).ToList();
            }
        }

        public string GetValue(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetValue(key);
            }
        }

        public List<string> GetValues(List<string> keys)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // All keys are read in one call rather than one round trip per key.
                return client.GetValues(keys);
            }
        }

        public long IncrementValue(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // INCR treats a missing key as 0, so the first call returns 1. A value that is not
                // an integer makes the server reply with an error.
                return client.IncrementValue(key);
            }
        }

        public long IncrementValueBy(string key, int count)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // count is an int, so one step stays within int range, while the stored counter
                // and the result are 64-bit.
                return client.IncrementValueBy(key, count);
            }
        }

        public long DecrementValue(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.DecrementValue(key);
            }
        }

        public long DecrementValueBy(string key, int count)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.DecrementValueBy(key, count);
            }
        }

        public bool RemoveKey(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Goes through ICacheClient.Remove; the bool reports whether a key was removed.
                return ((ICacheClient)client).Remove(key);
            }
        }

        public void RemoveKeys(IEnumerable<string> keys)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                ((ICacheClient)client).RemoveAll(keys);
            }
        }

        public void RemoveByPattern(string pattern)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                ((IRemoveByPattern)client).RemoveByPattern(pattern);
            }
        }

        public void RemoveByRegex(string pattern)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                ((IRemoveByPattern)client).RemoveByRegex(pattern);
            }
        }

        public void RemoveExpiredEntries()
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                ((ICacheClientExtended)client).RemoveExpiredEntries();
            }
        }

        public byte[] Dump(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // DUMP returns the value in Redis's own serialization format, which only Restore
                // can use. A missing key gives null.
                return (client as IRedisNativeClient).Dump(key);
            }
        }

        public bool Restore(string key, long expireMs, byte[] dumpValue)
        {
            this.CheckOperation();
            // A null dump, such as Dump returns for a missing key, counts as success without
            // contacting the server. Copying a missing key therefore returns true and creates
            // nothing.
            if (dumpValue == null)
            {
                return true;
            }
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Success means the decoded reply equals OK. expireMs is the TTL of the restored
                // key in milliseconds.
                return (client as IRedisNativeClient).Restore(key, expireMs, dumpValue).FromUtf8Bytes() == "OK";
            }
        }

        public bool Restore(string key, byte[] dumpValue)
        {
            this.CheckOperation();
            if (dumpValue == null)
            {
                return true;
            }
            using (IRedisClient client = this.Manager.GetClient())
            {
                // A TTL of 0 tells RESTORE to create the key with no expiry.
                return (client as IRedisNativeClient).Restore(key, 0L, dumpValue).FromUtf8Bytes() == "OK";
            }
        }

        public bool Copy(string fromKey, string toKey)
        {
            this.CheckOperation();
            // Dump and Restore each take their own client and run CheckOperation again, so the
            // copy is two separate commands. A write to fromKey between them does not reach toKey.
            return this.Restore(toKey, this.Dump(fromKey));
        }

        public bool Copy(string fromKey, string toKey, long expireMs)
        {
            this.CheckOperation();
            // Works the same way, but toKey gets expireMs as its TTL whatever TTL fromKey had.
            return this.Restore(toKey, expireMs, this.Dump(fromKey));
        }

        public string Type(string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Returns Redis's type name for the key, such as string, list, set, zset or hash,
                // or none when the key does not exist.
                return client.Type(key);
            }
        }

        public void RenameKey(string fromName, string toName)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // RENAME overwrites toName if it already exists.
                client.RenameKey(fromName, toName);
            }
        }

        public bool SetHash(string hashId, string key, string value)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // True when the field was newly created, false when an existing field was
                // overwritten.
                return client.SetEntryInHash(hashId, key, value);
            }
        }

        public bool SetHashIfNotExists(string hashId, string key, string value)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.SetEntryInHashIfNotExists(hashId, key, value);
            }
        }

        public void SetMultiHash(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Writes all pairs into the hash in one call, overwriting fields that already
                // exist.
                client.SetRangeInHash(hashId, keyValuePairs);
            }
        }

        public List<string> GetHashKeys(string hashId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetHashKeys(hashId);
            }
        }

        public Dictionary<string, string> GetHashAll(string hashId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Reads every field and value of the hash in one reply; a missing hash gives an
                // empty dictionary.
                return client.GetAllEntriesFromHash(hashId);
            }
        }

        public string GetHash(string hashId, string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetValueFromHash(hashId, key);
            }
        }

        public List<string> GetMultiHash(string hashId, params string[] keys)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // params lets callers list the fields inline, and the values come back in the same
                // order as keys.
                return client.GetValuesFromHash(hashId, keys);
            }
        }

        public long GetHashCount(string hashId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // A missing hash counts as empty and gives 0.
                return client.GetHashCount(hashId);
            }
        }

        public bool ContainsHashEntry(string hashId, string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.HashContainsEntry(hashId, key);
            }
        }

        public long IncrementHash(string hashId, string key, int incrementBy)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // The overload is chosen by argument type. IncrementHash(h, k, 5) binds to this
                // int version and returns a long, while IncrementHash(h, k, 0.5) binds to the
                // double version below.
                return client.IncrementValueInHash(hashId, key, incrementBy);
            }
        }

        public double IncrementHash(string hashId, string key, double incrementBy)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.IncrementValueInHash(hashId, key, incrementBy);
            }
        }

        public bool RemoveHash(string hashId, string key)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.RemoveEntryFromHash(hashId, key);
            }
        }

        public long RemoveMultiHash(string hashId, ICollection<string> keys)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Deletes several fields in one call through the RedisExtensions helper, which
                // takes the client as RedisClient. The result is the number of fields removed.
                return RedisExtensions.RemoveEntriesFromHash(client as RedisClient, hashId, keys);
            }
        }

        public void AddItemToSet(string setId, string item)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Adding an item that is already in the set leaves the set unchanged.
                client.AddItemToSet(setId, item);
            }
        }

        public void AddRangeToSet(string setId, List<string> items)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                client.AddRangeToSet(setId, items);
            }
        }

        public HashSet<string> GetAllItemsFromSet(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetAllItemsFromSet(setId);
            }
        }

        public string GetRandomItemFromSet(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Returns a member without removing it; PopItemFromSet below removes the member it
                // returns.
                return client.GetRandomItemFromSet(setId);
            }
        }

        public HashSet<string> GetDifferencesFromSet(string fromSetId, params string[] withSetIds)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Members of fromSetId that appear in none of withSetIds. For example, {a,b,c}
                // minus {b} and {c} gives {a}.
                return client.GetDifferencesFromSet(fromSetId, withSetIds);
            }
        }

        public HashSet<string> GetIntersectFromSets(params string[] setIds)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Members present in every listed set, so one missing set makes the result empty.
                return client.GetIntersectFromSets(setIds);
            }
        }

        public HashSet<string> GetUnionFromSets(params string[] setIds)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetUnionFromSets(setIds);
            }
        }

        public string PopItemFromSet(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.PopItemFromSet(setId);
            }
        }

        public List<string> PopItemsFromSet(string setId, int count)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Removes up to count random members; a smaller set gives all the members it has.
                return client.PopItemsFromSet(setId, count);
            }
        }

        public long GetSetCount(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // A missing set counts as empty and gives 0.
                return client.GetSetCount(setId);
            }
        }

        public bool ContainsSetItem(string setId, string item)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.SetContainsItem(setId, item);
            }
        }

        public void RemoveItemFromSet(string setId, string item)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                client.RemoveItemFromSet(setId, item);
            }
        }

        public bool AddItemToSortedSet(string setId, string item, double score)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // score decides the member's order, and adding a member that already exists
                // updates its score.
                return client.AddItemToSortedSet(setId, item, score);
            }
        }

        public double IncrementItemInSortedSet(string setId, string item, double incrementBy)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.IncrementItemInSortedSet(setId, item, incrementBy);
            }
        }

        public double IncrementItemInSortedSet(string setId, string item, long incrementBy)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // This long overload still returns a double, because sorted-set scores are stored
                // as floating point.
                return client.IncrementItemInSortedSet(setId, item, incrementBy);
            }
        }

        public long AddRangeToSortedSet(string setId, IEnumerable<KeyValuePair<string, double>> items)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Adds all pairs in one call through the RedisExtensions helper, which takes the
                // client as RedisClient. Each pair's value is the member's score.
                return RedisExtensions.AddRangeToSortedSet(client as RedisClient, setId, items);
            }
        }

        public long AddRangeToSortedSet(string setId, IEnumerable<KeyValuePair<string, long>> items)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return RedisExtensions.AddRangeToSortedSet(client as RedisClient, setId, items);
            }
        }

        public List<string> GetAllItemsFromSortedSet(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Members in ascending score order; the Desc variant below returns the highest
                // score first.
                return client.GetAllItemsFromSortedSet(setId);
            }
        }

        public List<string> GetAllItemsFromSortedSetDesc(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                return client.GetAllItemsFromSortedSetDesc(setId);
            }
        }

        public IDictionary<string, double> GetAllWithScoresFromSortedSet(string setId)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // Each member mapped to its score, read in one reply.
                return client.GetAllWithScoresFromSortedSet(setId);
            }
        }

        public long GetItemIndexInSortedSet(string setId, string item)
        {
            this.CheckOperation();
            using (IRedisClient client = this.Manager.GetClient())
            {
                // The member's zero-based rank in ascending score order, so the member with the
                // lowest score has rank 0.
                return client.GetItemIndexInSortedSet(setId, item);
            }
        }
    }
}
