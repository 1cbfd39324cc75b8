using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ServiceStack.Redis;
using System.Threading;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
	    /// <summary>
	    /// Get rang with score
	    /// ZRANGE key start stop [WITHSCORES] returns the subset of the sorted set 
	    /// with ranks ranging from start to stop.
	    /// The result set is ordered from the lowest to the highest score.
	    /// return an IDictionary of values and their associated scores.
	    /// </summary>
	    /// <param name="fromRank">Start index</param>
	    /// <param name="toRank">End index</param>
	    public async ETTask<IDictionary<string,double>> GetRangeWithScoresFromSortedSet(string setId,int fromRank, int toRank,CancellationToken token)
	    {
		    IRedisClientAsync redisClient = await this.Manager.GetClientAsync(token);

		    // The client is acquired before the try, so a cancelled or failed acquisition never
		    // reaches the finally and nothing is handed back to the pool.
		    try
		    {
			    // Ranks are zero-based and the range includes both ends, so 0..9 yields the ten
			    // lowest-scored members; negative ranks count from the end, so -1 is the highest.
			    return await redisClient.GetRangeWithScoresFromSortedSetAsync(setId, fromRank, toRank, token);
		    }
		    finally
		    {
			    // The null check keeps the finally from throwing over the real error should the
			    // manager ever return no client.
			    if (redisClient != null)
			    {
				    // Disposing a pooled client returns its connection to the manager rather than
				    // closing it; skipping this on any path would drain the pool.
				    await redisClient.DisposeAsync();
			    }
		    }
	    }

	    /// <summary>
	    /// Returns all the elements in the sorted set with a score between fromScore and toScore.
	    /// The elements are returned in order of highest score.
	    /// This method takes a long as a value.
	    /// </summary>
	    public async ETTask<IDictionary<string,double>> GetRangeWithScoresFromSortedSetByHighestScore(string setId,long fromScore,long toScore,CancellationToken token)
	    {
		    IRedisClientAsync redisClient = await this.Manager.GetClientAsync(token);

		    try
		    {
			    // Both score bounds are inclusive, and the result still comes back in
			    // highest-score-first order.
			    return await redisClient.GetRangeWithScoresFromSortedSetByHighestScoreAsync(setId,fromScore,toScore,token);
		    }
		    finally
		    {
			    if (redisClient != null)
			    {
				    await redisClient.DisposeAsync();
			    }
		    }
	    }

	    /// <summary>
	    /// Returns all the elements in the sorted set with a score between fromScore and toScore.
	    /// The elements are returned in order of highest score.
	    /// This method takes a double as a value.
	    /// </summary>
	    public async ETTask<IDictionary<string,double>> GetRangeWithScoresFromSortedSetByHighestScore(string setId,double fromScore,double toScore,CancellationToken token)
	    {
		    IRedisClientAsync redisClient = await this.Manager.GetClientAsync(token);

		    try
		    {
			    // Double bounds allow fractional scores such as 99.5; the long overload covers
			    // whole-number scores.
			    return await redisClient.GetRangeWithScoresFromSortedSetByHighestScoreAsync(setId, fromScore, toScore, token);
		    }
		    finally
		    {
			    if (redisClient != null)
			    {
				    await redisClient.DisposeAsync();
			    }
		    }
	    }

	    /// <summary>
	    /// Returns all the elements in the sorted set with a score between fromScore and toScore.
	    /// The elements are returned in order of lowest score.
	    /// This method takes a long as a value.
	    /// </summary>
	    public async ETTask<IDictionary<string,double>> GetRangeWithScoresFromSortedSetByLowestScore(string setId,long fromScore,long toScore,CancellationToken token)
	    {
		    IRedisClientAsync redisClient = await this.Manager.GetClientAsync(token);

		    try
		    {
			    // Members with equal scores fall back to lexicographic order of the member string,
			    // so ties stay stable between calls.
			    return await redisClient.GetRangeWithScoresFromSortedSetByLowestScoreAsync(setId,fromScore,toScore,token);
		    }
		    finally
		    {
			    if (redisClient != null)
			    {
				    await redisClient.DisposeAsync();
			    }
		    }
	    }

	    /// <summary>
	    /// Returns all the elements in the sorted set with a score between fromScore and toScore.
	    /// The elements are returned in order of lowest score.
	    /// This method takes a double as a value.
	    /// </summary>
	    public async ETTask<IDictionary<string,double>> GetRangeWithScoresFromSortedSetByLowestScore(string setId,double fromScore,double toScore,CancellationToken token)
	    {
		    IRedisClientAsync redisClient = await this.Manager.GetClientAsync(token);

		    try
		    {
			    return await redisClient.GetRangeWithScoresFromSortedSetByLowestScoreAsync(setId, fromScore, toScore, token);
		    }
		    finally
		    {
			    if (redisClient != null)
			    {
				    await redisClient.DisposeAsync();
			    }
		    }
	    }
    }
}
