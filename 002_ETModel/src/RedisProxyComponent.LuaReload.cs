/*
 * Runs a Redis Lua script by its SHA1 digest and returns the reply as a long, a list of strings or
 * a string, with overloads that take a keys array and overloads that don't. Each method asks
 * GetRedisLua for the script's SHA1, then passes it with the keys, args and token to the matching
 * ExecLuaSha method. If Redis replies that it holds no script for that digest (an error starting
 * with NOSCRIPT), the method loads the script through GetRedisLua and loops to try again. A local
 * flag allows one load per call, so a second NOSCRIPT, like any other error, reaches the caller.
 */
using ServiceStack.Redis;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// Returns the script's integer reply. For example, if the first pass throws NOSCRIPT,
        /// loaded becomes true, the script is loaded and the loop runs again; if that pass succeeds
        /// its value is returned, and if it throws NOSCRIPT again the exception is rethrown.
        /// </summary>
        public async ETTask<long> ExecLuaAsIntAsync(string redisLua, string[] keys, string[] args, CancellationToken token)
        {
            // Local to this call, so every call may reload the script at most once, however many
            // calls ran before.
            bool loaded = false;
            while (true)
            {
                try
                {
                    // The digest is fetched again on each pass, so the retry uses whatever SHA1
                    // GetRedisLua reports after the load.
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    // The token goes only to this call; the SHA1 lookup and the load do not
                    // receive it.
                    return await ExecLuaShaAsIntAsync(sha1, keys, args, token);
                }
                catch (RedisResponseException e)
                {
                    // Only a message starting with NOSCRIPT leads to a reload; other Redis errors
                    // pass up unchanged.
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    // An exception thrown here is not caught by this try's handlers, so a failed
                    // load goes straight to the caller instead of looping.
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Integer reply for a script called with args only; same load-once retry.
        /// </summary>
        public async ETTask<long> ExecLuaAsIntAsync(string redisLua, string[] args, CancellationToken token)
        {
            bool loaded = false;
            while (true)
            {
                try
                {
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    return await ExecLuaShaAsIntAsync(sha1, args, token);
                }
                catch (RedisResponseException e)
                {
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the reply as a list of strings, with keys and args.
        /// </summary>
        public async ETTask<List<string>> ExecLuaAsListAsync(string redisLua, string[] keys, string[] args, CancellationToken token)
        {
            bool loaded = false;
            while (true)
            {
                try
                {
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    return await ExecLuaShaAsListAsync(sha1, keys, args, token);
                }
                catch (RedisResponseException e)
                {
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// List reply for a script called with args only.
        /// </summary>
        public async ETTask<List<string>> ExecLuaAsListAsync(string redisLua, string[] args, CancellationToken token)
        {
            bool loaded = false;
            while (true)
            {
                try
                {
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    return await ExecLuaShaAsListAsync(sha1, args, token);
                }
                catch (RedisResponseException e)
                {
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the reply as a single string, with keys and args.
        /// </summary>
        public async ETTask<string> ExecLuaAsStringAsync(string redisLua, string[] keys, string[] args, CancellationToken token)
        {
            bool loaded = false;
            while (true)
            {
                try
                {
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    return await ExecLuaShaAsStringAsync(sha1, keys, args, token);
                }
                catch (RedisResponseException e)
                {
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// String reply for a script called with args only; same load-once retry as the others.
        /// </summary>
        public async ETTask<string> ExecLuaAsStringAsync(string redisLua, string[] args, CancellationToken token)
        {
            bool loaded = false;
            while (true)
            {
                try
                {
                    string sha1 = await GetRedisLua(redisLua).GetSha1Async();
                    return await ExecLuaShaAsStringAsync(sha1, args, token);
                }
                catch (RedisResponseException e)
                {
                    if (!e.Message.StartsWith("NOSCRIPT"))
                        throw;
                    if (loaded)
                        throw;
                    loaded = true;
                    await GetRedisLua(redisLua).LoadAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
