/*
 * Async wrappers for single Redis commands: checks for keys, hash fields and set members, removal
 * of a set member, a bulk add to a sorted set, and triggers for background snapshot or
 * append-only-file rewrite. Every method follows one pattern: it gets a client from this.Manager,
 * passes the same cancellation token to both that call and the command, and disposes the client
 * through await using whether the command completes or throws. No state is kept between calls, so
 * the methods can be called in any order.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Loader;
using ServiceStack;
using ServiceStack.Caching;
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
       public async ETTask<long> AHSetCardAsync(string setId, IEnumerable<KeyValuePair<string, long>> items, CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                return await (client as RedisClient).AddRangeToSortedSetAsync(setId, items, token);
            }
        }

        /// <summary>
        /// Sends BGSAVE, which Redis acknowledges once the background snapshot has started, so
        /// awaiting this does not wait for the snapshot to be written.
        /// </summary>
        public async ETTask AHBgSaveAsync(CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                await client.BackgroundSaveAsync(token);
            }
        }

        /// <summary>
        /// Sends BGREWRITEAOF; as with BGSAVE, the rewrite of the append-only file goes on in the
        /// background after this returns.
        /// </summary>
        public async ETTask AHBgSaveRewriteAsync(CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                await client.BackgroundRewriteAppendOnlyFileAsync(token);
            }
        }

        /// <summary>
        /// Checks one field inside a hash, unlike the key-level check below.
        /// </summary>
        public async ETTask<bool> AHExistsEntryAsync(string hashId, string key, CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                return await client.HashContainsEntryAsync(hashId, key, token);
            }
        }

        public async ETTask<bool>AHExistsKeyAsync(string key, CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                return await client.ContainsKeyAsync(key, token);
            }
        }

        public async ETTask<bool> AHExistsItemAsync(string setId, string item, CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                return await client.SetContainsItemAsync(setId, item, token);
            }
        }
        public async ETTask<bool> AHRemoveItemAsync(string setId, string item, CancellationToken token = default)
        {
            await using (var client = await this.Manager.GetClientAsync(token))
            {
                return await client.SetRemoveItemAsync(setId, item, token);
            }
        }
    }
}
