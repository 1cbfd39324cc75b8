/*
 * Reads Redis hashes and set intersections through pooled clients: each method takes a client from
 * Manager, awaits one ServiceStack call, and lets await using dispose the client once that call
 * finishes. The typed overloads build on the string ones, turning raw text into IRedisText
 * objects. The batch read sends every hash id to one named Lua script and hands the reply to
 * ParseHashAll. The caller's token reaches both client acquisition and the Redis command.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using static ETModel.Serializer;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// 批量获取hash
        /// </summary>
        /// <param name="hashIds">分区hash-id数组</param>
        /// <param name="token">token</param>
        /// <returns>返回hash结果列表，元素顺序对应分区id顺序</returns>
        public async ETTask<Dictionary<string, string>[]> BatchGetHashAll(string[] hashIds, CancellationToken token)
        {
            // All ids go into a single script evaluation rather than one request per hash, and
            // ParseHashAll gets hashIds alongside the raw reply.
            var raw = await EvalAsStringAsync("RedisLua_BatchGetHashAll",hashIds,token);
            return ParseHashAll(hashIds, raw);
        }

        /// <summary>
        /// 查询hash全部字段并转换为对象
        /// </summary>
        public async ETTask<Dictionary<string,T>> GetHashAllAsync<T>(string hashId, CancellationToken token) where T:IRedisText,new()
        {
            // The plain string dictionary is fetched first and Redis.FromHashText converts its
            // values to T.
            return Redis.FromHashText<T>(await GetHashAllAsync(hashId, token));
        }

        /// <summary>
        /// 查询hash全部字段
        /// </summary>
        public async ETTask<Dictionary<string,string>> GetHashAllAsync(string hashId,CancellationToken token)
        {
            await using (var redisClient = await Manager.GetClientAsync(token))
            {
                return await redisClient.GetAllEntriesFromHashAsync(hashId,token);
            }
        }

        /// <summary>
        /// 查询hash单个字段，返回对象
        /// </summary>
        public async ETTask<T> GetHashAsync<T>(string hashId,string key,CancellationToken token) where T :IRedisText,new()
        {
            var raw = await GetHashAsync(hashId, key, token);
            // A missing field or empty text yields default(T), null for class types, so
            // FromRedisText never sees empty input.
            if (string.IsNullOrEmpty(raw)) return default;
            // The new() constraint allows an empty instance that FromRedisText then fills in
            // place.
            var temp = new T();
            temp.FromRedisText(raw);
            return temp;
        }
        
        public async ETTask<string> GetHashAsync(string hashId,string key,CancellationToken token)
        {
            await using (var redisClient = await Manager.GetClientAsync(token))
            {
                return await redisClient.GetValueFromHashAsync(hashId, key, token);
            }
        }

        /// <summary>
        /// 查询hash字段数
        /// </summary>
        public async ETTask<long> HashCount(string hashId, CancellationToken token)
        {
            await using (var redisClient = await Manager.GetClientAsync(token))
            {
                return await redisClient.GetHashCountAsync(hashId,token);
            }
        }

        public async ETTask<List<string>> HashKeysAsync(string hashId,CancellationToken token)
        {
            // Without braces the await using still covers the return, so the client is disposed
            // only after the read completes.
            await using (var redisClient= await Manager.GetClientAsync(token))
                return await redisClient.GetHashKeysAsync(hashId,token);
        }

        public async ETTask<HashSet<string>> GetIntersectFromSetsAsync(string[] setIds,CancellationToken token)
        {
            await using (var redisClient = await Manager.GetClientAsync(token))
            {
                // Returns only members present in every set named in setIds.
                return await redisClient.GetIntersectFromSetsAsync(setIds, token);
            }
        }
    }
}
