/*
 * Wraps Redis operations of RedisProxyComponent in one common retry loop. Each public method calls
 * its matching ...Async counterpart and returns, or leaves the loop, on the first attempt that
 * does not throw. On any exception it logs the error, pauses and tries again. The attempt budget
 * comes from Redis.MaxRetryTimes and is a local of each call, so concurrent calls share no retry
 * state. When the budget runs out, the last exception goes to the caller with its original stack.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.ExceptionServices;

namespace ETModel
{
    public partial class RedisProxyComponent: Component
    {
        public async ETTask RemoveItemFromSet(string setId, string item, CancellationToken token = default)
	    {
	        // This counts total attempts, not extra retries. With MaxRetryTimes = 3, failures
	        // leave 2, then 1, then 0, so the third failure is rethrown after three tries in all.
	        // A value of 0 or less still allows exactly one attempt, because the first failure
	        // drops the count to -1 or below.
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    await this.RemoveItemFromSetAsync(setId, item, token);
                    // Success leaves the loop here; the catch below is the only path that repeats
                    // the call.
                    break;
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        // A bare throw keeps the failing exception's stack trace. This final
                        // exception is not logged here, so only the earlier failures reach
                        // Log.Error.
                        throw;
                    }
                    
                    // Every caught exception type counts as a failed attempt and is logged before
                    // the pause.
                    Log.Error(e);
                    // The pause of 1000 is the same before every retry, with no growth. The token
                    // is not given to it. With MaxRetryTimes = 3, a call that keeps failing waits
                    // twice in total.
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }

		/// <summary>
		/// Each retry re-issues the same increment with the same score, and only the result of the
		/// attempt that succeeded is returned.
		/// </summary>
		public async ETTask<long> IncrementItemInSortedSet(string setId, string item, long score, CancellationToken token = default)
        {
            int retryTimes = Redis.MaxRetryTimes;
            while(true)
            {
                try
                {
                    long result = (long)await this.IncrementItemInSortedSetAsync(setId, item, score, token);
                    return result;

                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }

        /// <summary>
        /// Returns the bool of the first attempt that completes without throwing. A false result is
        /// returned as is and not retried, since only exceptions trigger another attempt.
        /// </summary>
        public async ETTask<bool> RemoveHash(string hashId, string key, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    bool b = await this.RemoveHashAsync(hashId,key, token);
                    return b;
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        
        /// <summary>
        /// The same items list instance is handed to every attempt.
        /// </summary>
        public async ETTask AddRangeToSet(string setId, List<string> items, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    await this.AddRangeToSetAsync(setId, items, token);
                    break;
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }

        /// <summary>
        /// This overload takes integer scores. It and the double-score overload below differ only
        /// in the dictionary's value type, which selects the matching AddRangeToSortedSetAsync
        /// overload.
        /// </summary>
        public async ETTask<long> AddRangeToSortedSet(string setId, IDictionary<string, long> scores, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    long count = await this.AddRangeToSortedSetAsync(setId, scores, token);
                    return count;

                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        /// <summary>
        /// Same loop as the integer overload, returning the count from the first attempt that does
        /// not throw.
        /// </summary>
        public async ETTask<long> AddRangeToSortedSet(string setId, IDictionary<string, double> scores, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    long count = await this.AddRangeToSortedSetAsync(setId, scores, token);
                    return count;

                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        
        /// <summary>
        /// The same script, keys and args are passed unchanged to every attempt.
        /// </summary>
        public async ETTask<long> EvalAsInt(string redisLua, string[] keys, string[] args, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    return await this.EvalAsIntAsync(redisLua, keys, args, token);
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }

        /// <summary>
        /// Variant without a keys array, forwarding only args to the matching EvalAsIntAsync
        /// overload.
        /// </summary>
        public async ETTask<long> EvalAsInt(string redisLua, string[] args, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    return await this.EvalAsIntAsync(redisLua, args, token);
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
        
        
        /// <summary>
        /// Same retry loop as EvalAsInt, but the script's result comes back through
        /// EvalAsStringAsync as a string.
        /// </summary>
        public async ETTask<string> EvalAsString(string redisLua, string[] keys, string[] args, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    return await this.EvalAsStringAsync(redisLua, keys, args, token);
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }

        /// <summary>
        /// Keys-less counterpart of the string overload above. A null or empty string returned by
        /// EvalAsStringAsync is passed back, not retried.
        /// </summary>
        public async ETTask<string> EvalAsString(string redisLua, string[] args, CancellationToken token = default)
        {
	        int retryTimes = Redis.MaxRetryTimes;
	        while(true)
	        {
                try
                {
                    return await this.EvalAsStringAsync(redisLua, args, token);
                }
                catch (Exception e)
                {
                    --retryTimes;
                    if (retryTimes <= 0)
                    {
                        throw;
                    }
                    
                    Log.Error(e);
                    await TimerComponent.Instance.WaitAsync(1000);
                }
            }
        }
    }
    
}
