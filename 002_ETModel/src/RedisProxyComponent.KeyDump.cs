/*
 * Wraps single Redis commands: key dump and copy, list dequeue, counter decrement and sorted-set
 * membership. Each method borrows a client from Manager for its one command and disposes it
 * asynchronously when done, even if the command throws. CopyAsync chains DumpAsync and
 * RestoreAsync as two separate awaited calls, each with its own client.
 */
using ServiceStack.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent:Component
    {
        public async ETTask<byte[]> DumpAsync(string key,System.Threading.CancellationToken token=default)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                // DumpAsync is reached through the native client interface; if the pooled client
                // does not implement it, the as-cast yields null and the call throws.
                return await (client as IRedisNativeClientAsync).DumpAsync(key, token);
            }
        }

        public async ETTask<bool> CopyAsync(string fromKey, string toKey, System.Threading.CancellationToken token = default)
        {
            // The serialized bytes from the source key are passed unchanged to the restore step
            // under the new key.
            byte[] data = await DumpAsync(fromKey, token);
            return await RestoreAsync(toKey, data, token);
        }

        public async ETTask<bool> CopyAsync(string fromKey, string toKey, long expireMs, System.Threading.CancellationToken token = default)
        {
            byte[] data = await DumpAsync(fromKey, token);
            // expireMs goes to the restore step along with the dumped bytes.
            return await RestoreAsync(toKey, expireMs, data, token);
        }

        public async ETTask<string> DequeueItemFromListAsync(string listId, System.Threading.CancellationToken token = default)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                 return await client.DequeueItemFromListAsync(listId, token);
            }
        }

        public async ETTask<long> DecrementValueAsync(string key, System.Threading.CancellationToken token = default)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                return await client.DecrementValueAsync(key, token);
            }
        }

        public async ETTask<long> DecrementValueByAsync(string key, int count, System.Threading.CancellationToken token = default)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                // count is subtracted from the stored integer, so a value of 10 with count 3
                // returns 7.
                return await client.DecrementValueByAsync(key, count, token);
            }
        }

        public async ETTask<bool> SortedSetContainsItemAsync(string setId, string item, System.Threading.CancellationToken token = default)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                return await client.SortedSetContainsItemAsync(setId, item, token);
            }
        }
    }
}
