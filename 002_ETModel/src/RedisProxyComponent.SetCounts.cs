using MongoDB.Bson;
using MongoDB.Driver;
using ServiceStack.Redis;
using System.Collections.Generic;
using System.Threading;

namespace ETModel
{
	/// <summary>
	/// ServiceStack.Redis 操作封装
	/// </summary>
	public partial class RedisProxyComponent : Component
	{
		#region Sorted set
		/// <summary>
		/// 根据score获取集合中元素数量
		/// </summary>
		/// <param name="setId"></param>
		/// <param name="fromScore"></param>
		/// <param name="toScore"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<long> GetSortedSetCountByScore(string setId, long fromScore, long toScore, CancellationToken token)
		{
			// await using hands the client back to the pool when the method exits, including when
			// the query throws or the token is cancelled, so every method takes and returns
			// exactly one client.
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetSortedSetCountAsync(setId, fromScore, toScore, token);
		}

		/// <summary>
		/// 根据score获取集合中元素数量
		/// </summary>
		/// <param name="setId"></param>
		/// <param name="fromScore"></param>
		/// <param name="toScore"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<long> GetSortedSetCountByScore(string setId, double fromScore, double toScore, CancellationToken token)
		{
			// Same query as the long overload; double bounds allow fractional scores to be
			// counted.
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetSortedSetCountAsync(setId, fromScore, toScore, token);
		}

		/// <summary>
		/// 获取集合中元素数量
		/// </summary>
		/// <param name="setId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<long> GetSortedSetCount(string setId, CancellationToken token)
		{
			// This counts every member regardless of score; use the score-range overload to count
			// a band.
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetSortedSetCountAsync(setId, token);
		}

		/// <summary>
		/// 以score从高到低的顺序,取指定集合中元素
		/// </summary>
		/// <param name="setId"></param>
		/// <param name="fromRank"></param>
		/// <param name="toRank"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetDesc(string setId, int fromRank, int toRank, CancellationToken token)
		{
			// fromRank and toRank are zero-based positions counted from the highest score, so 0
			// and 9 give the top ten entries with their scores.
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetRangeWithScoresFromSortedSetDescAsync(setId, fromRank, toRank, token);
		}

        #endregion

        #region Set

		/// <summary>
		/// 获取集合中元素数量
		/// </summary>
		/// <param name="setId"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<long> GetSetCount(string setId, CancellationToken token)
		{
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetSetCountAsync(setId, token);
		}

		/// <summary>
		/// 从多个集中取并集
		/// </summary>
		/// <param name="setIds"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		public async ETTask<HashSet<string>> GetUnionFromSets(string[] setIds, CancellationToken token)
		{
			// The union is computed by the store over every listed set; a member present in
			// several sets appears once in the result.
			await using var redisClient = await Manager.GetClientAsync(token);
			return await redisClient.GetUnionFromSetsAsync(setIds, token);
		}
		#endregion
	}
}
