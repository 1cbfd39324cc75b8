/*
 * Reads from Redis through ServiceStack: each method obtains a client from Manager, forwards one
 * read with its arguments unchanged, and disposes the client in a finally block so it is released
 * even when the read throws. No state is kept between calls; each call uses a fresh client.
 */
using NLog.Targets;
using ServiceStack.Redis;
using System;
using System.Collections.Generic;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
       
        /// <summary>
        /// The token goes to both client acquisition and the read, so cancellation can end the call
        /// while it waits for a client or while it fetches the hash fields.
        /// </summary>
        public async ETTask<List<string>> GetValuesFromHashAsync(string hashId, string[] keys, System.Threading.CancellationToken token)
        {
            IRedisClientAsync client = await Manager.GetClientAsync(token);
            try
            {
                return await client.GetValuesFromHashAsync(hashId, keys, token);
            }
            finally
            {
                // If GetClientAsync throws, the try block is never entered, so this finally only
                // runs once a client was assigned; the null check guards only against a null
                // result.
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Without a token, neither getting a client nor the read can be cancelled; otherwise it
        /// behaves the same as the overload above.
        /// </summary>
        public async ETTask<List<string>> GetValuesFromHashAsync(string hashId, string[] keys)
        {
            IRedisClientAsync client = await Manager.GetClientAsync();
            try
            {
                return await client.GetValuesFromHashAsync(hashId, keys);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        public async ETTask<string> GetRandomItemFromSetAsync(string setId, System.Threading.CancellationToken token)
        {
            IRedisClientAsync client = await Manager.GetClientAsync(token);
            try
            {
                return await client.GetRandomItemFromSetAsync(setId, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Indexes follow Redis LRANGE: both ends are inclusive and negative values count from the
        /// tail, so 0 and -1 return the whole list.
        /// </summary>
        public async ETTask<List<string>> GetRangeFromListAsync(string listId, int startingFrom, int endingAt, System.Threading.CancellationToken token)
        {
            IRedisClientAsync client = await Manager.GetClientAsync(token);
            try
            {
                return await client.GetRangeFromListAsync(listId, startingFrom, endingAt, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        public async ETTask<List<string>> GetRangeFromSortedSetAsync(string setId, int fromRank, int toRank, System.Threading.CancellationToken token)
        {
            IRedisClientAsync client = await Manager.GetClientAsync(token);
            try
            {
                return await client.GetRangeFromSortedSetAsync(setId, fromRank, toRank, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Ranks count from the highest score, so fromRank 0 and toRank 2 return the top three
        /// members.
        /// </summary>
        public async ETTask<List<string>> GetRangeFromSortedSetDescAsync(string setId, int fromRank, int toRank, System.Threading.CancellationToken token)
        {
            IRedisClientAsync client = await Manager.GetClientAsync(token);
            try
            {
                return await client.GetRangeFromSortedSetDescAsync(setId, fromRank, toRank, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }
    }
}
