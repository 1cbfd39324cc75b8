/*
 * Adds list, type and hash-update helpers to the Redis proxy. TrimList and TypeAsync each take a
 * client from Manager for a single call and release it through await using. Both SetMultiHash
 * overloads treat an entry with a null value as a field deletion. They strip those entries from
 * the caller's dictionary, queue one removal and, if entries remain, one bulk set on a MultiTask,
 * then await them together. UpdateDData queues UpdateDDataAsync for many hashes in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using static ETModel.Serializer;
using ServiceStack.Redis;
using ServiceStack.Redis.Pipeline;

namespace ETModel
{
    /// <summary>
    /// service stack redis proxy of the RedisComponent
    /// </summary>
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// Follows Redis LTRIM: both indexes are inclusive, and negative values count back from the
        /// end of the list.
        /// </summary>
        public async ETTask TrimList(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default)
        {
            await using var client = await Manager.GetClientAsync(token); 
            await client.TrimListAsync(listId, keepStartingFrom, keepEndingAt, token);
        }

        public async ETTask<string> TypeAsync(string key, CancellationToken token = default)
        {
            await using var client = await Manager.GetClientAsync(token);
            return await client.TypeAsync(key, token);
        }
        
        public async ETTask SetMultiHash(string hashId, DData dirtyFields)
        {
            // clears stays null until a deletion turns up, so an update that deletes nothing
            // allocates no list.
            List<string> clears = null;
            foreach (var kv in dirtyFields)
            {
                // key and value cannot be null
                // value null means deletion operation
                if (kv.Value != null) continue;
                clears ??= new List<string>();
                clears.Add(kv.Key);
            }

            using var multiTask = MultiTask.Create();

            if (clears != null)
            {
                // Keys are removed after the loop rather than during enumeration. This changes the
                // caller's dirtyFields, which afterwards holds only the fields to set.
                foreach (var key in clears) dirtyFields.Remove(key);
                multiTask.Add(this.RemoveMultiHashAsync(hashId, clears));
            }

            // The set call is skipped when every entry was a deletion or there were no entries.
            if (dirtyFields.Count > 0)
            {
                multiTask.Add(this.SetMultiHashAsync(hashId, dirtyFields.ToRedisHash()));
            }

            await multiTask.Run();
        }

        public async ETTask UpdateDData(string[] hashIds, DData[] dirtyFields)
        {
            using var multiTask = MultiTask.Create();
            // The arrays are paired by index, so dirtyFields must be at least as long as hashIds.
            for (int i = 0; i < hashIds.Length; i++)
            {
                multiTask.Add(this.UpdateDDataAsync(hashIds[i], dirtyFields[i]));
            }
            await multiTask.Run();
        }
        
        public async ETTask SetMultiHash<T>(string hashId, Dictionary<string, T> dict) where T : IRedisText
        {
            List<string> clears = null;
            foreach (var kv in dict)
            {
                // key and value cannot be null
                // value null means deletion operation
                if (kv.Value != null) continue;
                clears ??= new List<string>();
                clears.Add(kv.Key);
            }

            using var multiTask = MultiTask.Create();

            if (clears != null)
            {
                // The caller's dictionary loses its null entries here, just as the DData overload
                // does.
                foreach (var key in clears) dict.Remove(key);
                multiTask.Add(this.RemoveMultiHashAsync(hashId, clears));
            }

            if (dict.Count > 0)
            {
                multiTask.Add(this.SetMultiHashAsync(hashId, dict));
            }

            await multiTask.Run();
        }
    }
}
