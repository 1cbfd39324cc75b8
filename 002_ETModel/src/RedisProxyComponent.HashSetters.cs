/*
 * Wraps single Redis commands (key search, config, string set and hash writes) as awaitable
 * component methods. Each method follows the same pattern: it borrows a client from Manager,
 * forwards one async call from ServiceStack.Redis with the caller's token, and disposes the client
 * in finally. Because of that finally, the client is released even when the command throws. No
 * state is shared between calls beyond Manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;


namespace ETModel
{
	public partial class RedisProxyComponent:Component
	{
		/// <summary>
		/// The same token cancels both client acquisition and the command itself.
		/// </summary>
		public async ETTask<List<string>> SearchKeys(string pattern, CancellationToken token)
		{
			IRedisClientAsync redis = await Manager.GetClientAsync(token);
			try
			{
				return await redis.SearchKeysAsync(pattern, token);
			}
			finally
			{
				// Acquisition happens before try, so if GetClientAsync throws, this finally never
				// runs; the null check covers only a null client.
				if(redis != null)
				await redis.DisposeAsync();
			}
		}


	    public async ETTask SetConfig(string item, string value, CancellationToken token)
        {
            IRedisClientAsync redis = await Manager.GetClientAsync(token);
            try
            {
                await redis.SetConfigAsync( item, value, token);
            }
            finally
            {
	            if(redis != null)
		            await redis.DisposeAsync();
            }
        }

		public async ETTask SetAsync(string key, string value, CancellationToken token)
		{
			IRedisClientAsync redis = await Manager.GetClientAsync(token);
			try
			{
				await redis.SetAsync(key, value, token);
			}
			finally
			{
				if(redis != null)
					await redis.DisposeAsync();
			}
		}

		/// <summary>
		/// Returns true only when the field was absent and got written; an existing value is left
		/// unchanged.
		/// </summary>
		public async ETTask<bool> SetEntryInHashIfNotExistsAsync(string hashId, string key, string value, CancellationToken token)
		{
			IRedisClientAsync redis = await Manager.GetClientAsync(token);
			try
			{
				return await redis.SetEntryInHashIfNotExistsAsync(hashId, key, value, token);
			}
			finally
			{
				if(redis != null)
					await redis.DisposeAsync();
			}
		}

		/// <summary>
		/// Stores the value either way; the result follows Redis HSET, true for a new field and
		/// false for an overwritten one.
		/// </summary>
		public async ETTask<bool> SetEntryInHashAsync(string hashId, string key, string value, CancellationToken token)
		{
			IRedisClientAsync redis = await Manager.GetClientAsync(token);
			try
			{
				return await redis.SetEntryInHashAsync(hashId, key, value, token);
			}
			finally
			{
				if(redis != null)
					await redis.DisposeAsync();
			}
		}

		/// <summary>
		/// All pairs go to one hash through a single library call on one client.
		/// </summary>
		public async ETTask SetRangeInHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token)
		{
			IRedisClientAsync redis = await Manager.GetClientAsync(token);
			try
			{
				await redis.SetRangeInHashAsync(hashId, keyValuePairs, token);
			}
			finally
			{
				if(redis != null)
					await redis.DisposeAsync();
			}
		}
	}
}
