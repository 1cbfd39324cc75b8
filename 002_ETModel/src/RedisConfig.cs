using System;using System.Text.Json;
using ServiceStack.Redis;
using ServiceStack.Text;

namespace ETModel
{
    public class RedisLuaAttribute: BaseAttribute
    {
    }

    /// <summary>
    /// abstraction of execution of lua scripting command of the redis
    /// </summary>
    public abstract class ARedisLua
    {
        /// <summary>
        /// Empty or null means the script has not been loaded yet.
        /// </summary>
        protected string Sha1Ref;
        protected abstract string LuaBody { get; }
        protected RedisProxyComponent Redis;
        
        /// <summary>
        /// Defaults to the concrete type name, for example "RedisLua_BatchGetHashAll".
        /// </summary>
        public virtual string Name => this.GetType().Name;

        /// <summary>
        /// load the lua script and storing the sha1 result to Sha1Ref.
        /// </summary>
        /// <param name="proxy"></param>
        public void Load(RedisProxyComponent proxy)
        {
            Redis = proxy;
            this.LoadAsync().Coroutine();
        }

        /// <summary>
        /// async version of the Load method.
        /// </summary>
        /// <returns></returns>
        public async ETTask LoadAsync()
        {
            Sha1Ref = await Redis.LoadLuaScriptAsync(LuaBody);
        }

        /// <summary>
        /// get the sha1 result for further evaluating request(using the EvalSha method of the Redis client).
        /// </summary>
        /// <returns></returns>
        public async ETTask<string> GetSha1Async()
        {
            // Lazily loads on first use, which also covers a Load call that has not finished yet.
            if (string.IsNullOrEmpty(Sha1Ref)) await LoadAsync();
            return Sha1Ref;
        }
        
        /// <summary>
        /// Blocking counterpart; requires Load to have set Redis first, otherwise the call fails.
        /// </summary>
        public string GetSha1()
        {
            if (string.IsNullOrEmpty(Sha1Ref)) Sha1Ref = Redis.LoadLuaScript(LuaBody);
            return Sha1Ref;
        }
    }
}
