/*
 * Async removal helpers for the Redis proxy. Each method takes a client from this.Manager with the
 * caller's cancellation token, runs one ServiceStack removal command with that same token, and
 * releases the client through await using when the command finishes or throws. The methods share
 * no state except the manager, so they can be called in any order.
 */
using System;
using System.Threading;
using ServiceStack.Caching;
using ServiceStack.Redis;
using ServiceStack.Text;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        public async ETTask RemoveByPatternAsync(CancellationToken token, string pattern)
        {
            // The client is disposed when the method ends, even on cancellation, so each call
            // holds a connection for only one command.
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);

            await redis.RemoveByPatternAsync(pattern, token);
        }
        
        public async ETTask RemoveByRegexAsync(CancellationToken token, string pattern)
        {
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);

            // The cast reaches the regex removal through the client's IRemoveByPatternAsync
            // interface.
            await ((IRemoveByPatternAsync)redis).RemoveByRegexAsync(pattern, token);
        }

        public async ETTask RemoveExpiredEntriesAsync(CancellationToken token)
        {
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);
            
            await ((ICacheClientAsync)redis).RemoveExpiredEntriesAsync(token);
        }

        public async ETTask<bool> RemoveEntryFromHashAsync(CancellationToken token, string hashId, string key)
        {
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);
            
            return await redis.RemoveEntryFromHashAsync(hashId, key, token);
        }
        
        /// <summary>
        /// Passes on the count of removed list items that ServiceStack returns.
        /// </summary>
        public async ETTask<long> RemoveItemFromListAsync(CancellationToken token, string listId, string item)
        {
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);
            
            return await redis.RemoveItemFromListAsync(listId, item, token);
        }
        
        public async ETTask RemoveItemFromSetAsync(CancellationToken token, string setId, string item)
        {
            await using IRedisClientAsync redis = await this.Manager.GetClientAsync(token);
            
            await redis.RemoveItemFromSetAsync(setId, item, token);
        }
    }
}
