/*
 * Async wrappers over ServiceStack.Redis commands for flushing the current database, forcing a
 * save, and reading whole lists, sets and sorted sets. Each method takes its own client from
 * Manager, awaits one command with the caller's token, and disposes the client on exit, so calls
 * share no client state.
 */
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        public async ETTask FlushDbAsync(CancellationToken token)
        {
            // await using releases the client when the method exits, including when the command
            // throws or the token cancels.
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            await clientAsync.FlushDbAsync(token);
        }

        public async ETTask ForegroundSaveAsync(CancellationToken token)
        {
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            await clientAsync.ForegroundSaveAsync(token);
        }

        public async ETTask<List<string>> GetAllItemsFromListAsync(string listId, CancellationToken token)
        {
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            // Awaiting here rather than returning the task keeps the client undisposed until the
            // list has been read.
            return await clientAsync.GetAllItemsFromListAsync(listId, token);
        }

        public async ETTask<HashSet<string>> GetAllItemsFromSetAsync(string setId, CancellationToken token)
        {
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            return await clientAsync.GetAllItemsFromSetAsync(setId, token);
        }
        
        public async ETTask<List<string>> GetAllItemsFromSortedSetAsync(string setId, CancellationToken token)
        {
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            return await clientAsync.GetAllItemsFromSortedSetAsync(setId, token);
        }
        
        /// <summary>
        /// Same read as the ascending version, with items ordered from highest to lowest score.
        /// </summary>
        public async ETTask<List<string>> GetAllItemsFromSortedSetDescAsync(string setId, CancellationToken token)
        {
            await using IRedisClientAsync clientAsync = await this.Manager.GetClientAsync(token);
            return await clientAsync.GetAllItemsFromSortedSetDescAsync(setId, token);
        }
    }
}
