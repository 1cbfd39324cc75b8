/*
 * Async wrappers over a Redis client manager: each method borrows a client from the Manager
 * member, runs exactly one Redis command on it, returns the result and disposes the client. No
 * state is kept between calls, so the methods can be called in any order. Reads cover plain keys,
 * set intersections, hash fields and Lua script lookups. Writes cover numeric increments on hash
 * fields and sorted-set scores.
 */
using ServiceStack.Redis;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using MongoDB.Bson;

namespace ETModel
{
    public partial class RedisProxyComponent:Component
    {
        
        #region 读取方法

        /// <summary>
        /// 从redis中获取数据
        /// </summary>
        /// <param name="key">键</param>
        public async ETTask<string> Get(string key
                , CancellationToken token = default(CancellationToken))
        {
            
            // The using block disposes the borrowed client as soon as the single command finishes,
            // so a client is held only for the length of one call.
            using (var redis = await Manager.GetClientAsync(token))
            {
                // A key that does not exist yields null rather than an error.
                var re = await redis.GetValueAsync(key,token);
                return re;
            }
        }
        
        
        /// <summary>
        /// 获取多个set交集中的所有值
        /// </summary>
        public async ETTask<HashSet<string>> GetSetIntersect(string[] setIds)
        {
            using (var redis = await Manager.GetClientAsync())
            {
                // Redis intersects all the given sets, so sets {a,b} and {b,c} give {b}. If any
                // named set is missing, the result is empty.
                var re = await redis.GetIntersectFromSetsAsync(setIds);
                return re;
            }
        }

        /// <summary>
        /// 获取字典Hash某个字段值
        /// </summary>
        /// <param name="hashId">hash字典名称</param>
        /// <param name="hashKey">hashKey</param>
        public async Task<string> GetHashValue(string hashId, string hashKey
                ,CancellationToken token = default(CancellationToken))
        {
            using (var redis = await Manager.GetClientAsync())
            {
                // A missing hash or missing field yields null.
                var re = await redis.GetValueFromHashAsync(hashId, hashKey);
                return re;
            }
        }
        
        /// <summary>
        /// 通过keys获取键的值
        /// </summary>
        /// <param name="keys">键列表</param>
        public async ETTask<List<string>> Get(List<string> keys
                , CancellationToken token = default(CancellationToken))
        {
            using (var redis = await Manager.GetClientAsync(token))
            {
                // All keys are fetched together in one request instead of one round trip per key.
                var re = await redis.GetValuesAsync(keys,token);
                return re;
            }
        }
        
        /// <summary>
        /// 判断Lua脚本是否已存在
        /// </summary>
        public async ETTask<bool> HasLuaScript(string sha1Ref
                , CancellationToken token = default(CancellationToken))
        {
            using (var redis = await Manager.GetClientAsync(token))
            {
                // sha1Ref is the SHA1 digest of a script. True means the server has it cached, so
                // it can be run by digest.
                var re = await redis.HasLuaScriptAsync(sha1Ref,token);
                return re;
            }
        }
        #endregion 读取方法
        #region 写入方法
        /// <summary>
        /// 为hashKey增加指定的增量
        /// </summary>
        public async ETTask<long> Incr(string hashId, string key, int incrementBy,CancellationToken token)
        {
            using (var redis = await Manager.GetClientAsync(token))
            {
                // A missing field counts as 0, so the first call with incrementBy 3 returns 3. A
                // field holding 5 returns 8.
                var re = await redis.IncrementValueInHashAsync(hashId, key, incrementBy, token);
                return re;
            }
        }
        
        /// <summary>
        /// 为hashKey增加指定的增量
        /// </summary>
        public async ETTask<double> Incr(string hashId, string key, double incrementBy,CancellationToken token)
        {
            using (var redis = await Manager.GetClientAsync(token))
            {
                // Floating-point variant: a field holding 1.5 with incrementBy 0.25 returns 1.75.
                var re = await redis.IncrementValueInHashAsync(hashId, key, incrementBy, token);
                return re;
            }
        }

        /// <summary>
        /// 为有序集合中的项增加指定的增量
        /// </summary>
        public async ETTask<double> IncrSortedSet(string setId, string item, double incrementBy,CancellationToken token)
        {
            using (var redis = await Manager.GetClientAsync())
            {
                // If the item is absent, it is added with incrementBy as its score. The new score
                // is returned.
                var re = await redis.IncrementItemInSortedSetAsync(setId, item, incrementBy, token);
                return re;
            }
        }

        #endregion 写入方法

    }
}
