/*
 * Wraps Redis counters, sorted-set scores, hash reads and Lua script loading in async calls on the
 * component. Each call that talks to Redis directly takes a client from Manager with
 * GetClientAsync, makes one ServiceStack call, and disposes the client when the method ends. The
 * DData methods call the string-level hash readers GetHashAsync, GetHashAllAsync and
 * GetMultiHashAsync. They then turn the stored JSON or hash fields into DData with DData.FromRedis
 * or DData.FromRedisHash.
 */
using System.Collections.Generic;
using System.Threading;
using ETCommon;
using ETModel;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        
        public async ETTask<double> IncrementItemInSortedSetAsync(string setId, string item, double incrementBy, CancellationToken token)
        {
            // The await using disposes the client only after the awaited Redis call below has
            // returned its result, so the client is not released mid-request.
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementItemInSortedSetAsync(setId, item, incrementBy, token);
        }

        public async ETTask<double> IncrementItemInSortedSetAsync(string setId, string item, long incrementBy, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementItemInSortedSetAsync(setId, item, incrementBy, token);
        }

        public async ETTask<long> IncrementValueAsync(string key, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementValueAsync(key, token);
        }

        public async ETTask<long> IncrementValueByAsync(string key, int count, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementValueByAsync(key, count, token);
        }

        public async ETTask<DData> GetHashAsync(string hashId, string key)
        {
            // The default token means this read cannot be cancelled by the caller.
            string json = await this.GetHashAsync(hashId, key, default(CancellationToken));
            // A missing hash field comes back as null, and this returns null rather than handing
            // null to FromRedis.
            if (json == null)
            {
                return null;
            }

            return DData.FromRedis(json);
        }

        public async ETTask<DData> GetHashAllDDataAsync(string hashId, CancellationToken token)
        {
            Dictionary<string, string> retValue = await this.GetHashAllAsync(hashId, token);
            return DData.FromRedisHash(retValue);
        }

        public async ETTask<Dictionary<string, DData>> GetMultiHashDDataAsync(string hashId, string[] keys, CancellationToken token)
        {
            // The lookup by index assumes jsons has one entry per key, in the same order as keys.
            // If a key is repeated, the later one overwrites the earlier entry in the dictionary.
            List<string> jsons = await this.GetMultiHashAsync(hashId, keys, token);
            Dictionary<string, DData> retDict = new Dictionary<string, DData>(keys.Length);
            for (int i = 0; i < keys.Length; ++i)
            {
                retDict[keys[i]] = DData.FromRedis(jsons[i]);
            }

            return retDict;
        }
        
        public async ETTask<DData[]> GetHashAllDDataAsync(string[] hashIds, CancellationToken token)
        {
            // retDatas[i] holds the result for hashIds[i], because the dictionaries are converted
            // in the order they come back.
            Dictionary<string, string>[] retValues = await this.GetHashAllAsync(hashIds, token);

            DData[] retDatas = new DData[retValues.Length];
            for (int i = 0; i < retValues.Length; i++)
            {
                retDatas[i] = DData.FromRedisHash(retValues[i]);
            }

            return retDatas;
        }
        
        // load a lua script for later use
        public async ETTask<string> LoadLuaScriptAsync(string body, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            // Redis SCRIPT LOAD returns the script's SHA1 digest, which is used later to run the
            // script by hash.
            return await client.LoadLuaScriptAsync(body, token);
        }
    }
}
