using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;

namespace ETModel
{
    /// <summary>
    /// The commands RedisProxyComponent.cs and .2.cs call by their command names: each borrows a
    /// pooled client for one call, or goes to the proxy's RedisManager where the pooled client has
    /// no such command (SCAN, DEBUG OBJECT).
    /// </summary>
    public partial class RedisProxyComponent
    {
        private RedisManager redisManager;

        private RedisManager RedisManager => this.redisManager ??= new RedisManager(this.Config);

        /// <summary>
        /// Ranks and list positions go to the server as they are: a negative one counts from the end
        /// there.
        /// </summary>
        private int GetNormalizedIndex(int index, string key) => index;

        /// <summary>
        /// SET ... XX when exists is true, SET ... NX when false; true when the value was written.
        /// </summary>
        private async ETTask<bool> SetAsync(string key, string value, bool exists, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            if (exists)
                return await client.SetValueIfExistsAsync(key, value, null, token);
            return await client.SetValueIfNotExistsAsync(key, value, null, token);
        }

        private async ETTask MSetAsync(IDictionary<string, string> map, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            await client.SetValuesAsync(map, token);
        }

        private ETTask<bool> AddAsync(string key, string value, CancellationToken token) => this.SetAsync(key, value, false, token);

        private async ETTask<string> GetSetAsync(string key, string value, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetAndSetValueAsync(key, value, token);
        }

        private async ETTask<List<string>> GetAsync(CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetAllKeysAsync(token);
        }

        private async ETTask<long> IncrementAsync(string key, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementValueAsync(key, token);
        }

        private async ETTask<long> IncrementByAsync(string key, int count, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.IncrementValueByAsync(key, count, token);
        }

        private async ETTask<long> DecrementAsync(string key, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.DecrementValueAsync(key, token);
        }

        private async ETTask<long> DecrementByAsync(string key, int count, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.DecrementValueByAsync(key, count, token);
        }

        private async ETTask<(int Cursor, List<string> Results)> ScanAsync(int cursor, int count, string match, CancellationToken token)
        {
            return await this.RedisManager.Get(match).ScanAsync(cursor, count, match);
        }

        private async ETTask<string> DebugObjectAsync(string key, CancellationToken token)
        {
            return await this.RedisManager.Get(key).DebugObjectAsync(key);
        }

        /// <summary>
        /// node: which of the key's servers; a proxy has one, 0.
        /// </summary>
        private async ETTask<byte[]> DumpAsync(int node, string key, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await ((IRedisNativeClientAsync)client).DumpAsync(key, token);
        }

        /// <summary>
        /// True when the server answers OK; expireMs 0 keeps the copy for good.
        /// </summary>
        private async ETTask<bool> RestoreAsync(int node, string key, long expireMs, byte[] dumpValue, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return System.Text.Encoding.UTF8.GetString(await ((IRedisNativeClientAsync)client).RestoreAsync(key, expireMs, dumpValue, token)) == "OK";
        }

        private async ETTask RenameAsync(string fromName, string toName, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            await client.RenameKeyAsync(fromName, toName, token);
        }

        private async ETTask<List<string>> HKeysAsync(string hashId, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetHashKeysAsync(hashId, token);
        }

        private async ETTask<Dictionary<string, string>> HGetAllAsync(string hashId, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetAllEntriesFromHashAsync(hashId, token);
        }

        /// <summary>
        /// One value per key, in the order of keys; null for a missing field.
        /// </summary>
        private async ETTask<List<string>> HMGetAsync(string hashId, string[] keys, CancellationToken token = default)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetValuesFromHashAsync(hashId, keys, token);
        }

        private async ETTask<long> HLenAsync(string hashId, CancellationToken token)
        {
            await using var client = await this.Manager.GetClientAsync(token);
            return await client.GetHashCountAsync(hashId, token);
        }
    }
}
