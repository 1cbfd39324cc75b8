/*
 * Runs Lua scripts already loaded on the Redis server, named by their SHA1 digest, and returns the
 * reply as a long, a list of strings or a string. Each call gets its own client from Manager,
 * makes one script call and disposes that client in a finally block. No client is shared between
 * calls, and none is kept after the method returns, even when the wait or the script fails.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ETModel;
using ServiceStack.Redis.Pipeline;

namespace ETModel
{
    /// <summary>
    /// Lua还得通过client处理，好简单的东西总要搞得这么麻烦
    /// </summary>
    public partial class RedisProxyComponent : Component
    {
        #region Lua

        /// <summary>
        /// Keys and args go to the script as two separate lists, and the reply is read as an
        /// integer.
        /// </summary>
        public async ETTask<long> Lua(string sha1, string[] keys, string[] args, CancellationToken token)
        {
            // Starts as null so the finally block can tell whether GetClientAsync returned. If it
            // throws or the token is cancelled first, there is nothing to dispose.
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                // If no script with this digest is loaded on the server, Redis answers with an
                // error, which reaches the caller after the finally block has run.
                return await client.ExecLuaShaAsIntAsync(sha1, keys, args, token);
            }
            finally
            {
                // Disposal is awaited before the result or exception leaves the method, so the
                // client has been released by the time the caller resumes.
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Overload without a separate key list; only args are passed to the script.
        /// </summary>
        public async ETTask<long> Lua(string sha1, string[] args, CancellationToken token)
        {
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                return await client.ExecLuaShaAsIntAsync(sha1, args, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Same get, run and dispose steps, but the reply is read as a list of strings.
        /// </summary>
        public async ETTask<List<string>> LuaList(string sha1, string[] keys, string[] args, CancellationToken token)
        {
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                return await client.ExecLuaShaAsListAsync(sha1, keys, args, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }
        
        /// <summary>
        /// List-returning overload that passes only args.
        /// </summary>
        public async ETTask<List<string>> LuaList(string sha1, string[] args, CancellationToken token)
        {
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                return await client.ExecLuaShaAsListAsync(sha1, args, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Reads the script reply as a single string.
        /// </summary>
        public async ETTask<string> LuaString(string sha1, string[] keys, string[] args, CancellationToken token)
        {
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                return await client.ExecLuaShaAsStringAsync(sha1, keys, args, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }
        
        /// <summary>
        /// String-returning overload that passes only args, with the same client handling as the
        /// others.
        /// </summary>
        public async ETTask<string> LuaString(string sha1, string[] args, CancellationToken token)
        {
            ServiceStack.Redis.IRedisClientAsync client = null;
            try
            {
                client = await Manager.GetClientAsync(token);
                return await client.ExecLuaShaAsStringAsync(sha1, args, token);
            }
            finally
            {
                if (client != null)
                {
                    await client.DisposeAsync();
                }
            }
        }

        #endregion
    }
}
