/*
 * Wraps single Redis commands for the component: each method borrows a client from this.Manager
 * with the caller's token, makes one call and disposes the client when it finishes.
 */
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        public async ETTask<bool> SetValueIfExistsAsync(string key, string value, CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // The null argument gives no expiry; the result is true only when the key already
            // existed and was overwritten.
            return await client.SetValueIfExistsAsync(key, value, null, token);
        }

        public async ETTask<bool> SetValueIfNotExistsAsync(string key, string value, CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // Counterpart of the method above: true only when the key was absent and got created.
            return await client.SetValueIfNotExistsAsync(key, value, null, token);
        }

        public async ETTask SetValuesAsync(IDictionary<string, string> map, CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // All pairs in the map are written in one client call.
            await client.SetValuesAsync(map, token);
        }

        public async ETTask ShutdownAsync(CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // Stops the whole Redis server, affecting every client of it.
            await client.ShutdownAsync(token);
        }
        
        public async ETTask ShutdownNoSaveAsync(CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // Unlike ShutdownAsync, stops without saving data first.
            await client.ShutdownNoSaveAsync(token);
        }

        public async ETTask<long> StoreUnionFromSortedSetsAsync(string destination, string[] sources, CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // Returns how many members the destination set holds afterwards.
            return await client.StoreUnionFromSortedSetsAsync(destination, sources, token);
        }
        
        public async ETTask LTrimAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token)
        {
            await using IRedisClientAsync client = await this.Manager.GetClientAsync(token);
            // Both bounds are inclusive, so 0 and 99 keep the first hundred elements.
            await client.LTrimAsync(listId, keepStartingFrom, keepEndingAt, token);
        }
    }
}
