/*
 * Async helpers for Redis set, sorted-set, rename and restore commands. Each method gets a client
 * from Manager, runs one command, and disposes the client when its await using block ends. Only
 * the two add methods retry after a failure; the others let the first exception reach the caller.
 */
using CommandLine;
using ETModel;
using MongoDB.Bson;
using ServiceStack;
using ServiceStack.Redis;
using System;
using System.Threading;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// 添加Redis集合 
        /// 添加失败会自动重试
        /// </summary>
        public async ETTask AddItemToSetAsync(string setId, string item, CancellationToken token)
        {
            // Counts the total attempts, not extra retries. With MaxRetryTimes = 3, three failures
            // take it 2, 1, 0 and the third exception is rethrown. A value of 1 or less allows a
            // single attempt.
            int rpcCount = Redis.MaxRetryTimes;
            while (true)
            {
                try
                {
                    // A new client is taken on every attempt, so a retry does not reuse the client
                    // that just failed.
                    await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
                    {
                        await client.AddItemToSetAsync(setId, item, token);
                    }
                    // Reached only after the using block has disposed the client.
                    return;
                }
                catch (Exception e)
                {
                    --rpcCount;
                    if (rpcCount <= 0)
                    {
                        // The last failure is rethrown without going through Log.Error; only
                        // earlier failures are logged.
                        throw;
                    }
                    Log.Error(e);
                    // The wait gets null instead of token, so cancelling token does not end this
                    // delay.
                    await TimerComponent.Instance.WaitAsync(1000, null);
                }
            }
        }

        public async ETTask<bool> AddItemToSortedSetAsync(string setId, string item, double score, CancellationToken token)
        {
            int rpcCount = Redis.MaxRetryTimes;
            while (true)
            {
                try
                {
                    await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
                    {
                        // Returns the library's result for the add; a thrown exception goes
                        // through the same retry loop as above.
                        return await client.AddItemToSortedSetAsync(setId, item, score, token);
                    }
                }
                catch (Exception e)
                {
                    --rpcCount;
                    if (rpcCount <= 0)
                    {
                        throw;
                    }
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000, null);
                }
            }
        }

        public async ETTask<long> RemoveItemFromSortedSetAsync(string setId, long fromScore, long toScore, CancellationToken token)
        {
            await using (IRedisClientAsync redisClient = await Manager.GetClientAsync(token))
            {
                // No retry here. The library call removes the members whose scores fall in the
                // given range and returns how many it removed.
                return await redisClient.RemoveRangeFromSortedSetByScoreAsync(setId, fromScore, toScore, token);
            }
        }

        public async ETTask<long> RemoveItemFromSortedSetAsync(string setId, double fromScore, double toScore, CancellationToken token)
        {
            await using (IRedisClientAsync redisClient = await Manager.GetClientAsync(token))
            {
                return await redisClient.RemoveRangeFromSortedSetByScoreAsync(setId, fromScore, toScore, token);
            }
        }

        public async ETTask RenameKeyAsync(string fromName, string toName, CancellationToken token)
        {
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                // No retry; a failed rename reaches the caller.
                await client.RenameKeyAsync(fromName, toName, token);
            }
        }

        public async ETTask<bool> RestoreAsync(string key, byte[] dumpValue, CancellationToken token)
        {
            if (dumpValue == null)
            {
                // A null dump counts as success, and Redis is never contacted.
                return true;
            }

            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                IRedisNativeClientAsync nativeClient = client as IRedisNativeClientAsync;
                // TTL 0 means Redis gives the restored key no expiry. Success is decided by
                // whether the reply decodes to "OK".
                return (await nativeClient.RestoreAsync(key, 0, dumpValue, token)).FromUtf8Bytes() == "OK";
            }
        }

        public async ETTask<bool> RestoreAsync(string key, long expireMs, byte[] dumpValue, CancellationToken token)
        {
            if (dumpValue == null)
            {
                return true;
            }

            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                IRedisNativeClientAsync nativeClient = client as IRedisNativeClientAsync;
                // expireMs is sent as the RESTORE TTL in milliseconds.
                return (await nativeClient.RestoreAsync(key, expireMs, dumpValue, token)).FromUtf8Bytes() == "OK";
            }
        }
    }
}
