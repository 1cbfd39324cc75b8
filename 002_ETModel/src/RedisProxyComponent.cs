/*
 * Maps a DData record onto Redis hashes and wraps the key and hash commands of a Redis client in
 * async and blocking calls. Awake builds the connection string, creates the pooled client manager
 * and then calls Load, which registers every Lua script class by name. The load, save and update
 * helpers for DData turn records into hash fields, or into single field values, and forward the
 * work to lower-level members of this class. Batch reads of many hashes go through one registered
 * Lua script and come back as one string, which ParseHashAll splits into one dictionary per hash
 * id, in input order. OnDisposed releases the manager and empties the script registry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ServiceStack.Redis;

namespace ETModel
{
    /// <summary>
    /// 优先执行Lua脚本的RedisClient,减少网络请求提升性能
    /// 如果遇到 Lua Busy 参考：https://developpaper.org/redis-lua-killing-long-time-script/
    /// </summary>
    public partial class RedisProxyComponent: Component
    {
        /// <summary>
        /// Assigned by Awake from the config it receives, before the connection string is built
        /// from it.
        /// </summary>
        public RedisConfig Config;
        /// <summary>
        /// Created in Awake and disposed in OnDisposed; GetClientStats reads its statistics.
        /// </summary>
        public PooledRedisClientManager Manager;//可以配置连接池
        
        //所有Lua脚本的
        private readonly Dictionary<string, ARedisLua> LuaSha1Dict = new Dictionary<string, ARedisLua>();
        
        #region 组合操作(Lua版 通过一次RPC调用完成多次操作, 更高效.)

        /// <summary>
        /// Makes one round trip for many hashes: it runs the script registered as
        /// "RedisLua_BatchGetHashAll" with hashIds as its keys and reads back a single string.
        /// ParseHashAll then turns that string into an array of dictionaries aligned with hashIds.
        /// </summary>
        public async ETTask<Dictionary<string, string>[]> GetHashAllAsync(string[] hashIds, CancellationToken token = default)
        {
            var jsonStr = await EvalAsStringAsync("RedisLua_BatchGetHashAll", hashIds, token);
            return ParseHashAll(hashIds, jsonStr);
        }
        
        /// <summary>
        /// Reads the whole hash with the single-hash GetHashAllAsync overload and converts it with
        /// DData.FromRedisHash.
        /// </summary>
        public async ETTask<DData> LoadDDataAsync(string hashId, CancellationToken token = default)
        {
            return DData.FromRedisHash(await GetHashAllAsync(hashId, token));
        }

        /// <summary>
        /// Uses one multi-field read on a single hash. The returned list is positional, so
        /// redisValues[i] belongs to keys[i]; for keys ["a","b"] the list is [valueOfA, valueOfB].
        /// A repeated key is written to the dictionary twice, and the last write stands.
        /// </summary>
        public async ETTask<Dictionary<string, DData>> LoadDDataMultiAsync(string hashId, string[] keys, CancellationToken token = default)
        {
            var redisValues = await GetMultiHashAsync(hashId, keys, token);
            var dict = new Dictionary<string, DData>(keys.Length);
            for (int i = 0; i < keys.Length; i++)
                dict[keys[i]] = DData.FromRedis(redisValues[i]);
            return dict;
        }

        /// <summary>
        /// The result array has the same length as hashIds. Each slot is converted from the
        /// matching dictionary that ParseHashAll produced.
        /// </summary>
        public async ETTask<DData[]> LoadDDatasAsync(string[] hashIds, CancellationToken token = default)
        {
            var hashAllArr = await GetHashAllAsync(hashIds, token);
            var arr = new DData[hashAllArr.Length];
            for (int i = 0; i < hashAllArr.Length; i++)
                arr[i] = DData.FromRedisHash(hashAllArr[i]);
            return arr;
        }
        
        /// <summary>
        /// An absent field makes GetHashAsync return null, so the method returns null rather than
        /// an empty DData.
        /// </summary>
        public async ETTask<DData> LoadDDataAsync(string hashId, string key)
        {
            string value = await GetHashAsync(hashId, key);
            if (value == null) return null;
            return DData.FromRedis(value);
        }

        /// <summary>
        /// Writes every field that data.ToRedisHash() yields into the hash in one call.
        /// </summary>
        public ETTask SaveDDataAsync(string hashId, DData data) => SetMultiHashAsync(hashId, data.ToRedisHash());

        /// <summary>
        /// Awaits each hash before starting the next, so N hashes cost N sequential round trips.
        /// datas is indexed by the positions of hashIds and must be at least as long.
        /// </summary>
        public async ETTask SaveDDataAsync(string[] hashIds, DData[] datas)
        {
            for (int i = 0; i < hashIds.Length; i++)
                await SaveDDataAsync(hashIds[i], datas[i]);
        }

        /// <summary>
        /// Stores the whole record, serialized by ToRedis, as the value of a single field named
        /// index.
        /// </summary>
        public ETTask<bool> SaveDDataAsync(string hashId, string index, DData data) => SetHashAsync(hashId, index, data.ToRedis());

        /// <summary>
        /// Applies a delta. A field whose value is null means delete, and all other fields are
        /// written. Deletions go first, then the write, which is skipped when nothing is left. For
        /// example {a:"1", b:null} removes b and then writes a. dirtyFields is changed in place.
        /// </summary>
        public async ETTask UpdateDDataAsync(string hashId, DData dirtyFields)
        {
            List<string> removed = TakeRemovedFields(dirtyFields);
            if (removed != null)
                await RemoveMultiHashAsync(hashId, removed);
            if (dirtyFields.Count > 0)
                await SetMultiHashAsync(hashId, dirtyFields.ToRedisHash());
        }

        /// <summary>
        /// Fields set to null mean delete: they are gathered first and then taken out of
        /// dirtyFields in place (removing while enumerating would throw), so the caller's object is
        /// changed and only the remaining non-null fields are written. Null when none is removed.
        /// </summary>
        private static List<string> TakeRemovedFields(DData dirtyFields)
        {
            // The list stays null until the first null value turns up, so a delta with no
            // deletions allocates nothing.
            List<string> removed = null;
            foreach (var _kv in dirtyFields)
            {
                if (_kv.Value == null)
                {
                    removed ??= new List<string>();
                    removed.Add(_kv.Key);
                }
            }
            if (removed != null)
            {
                foreach (var key in removed)
                    dirtyFields.Remove(key);
            }
            return removed;
        }

        /// <summary>
        /// Applies the deltas one after another. dirtyFields[i] belongs to hashIds[i].
        /// </summary>
        public async ETTask UpdateDDataAsync(string[] hashIds, DData[] dirtyFields)
        {
            for (int i = 0; i < hashIds.Length; i++)
                await UpdateDDataAsync(hashIds[i], dirtyFields[i]);
        }
        /// <summary>
        /// removed chooses between deleting the field and writing the serialized data; data is not
        /// read when removed is true.
        /// </summary>
        public ETTask<bool> UpdateDDataAsync(string hashId, string key, bool removed, DData data,
            bool backup = false)
        {
            if (removed)
                return RemoveHashAsync(hashId, key);
            return SetHashAsync(hashId, key, data.ToRedis());
        }

        /// <summary>
        /// Blocking form of the batch read. It uses the same script name and the same parsing as
        /// GetHashAllAsync(string[]).
        /// </summary>
        public Dictionary<string, string>[] GetHashAll(string[] hashIds)
        {
            var jsonStr = EvalAsString("RedisLua_BatchGetHashAll", hashIds);
            return ParseHashAll(hashIds, jsonStr);
        }

        /// <summary>
        /// Blocking single-hash load through the one-hash GetHashAll overload.
        /// </summary>
        public DData LoadDData(string hashId)
        {
            return DData.FromRedisHash(GetHashAll(hashId));
        }

        /// <summary>
        /// Blocking form of LoadDDataMultiAsync, with the same positional pairing of keys and
        /// values.
        /// </summary>
        public Dictionary<string, DData> LoadDDataMulti(string hashId, string[] keys)
        {
            var redisValues = GetMultiHash(hashId, keys);
            var dict = new Dictionary<string, DData>(keys.Length);
            for (int i = 0; i < keys.Length; i++)
                dict[keys[i]] = DData.FromRedis(redisValues[i]);
            return dict;
        }
        
        /// <summary>
        /// Blocking batch load. The output array is aligned with hashIds.
        /// </summary>
        public DData[] LoadDDatas(string[] hashIds)
        {
            var hashAllArr = GetHashAll(hashIds);
            var arr = new DData[hashAllArr.Length];
            for (int i = 0; i < hashAllArr.Length; i++)
                arr[i] = DData.FromRedisHash(hashAllArr[i]);
            return arr;
        }
        
        /// <summary>
        /// Blocking single-field load. A missing field gives null.
        /// </summary>
        public DData LoadDData(string hashId, string key)
        {
            string value = GetHash(hashId, key);
            if (value == null) return null;
            return DData.FromRedis(value);
        }

        public void SaveDData(string hashId, DData data) => SetMultiHash(hashId, data.ToRedisHash());

        /// <summary>
        /// Saves one after another, with datas indexed by the positions of hashIds.
        /// </summary>
        public void SaveDData(string[] hashIds, DData[] datas)
        {
            for (int i = 0; i < hashIds.Length; i++)
                SaveDData(hashIds[i], datas[i]);
        }

        public bool SaveDData(string hashId, string index, DData data) => SetHash(hashId, index, data.ToRedis());

        /// <summary>
        /// Same delta rule as UpdateDDataAsync, but the null-valued fields are collected inline.
        /// They are taken out of dirtyFields after the enumeration ends and removed from the hash
        /// before the remaining fields are written.
        /// </summary>
        public void UpdateDData(string hashId, DData dirtyFields)
        {
            List<string> removed = null;
            foreach (var _kv in dirtyFields)
            {
                if (_kv.Value == null)
                {
                    removed ??= new List<string>();
                    removed.Add(_kv.Key);
                }
            }
            if (removed != null)
            {
                foreach (var key in removed)
                    dirtyFields.Remove(key);
                RemoveMultiHash(hashId, removed);
            }
            if (dirtyFields.Count > 0)
                SetMultiHash(hashId, dirtyFields.ToRedisHash());
        }

        /// <summary>
        /// Applies each delta in order, each one changing its own DData in place.
        /// </summary>
        public void UpdateDData(string[] hashIds, DData[] dirtyFields)
        {
            for (int i = 0; i < hashIds.Length; i++)
                UpdateDData(hashIds[i], dirtyFields[i]);
        }
        /// <summary>
        /// Blocking form: removed selects a field delete, otherwise the serialized data is written
        /// to the field.
        /// </summary>
        public bool UpdateDData(string hashId, string key, bool removed, DData data, bool backup = false)
        {
            if (removed)
                return RemoveHash(hashId, key);
            return SetHash(hashId, key, data.ToRedis());
        }

        /// <summary>
        /// 批量获得hashset
        /// <para>eval命令的处理性能比较差,可以先缓存脚本，再用evalsha命令;但是这种方式不能处理动态参数场景，如where语句</para>
        /// <para>更大的坑是注意:数字会被转成浮点数...</para>
        /// </summary>
        /// <param name="hashIds"></param>
        /// <param name="text"></param>
        /// <returns>一定会得到hashIds.Length长度的数组, 查询不存在的hashid对应位置为null</returns>
        private Dictionary<string, string>[] ParseHashAll(string[] hashIds, string text)
        {
            // Sized to hashIds.Length so that every result index matches its input index, even for
            // ids that get skipped.
            var respList = new Dictionary<string, string>[hashIds.Length];
            // The script's reply is read as a DData keyed by hash id. An id that is missing from
            // the reply leaves a null slot.
            var data = DData.FromRedis(text);
            for (var i = 0; i < hashIds.Length; i++)
            {
                var hashId = hashIds[i];
                if (!data.ContainsKey(hashId))
                {
                    respList[i] = null;
                    continue;
                }

                // Each hash arrives as a flat array of alternating field and value, like an
                // HGETALL reply. ["name","x","lv","3"] becomes {name:"x", lv:"3"}, and the
                // capacity pairs.Length >> 1 = 2 is the number of pairs.
                string[] pairs = data.QueryStringArray(hashId, false);
                var arr = new Dictionary<string, string>(pairs.Length >> 1);
                // Dictionary.Add throws if the same field name appears twice in one array.
                for (int j = 0; j < pairs.Length; j += 2)
                    arr.Add(pairs[j], pairs[j + 1]);
                respList[i] = arr;
            }
            return respList;
        }
        #endregion

        public void Awake(RedisConfig config)
        {
            this.Config = config;
            string[] connectString;
            // With no password the endpoint is "host:port". With a password, ServiceStack's
            // "password@host:port" form carries it.
            if (string.IsNullOrEmpty(config.Password))
            {
                connectString = new[]
                {
                    $"{config.Host}:{config.Port}"
                };
            }
            else
            {
                connectString = new[]
                {
                    $"{config.Password}@{config.Host}:{config.Port}", //服务器Redis密码
                };
            }
            //初始化manager
            this.Manager = new PooledRedisClientManager(connectString, connectString, null, config.DbNo, config.GetPoolSize(), 15);
            // Runs last, so every script's Load receives a component whose Config and Manager are
            // already assigned.
            this.Load();
        }
        
        /// <summary>
        /// 自动拷贝加载所有Lua脚本；也可以调用Load方法，热更
        /// </summary>
        public void Load()
        {
            // Walks the types that the event system has indexed under RedisLuaAttribute.
            foreach (var type in Game.EventSystem.GetTypes(typeof(RedisLuaAttribute)))
            {
                // With inherit set to false, only types that carry the attribute directly are
                // used.
                if (!type.IsDefined(typeof(RedisLuaAttribute), false))
                    continue;

                // Every tagged type needs a public parameterless constructor and must derive from
                // ARedisLua for the lookup of Name below.
                var lua = Activator.CreateInstance(type) as ARedisLua;

                // 高层service重载lower
                if (LuaSha1Dict.ContainsKey(lua.Name))
                {
                    // When a name is already registered, a script whose Name equals its own class
                    // name is skipped, while one that declares a different Name replaces the
                    // earlier entry. Calling Load again therefore keeps the existing default-named
                    // scripts, and class B with Name "A" overrides class A, provided B is visited
                    // after A.
                    if (lua.Name == lua.GetType().Name)
                        continue;
                    LuaSha1Dict.Remove(lua.Name);
                }

                // The entry was removed just above when present, so Add does not hit a duplicate
                // key here.
                LuaSha1Dict.Add(lua.Name, lua);
                // Only scripts that were newly added or that replace an entry get their Load call.
                lua.Load(this);
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The null check covers a component that is disposed without Awake having run.
            Manager?.Dispose();
            // Emptying the registry lets a later Load register every script again instead of
            // skipping names it already holds.
            LuaSha1Dict.Clear();
        }

        /// <summary>
        /// 获得RedisClient所有属性和状态统计
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetClientStats()
        {
            return this.Manager.GetStats();
        }

        public Dictionary<string, long> GetStats()
        {
            // Returns the library's RedisStats counters as a dictionary, apart from the
            // per-manager figures in GetClientStats.
            return RedisStats.ToDictionary();
        }

        #region Keys
        #region 通用方法

        public async ETTask SetValueAsync(string key, string value, CancellationToken token = default)
        {
            await SetAsync(key, value, token);
        }
        public async ETTask SetValuesAsync(IDictionary<string, string> map, CancellationToken token = default)
        {
            await MSetAsync(map, token);
        }

        public async ETTask<bool> SetValueIfNotExistsAsync(string key, string value, CancellationToken token = default)
        {
            return await AddAsync(key, value, token);
        }

        public async ETTask<bool> SetValueIfExistsAsync(string key, string value, CancellationToken token = default)
        {
            return await SetAsync(key, value, true, token);
        }

        public async ETTask<string> GetAndSetValueAsync(string key, string value, CancellationToken token = default)
        {
            return await GetSetAsync(key, value, token);
        }

        public async ETTask<bool> ContainsKeyAsync(string key, CancellationToken token = default)
        {
            return await AHExistsKeyAsync(key, token);
        }

        public async ETTask<List<string>> GetAllKeysAsync(CancellationToken token = default)
        {
            return await GetAsync(token);
        }

        public async ETTask<List<string>> SearchKeysAsync(string pattern, CancellationToken token = default)
        {
            // Pattern	Description	
            // h?llo	matches hello, hallo and hxllo	
            // h*llo	matches hllo and heeeello	
            // h[ae]llo	matches hello and hallo, but not hillo	
            // h[^e]llo	matches hallo, hbllo, ... but not hello	
            // h[a-b]llo	matches hallo and hbllo
            return await SearchKeys(pattern, token);
        }

        public async ETTask<string> GetValueAsync(string key, CancellationToken token = default)
        {
            return await Get(key, token);
        }

        public async ETTask<List<string>> GetValuesAsync(List<string> keys, CancellationToken token = default)
        {
            return await Get(keys, token);
        }

        public async ETTask<long> IncrementValueAsync(string key, CancellationToken token = default)
        {
            return await IncrementAsync(key, token);
        }

        public async ETTask<long> IncrementValueByAsync(string key, int count, CancellationToken token = default)
        {
            return await IncrementByAsync(key, count, token);
        }

        public async ETTask<long> DecrementValueAsync(string key, CancellationToken token = default)
        {
            return await DecrementAsync(key, token);
        }

        public async ETTask<long> DecrementValueByAsync(string key, int count, CancellationToken token = default)
        {
            return await DecrementByAsync(key, count, token);
        }

        public async ETTask<bool> RemoveKeyAsync(string key, CancellationToken token = default)
        {
            return await Remove(key, token);
        }

        public async ETTask RemoveKeysAsync(IEnumerable<string> keys, CancellationToken token = default)
        {
            // A List is passed through as is, any other sequence is copied with ToList, and null
            // stays null.
            await RemoveAll(keys as List<string> ?? keys?.ToList(), token);
        }

        public async ETTask RemoveByPatternAsync(string pattern, CancellationToken token = default)
        {
            // The pattern uses Redis glob syntax, as listed in SearchKeysAsync.
            var keys = await SearchKeysAsync(pattern, token);
            await RemoveKeysAsync(keys, token);
        }

        /// <summary>
        /// The same string is first the Redis glob for the key search and then a .NET regex filter
        /// over the results, so it has to make sense in both syntaxes. Regex.IsMatch is unanchored
        /// and matches anywhere in the key.
        /// </summary>
        public async ETTask RemoveByRegexAsync(string pattern, CancellationToken token = default)
        {
            var keys = await SearchKeysAsync(pattern, token);
            await RemoveKeysAsync(keys.Where(key => Regex.IsMatch(key, pattern)), token);
        }

        public async ETTask RemoveExpiredEntriesAsync(CancellationToken token = default)
        {
            // http://download.redis.io/redis-stable/src/redis-cli.c (see: findBigKeys)
            // According to http://redis.io/commands/scan#scan-guarantees this command
            // may return the same object multiple times in return which is why everything
            // is backed by a HashSet
            HashSet<string> scannedKeys = new();
            // Cursor 0 starts a fresh SCAN pass. Each step asks for about 10 keys, with no match
            // pattern.
            int cursor = 0;
            while (true)
            {
                var pair = await ScanAsync(cursor, 10, null, token);
                cursor = pair.Cursor;

                // Counts the keys in this batch that earlier batches already returned.
                int subSetTtlsUpdated =
                    scannedKeys.Intersect(pair.Results).Count(); // No ttls were updated, nothing has expired
                // The keys in this batch that have not been seen yet, each of which is checked
                // below.
                var subSetTtlsNotUpdated = pair.Results.Except(scannedKeys);

                foreach (var key in subSetTtlsNotUpdated)
                {
                    // update key ttls
                    if (await DebugObjectAsync(key, token) == null)
                        continue; // ttl object died, nothing to do
                    // Only keys that DebugObjectAsync still answers for are remembered, and each
                    // one raises the batch's live count.
                    scannedKeys.Add(key);
                    ++subSetTtlsUpdated;
                }

                // The loop ends when a batch contains neither a repeated key nor a live new
                // key, or when the cursor goes back to 0 after a full pass.
                if (subSetTtlsUpdated == 0 || cursor == 0)
                    return; // nothing expired
            }
        }

        #endregion
        #region 序列化
        /// <summary>
        /// Passes 0 as the leading argument of the two-argument overload.
        /// </summary>
        public async ETTask<byte[]> DumpAsync(string key, CancellationToken token = default)
        {
            return await DumpAsync(0,key, token);
        }

        public async  ETTask<bool> RestoreAsync(string key,long expireMs, byte[] dumpValue, CancellationToken token = default)
        {
            return await RestoreAsync(0, key, expireMs, dumpValue, token);
        }

        /// <summary>
        /// An expiry of 0 goes to RESTORE, which treats a ttl of 0 as no expiry.
        /// </summary>
        public async  ETTask<bool> RestoreAsync(string key, byte[] dumpValue, CancellationToken token = default)
        {
            return await RestoreAsync(key,0,dumpValue, token);
        }

        /// <summary>
        /// Copies through DUMP and RESTORE. The existence check first returns false for a missing
        /// source without dumping, and a copy takes three separate round trips.
        /// </summary>
        public async ETTask<bool> CopyAsync(string fromKey, string toKey, CancellationToken token = default)
        {
            if (await AHExistsKeyAsync(fromKey , token))
            {
                var dumpValue = await DumpAsync(fromKey, token);
                return await RestoreAsync(toKey, dumpValue,token);
            }

            return false;
        }

        /// <summary>
        /// Same as the other copy overload, but the restored key gets the given expiry in
        /// milliseconds.
        /// </summary>
        public async ETTask<bool> CopyAsync(string fromKey, string toKey, long expireMs, CancellationToken token = default)
        {
            if (await AHExistsKeyAsync(fromKey, token))
            {
                var dumpValue = await DumpAsync(fromKey, token);
                return await RestoreAsync(toKey, expireMs,dumpValue, token);
            }
            return false;
        }
        #endregion
        #region TAG

        public async ETTask<string> TypeAsync(string key, CancellationToken token = default)
        {
            // Gets the type of the key through the Lua script named "RedisKeysTypeLua", with the
            // key as its only key argument.
            return await ExecLuaAsStringAsync("RedisKeysTypeLua", new[] { key }, token);
        }

        public async ETTask RenameKeyAsync(string fromName, string toName, CancellationToken token = default)
        {
            await RenameAsync(fromName, toName, token);
        }
        #endregion
        #endregion

        #region Hashes

        /// <summary>
        /// 设置Hash字段的值
        /// </summary>
        /// <param name="hashId"></param>
        /// <param name="key">字段</param>
        /// <param name="value"></param>
        public async ETTask<bool> SetHashAsync(string hashId, string key, string value, CancellationToken token = default)
        {
            // Writes a single field of a single hash.
            return await SetEntryInHashAsync(hashId, key, value, token);
        }

        public async ETTask<bool> SetHashIfNotExistsAsync(string hashId, string key, string value, CancellationToken token = default)
        {
            return await SetEntryInHashIfNotExistsAsync(hashId, key, value, token);
        }

        /// <summary>
        /// Writes every given pair into the hash in one call.
        /// </summary>
        public async ETTask SetMultiHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token = default)
        {
            await SetRangeInHashAsync(hashId, keyValuePairs, token);
        }

        public async ETTask<List<string>> GetHashKeysAsync(string hashId, CancellationToken token = default)
        {
            return await HKeysAsync(hashId, token);
        }

        public async ETTask<Dictionary<string, string>> GetHashAllAsync(string hashId, CancellationToken token = default)
        {
            return await HGetAllAsync(hashId, token);
        }

        public async ETTask<string> GetHashAsync(string hashId, string key, CancellationToken token = default)
        {
            return await GetHashValue(hashId, key, token);
        }

        /// <summary>
        /// The returned list follows the order of keys, one entry for each requested field.
        /// </summary>
        public async ETTask<List<string>> GetMultiHashAsync(string hashId, string[] keys, CancellationToken token = default)
        {
            return await HMGetAsync(hashId, keys, token);
        }

        /// <summary>
        /// A params overload so fields can be listed inline. It takes no cancellation token.
        /// </summary>
        public async ETTask<List<string>> GetMultiHashAsync(string hashId, params string[] keys)
        {
            return await HMGetAsync(hashId, keys);
        }

        public async ETTask<long> GetHashCountAsync(string hashId, CancellationToken token = default)
        {
            return await HLenAsync(hashId, token);
        }

        public async ETTask<bool> ContainsHashEntryAsync(string hashId, string key, CancellationToken token = default)
        {
            return await AHExistsEntryAsync(hashId, key, token);
        }

        /// <summary>
        /// Overload resolution chooses the integer or the floating-point increment from the
        /// argument's type: IncrementHashAsync(h, k, 1) uses this one, while 1.5 uses the double
        /// overload below.
        /// </summary>
        public async ETTask<long> IncrementHashAsync(string hashId, string key, int incrementBy, CancellationToken token = default)
        {
            return await Incr(hashId, key, incrementBy, token);
        }

        /// <summary>
        /// Floating-point counterpart that returns the new value as a double.
        /// </summary>
        public async ETTask<double> IncrementHashAsync(string hashId, string key, double incrementBy, CancellationToken token = default)
        {
            return await Incr(hashId, key, incrementBy, token);
        }
        #endregion
    }
}
