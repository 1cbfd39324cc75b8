/*
 * Each method removes data from Redis, whether sorted-set members, plain keys or hash fields, by
 * borrowing a client from this.Manager through GetClientAsync and awaiting a single async call on
 * it. The await using block returns or disposes the client once the reply arrives, including when
 * the call throws. No state is kept between calls, so the methods can be called in any order.
 */
using MongoDB.Bson;
using ServiceStack;
using ServiceStack.Caching;
using ServiceStack.Redis;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
      
        /// <summary>
        /// The bool comes straight from the library's sorted-set removal of one member. The token
        /// is passed both to client acquisition and to the removal itself.
        /// </summary>
        public async ETTask<bool> RemoveItemFromSortedSet(string setId, string item, CancellationToken token = default)
        {
            
          
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    return await client.RemoveItemFromSortedSetAsync(setId, item, token);
                }
           
            
             
        }

       

        public async ETTask<long> RemoveItemsFromSortedSet(string setId, List<string> items, CancellationToken token = default)
        {
          
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    return await client.RemoveItemsFromSortedSetAsync(setId, items, token);
                }
             
        }

        

        /// <summary>
        /// Redis ranks here are zero-based and inclusive, ordered by ascending score. For example,
        /// 0 and 9 drop the ten lowest-scored members, and -1 counts from the highest end.
        /// </summary>
        public async ETTask<long> RemoveRangeFromSortedSet(string setId, int minRank, int maxRank,
            CancellationToken token = default)
        {
  
              
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    return await client.RemoveRangeFromSortedSetAsync(setId, minRank, maxRank, token);
                }
             
        }

        

        /// <summary>
        /// Both score bounds are inclusive. For example, 10 to 20 removes members scored 10, 15 and
        /// 20, and the result is the count removed.
        /// </summary>
        public async ETTask<long> RemoveRangeFromSortedSetByScore(string setId, double fromScore, double toScore,
            CancellationToken token = default)
        {
           
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    return await client.RemoveRangeFromSortedSetByScoreAsync(setId, fromScore, toScore, token);
                }
             
        }


        public async ETTask<bool> Remove(string key, CancellationToken token = default)
        {
            
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    // The cast selects the ICacheClientAsync version of RemoveAsync for deleting
                    // the key.
                    return await ((ICacheClientAsync)client).RemoveAsync(key, token);
                }
           
        }

        

        public async ETTask RemoveAll(IEnumerable<string> keys, CancellationToken token = default)
        {
            
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    await ((ICacheClientAsync)client).RemoveAllAsync(keys, token);
                }
             
        }

        public async ETTask<long> RemoveEntryFromHash(string hashId, ICollection<string> keys, CancellationToken token = default)
        {
            
                await using(var client = await this.Manager.GetClientAsync(token))
                {
                    // The client is passed to the helper as a RedisClient reference.
                    return await RedisExtensions.RemoveEntriesFromHashAsync(client as RedisClient, hashId, keys, token);
                }
              
        }
        

        
    }
}
