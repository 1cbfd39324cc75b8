/*
 * Stores pending login sessions keyed by cookie until a session is claimed or expires. Add
 * registers a session and starts a timer for it. Get hands a session out once and removes it. If
 * the timer fires while the entry is still present, the entry is dropped.
 */
using System.Linq;
using System.Collections.Generic;

namespace ETModel
{
    public class LoginComponent: SingleComponent<LoginComponent>
    {
        public Dictionary<long, LoginParameter> Sessions = new Dictionary<long, LoginParameter>();

        public CorExecutor Executor;

        /// <summary>
        /// Dictionary.Add throws if the cookie is already present, so a duplicate cookie fails here
        /// and no timer is started for it.
        /// </summary>
        public void Add(LoginParameter parameter, int expireMs = 60000)
        {
            Sessions.Add(parameter.Cookie, parameter);
            CheckTimeout(parameter.Cookie, expireMs).Coroutine();
        }

        /// <summary>
        /// A session can be read only once. A second Get with the same cookie returns null.
        /// </summary>
        public LoginParameter Get(long cookie)
        {
            if (!Sessions.TryGetValue(cookie, out var parameter))
            {
                return null;
            }
            Sessions.Remove(cookie);
            return parameter;
        }
        
        public void Remove(long cookie)
        {
            Sessions.Remove(cookie);      
        }

        /// <summary>
        /// After the wait, the session is removed only if it is still present. Sessions already
        /// taken by Get or Remove are left alone.
        /// </summary>
        private async ETVoid CheckTimeout(long key, long milliSecond)
        {
            await TimerComponent.Instance.WaitAsync(milliSecond);

            if (!this.Sessions.TryGetValue(key, out var parameter))
            {
                return;
            }
            Log.Debug($"登陆超时，移除key:{key} account:{parameter.Account}");
            this.Sessions.Remove(key);
        }

        public LoginParameter[] GetAll()
        {
            return Sessions.Values.ToArray();
        }
    }
}
