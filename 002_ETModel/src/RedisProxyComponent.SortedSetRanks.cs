/*
 * Wraps single Redis queries on sets, sorted sets and lists as awaitable ETTask calls. Each method
 * takes a client from Manager, forwards one call to it and disposes that client in a finally
 * block, so it is released whether the call returns or throws.
 */
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;
using static ETModel.Serializer;

namespace ETModel
{
	public partial class RedisProxyComponent: Component
	{
		/// <summary>
		/// Unlike the other methods, this one passes no cancellation token to either the client
		/// fetch or the query.
		/// </summary>
		public async ETTask<HashSet<string>> GetIntersectFromSetsAsync(string[] setIds)
		{
			// Starts as null so the finally block skips disposal when GetClientAsync throws or is
			// cancelled before a client exists.
			IRedisClientAsync? client = null;
			try
			{
				client = await Manager.GetClientAsync();
				return await client.GetIntersectFromSetsAsync(setIds);
			}
			finally
			{
				if (client != null)
					await client.DisposeAsync();
			}
		}

		public async ETTask<long> GetItemIndexInSortedSetAsync(string setId, string item, CancellationToken token)
		{
			IRedisClientAsync? client = null;
			try
			{
				client = await Manager.GetClientAsync(token);
				return await client.GetItemIndexInSortedSetAsync(setId, item, token);
			}
			finally
			{
				if (client != null)
					await client.DisposeAsync();
			}
		}

		/// <summary>
		/// Same lookup as above, but ranked from the highest score: in a set scored 1, 2, 3, the
		/// item scored 3 gets index 0.
		/// </summary>
		public async ETTask<long> GetItemIndexInSortedSetDescAsync(string setId, string item, CancellationToken token)
		{
			IRedisClientAsync? client = null;
			try
			{
				client = await Manager.GetClientAsync(token);
				return await client.GetItemIndexInSortedSetDescAsync(setId, item, token);
			}
			finally
			{
				if (client != null)
					await client.DisposeAsync();
			}
		}

		public async ETTask<double> GetItemScoreInSortedSetAsync(string setId, string item, CancellationToken token)
		{
			IRedisClientAsync? client = null;
			try
			{
				client = await Manager.GetClientAsync(token);
				return await client.GetItemScoreInSortedSetAsync(setId, item, token);
			}
			finally
			{
				if (client != null)
					await client.DisposeAsync();
			}
		}

		public async ETTask<long> GetListCountAsync(string listId, CancellationToken token)
		{
			IRedisClientAsync? client = null;
			try
			{
				client = await Manager.GetClientAsync(token);
				return await client.GetListCountAsync(listId, token);
			}
			finally
			{
				if (client != null)
					await client.DisposeAsync();
			}
		}

		/// <summary>
		/// Fetches the values for the given keys through the overload that takes keys before the
		/// token, then turns each value into a T with Redis.FromListText.
		/// </summary>
		public async ETTask<List<T>> GetMultiHashAsync<T>(string hashId, CancellationToken token, params string[] keys)
			where T : IRedisText, new()
		{
			return Redis.FromListText<T>((await GetMultiHashAsync(hashId, keys, token)));
		}
	}
}
