/*
 * Wraps single Redis reads, plus one get-and-set and a config lookup, as awaitable ETTask methods
 * on the component. Each method borrows a client from Manager, awaits one ServiceStack async call
 * with it, and disposes the client in a finally block. Manager is the only shared state, so it
 * must be set before any call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        /// <summary>
        /// Fetches every key on the server in one call and hands back the client's list unchanged.
        /// </summary>
        public async ETTask<List<string>> GetAllKeys(CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                List<string> list=await cr.GetAllKeysAsync(token);
                return list;
            }
            finally
            {
                // Disposing in finally releases the borrowed client even when the Redis call
                // throws or the token cancels it.
                if (cr != null) await cr.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns each member of the sorted set mapped to its score.
        /// </summary>
        public async ETTask<IDictionary<string,double>> GetAllWithScoresFromSortedSet(string setId, CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                IDictionary<string,double> dictionary =await cr.GetAllWithScoresFromSortedSetAsync(setId, token);
                return dictionary;
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns the members of fromSetId found in none of withSetIds; with {a,b,c} and sets {b}
        /// and {c}, the result is {a}.
        /// </summary>
        public async ETTask<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, string[] withSetIds, CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                HashSet<string> hashSet= await cr.GetDifferencesFromSetAsync(fromSetId, withSetIds, token);
                return hashSet;
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }
        
        /// <summary>
        /// Same difference as the overload above, but neither the client request nor the Redis call
        /// can be cancelled.
        /// </summary>
        public async ETTask<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, string[] withSetIds)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync();
            try
            {
                HashSet<string> hashSet= await cr.GetDifferencesFromSetAsync(fromSetId, withSetIds);
                return hashSet;
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }
        
        /// <summary>
        /// Reads several hashes in one call and returns the client's array of field-to-value
        /// dictionaries as is.
        /// </summary>
        public async ETTask<Dictionary<string, string>[]> GetValuesFromHashAsync(string[] hashIds, CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                Dictionary<string, string>[] dictionary = await cr.GetValuesFromHashAsync(hashIds, token);
                return dictionary;
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }

        /// <summary>
        /// Stores value under key and returns the value the key held before.
        /// </summary>
        public async ETTask<string> GetAndSetValueAsync(string key, string value, CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                return await cr.GetAndSetValueAsync(key, value, token);
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }
        
        /// <summary>
        /// Reads one server configuration item by name.
        /// </summary>
        public async ETTask<string> GetConfigAsync(string item, CancellationToken token)
        {
            IRedisClientAsync cr = await this.Manager.GetClientAsync(token);
            try
            {
                return await cr.GetConfigAsync(item, token);
            }
            finally
            {
                if (cr != null) await cr.DisposeAsync();
            }
        }
    }
}
