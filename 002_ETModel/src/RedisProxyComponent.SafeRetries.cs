/*
 * Wraps the component's Redis calls in retry loops and runs per-hash batches concurrently through
 * MultiTask. Each single-operation Safe method calls its plain counterpart. It logs each failure
 * and waits one second before trying again, and rethrows the exception once the retry budget from
 * Redis.MaxRetryTimes is used up. The batch methods pair hashIds[i] with the matching data element
 * and await all per-hash tasks together. The update methods send null-valued entries as hash-field
 * removals and the remaining entries as one hash write, running both in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;


namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        public async  ETTask<bool> SafeRemoveKeyAsync(string key, CancellationToken token)
        {
            // The counter counts down from MaxRetryTimes and the loop has no exit condition, so it
            // ends only by returning or rethrowing. With MaxRetryTimes = 3, failures at i = 3 and
            // i = 2 are logged and retried, and a failure at i = 1 is rethrown, for three attempts
            // in all. A value of 1 or less rethrows the first failure.
            for (int i = Redis.MaxRetryTimes; ; --i)
            {
                try
                {
                    return  await this.RemoveKeyAsync(key, token);
                }
                catch (Exception e)
                {
                    if (i <= 1)
                    {
                        // A bare throw keeps the original exception and its stack trace for the
                        // caller.
                        throw;
                    }
                    Log.Error(e);
                    // The fixed 1000 ms pause is not given the cancellation token, so a cancelled
                    // token does not cut the wait short.
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }        
        
        public async ETTask<long> SafeRemoveMultiHashAsync(string hashId, ICollection<string> keys, CancellationToken token = default)
        {
            for (int i = Redis.MaxRetryTimes; ; --i)
            {
                try
                {
                    return await this.RemoveMultiHashAsync(hashId, keys, token);
                }
                catch (Exception e)
                {
                    if (i <= 1)
                    {
                        throw;
                    }
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        
        public async ETTask SafeSaveDataAsync(string[] hashIds, DData[] datas)
        {
            using (MultiTask multiTask = MultiTask.Create())
            {
                // The loop is bounded by hashIds.Length, so datas must have at least that many
                // elements, paired by index.
                for (int i = 0; i < hashIds.Length; i++)
                {
                    multiTask.Add(this.SafeSaveDDataAsync(hashIds[i], datas[i]));
                }
                // The saves were only added so far; they are awaited together here, and disposal
                // of the MultiTask follows.
                await multiTask.Run();
            }
        }
        
        public async  ETTask<bool> SafeSetHashAsync(string hashId, string key, string value, CancellationToken token)
        {
            for (int i = Redis.MaxRetryTimes; ; --i)
            {
                try
                {
                    return  await this.SetHashAsync(hashId, key, value, token);
                }
                catch (Exception e)
                {
                    if (i <= 1)
                    {
                        throw;
                    }
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }


        public async  ETTask SafeSetMultiHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token = default)
        {
            for (int i = Redis.MaxRetryTimes; ; --i)
            {
                try
                {
                    await this.SetMultiHashAsync(hashId, keyValuePairs, token);
                    // Nothing is returned on success, so break is what ends the otherwise endless
                    // retry loop.
                    break;
                }
                catch (Exception e)
                {
                    if (i <= 1)
                    {
                        throw;
                    }
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        public async  ETTask SafeSetValueAsync(string key, string value, CancellationToken token)
        {
            for (int i = Redis.MaxRetryTimes; ; --i)
            {
                try
                {
                    await this.SetValueAsync(key, value, token);
                    break;
                }
                catch (Exception e)
                {
                    if (i <= 1)
                    {
                        throw;
                    }
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        public async  ETTask SafeUpdateDataAsync(string[] hashIds, DData[] dirtyFields)
        {
            using (MultiTask multiTask = MultiTask.Create())
            {
                for (int i = 0; i < hashIds.Length; i++)
                {
                    multiTask.Add(this.SafeUpdateDDataAsync(hashIds[i], dirtyFields[i]));
                }
                await multiTask.Run();
            }
        }
        
        public async  ETTask SafeUpdateDDataAsync(string hashId, DData dirtyFields)
        {
            // The list is created only when a null value is found, so a batch with no deletions
            // allocates nothing.
            List<string> removes = null;
            foreach (var kv in dirtyFields)
            {
                // A null value marks the hash field for deletion rather than for writing.
                if (kv.Value == null)
                {
                    if (removes == null)
                    {
                        removes = new List<string>();
                    }
                    removes.Add(kv.Key);
                }
            }
            
            using (MultiTask multiTask = MultiTask.Create())
            {
                if (removes != null)
                {
                    // Keys are removed only after the first enumeration has finished, because
                    // changing a collection while it is being enumerated throws. This also changes
                    // the caller's DData object.
                    foreach (string key in removes)
                    {
                        dirtyFields.Remove(key);
                    }
                    multiTask.Add(this.SafeRemoveMultiHashAsync(hashId, removes));
                }

                // The write is skipped when every entry was null. For example, {a: null, b: "x"}
                // removes a and sets b in parallel, while {a: null} only removes a.
                if (dirtyFields.Count > 0)
                {
                    multiTask.Add(this.SafeSetMultiHashAsync(hashId, dirtyFields.ToRedisHash()));
                }
                await multiTask.Run();
            }
        }
        
        /// <summary>
        /// Uses the same null-means-delete split as SafeUpdateDDataAsync, but works on a typed
        /// dictionary and passes the remaining entries straight to SafeSetMultiHashAsync.
        /// </summary>
        public async  ETTask SafeUpdateDatasAsync<T>(string hashId, Dictionary<string, T> dict) where T:Serializer.IRedisText
        {
            List<string> removes = null;
            foreach (var kv in dict)
            {
                if (kv.Value == null)
                {
                    if (removes == null)
                    {
                        removes = new List<string>();
                    }
                    removes.Add(kv.Key);
                }
            }
            
            using (MultiTask multiTask = MultiTask.Create())
            {
                if (removes != null)
                {
                    foreach (string key in removes)
                    {
                        dict.Remove(key);
                    }
                    multiTask.Add(this.SafeRemoveMultiHashAsync(hashId, removes));
                }

                if (dict.Count > 0)
                {
                    multiTask.Add(this.SafeSetMultiHashAsync(hashId, dict));
                }
                await multiTask.Run();
            }
        }

        public async ETTask SaveConfigAsync(CancellationToken token)
        {
            // await using disposes the client asynchronously, even when SaveConfigAsync throws.
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                await client.SaveConfigAsync(token);
            }
        }

        /// <summary>
        /// Unlike SafeSaveDataAsync, each element goes to SaveDDataAsync rather than
        /// SafeSaveDDataAsync, so this method adds no retry loop of its own.
        /// </summary>
        public async  ETTask SaveDataAsync(string[] hashIds, DData[] datas)
        {
            using (MultiTask multiTask = MultiTask.Create())
            {
                for (int i = 0; i < hashIds.Length; i++)
                {
                    multiTask.Add(this.SaveDDataAsync(hashIds[i], datas[i]));
                }
                await multiTask.Run();
            }
        }
    }
}
