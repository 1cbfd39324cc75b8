using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static partial class AuthComponentSystem
    {
        /// <summary>
        /// Without a time limit the session waits for its auth message unbounded.
        /// </summary>
        public static void Awake(this AuthComponent self)
        {
        }

        /// <summary>
        /// The session must authenticate within the given seconds, else it closes with 102014.
        /// </summary>
        public static void Awake(this AuthComponent self, int seconds)
        {
            self.Timer = TimerComponent.Instance.Delay(seconds * 1000L, self.OnTimeout);
        }

        /// <summary>
        /// A Timer of 0 means nothing is scheduled. Resetting it makes a second call do nothing.
        /// </summary>
        public static void Destory(this AuthComponent self)
        {
            if (self.Timer == 0)
                return;
            TimerComponent.Instance.Remove(self.Timer);
            self.Timer = 0;
        }

        /// <summary>
        /// Error 102013 marks a failed login, told apart from the timeout's 102014.
        /// </summary>
        public static void OnFail(this AuthComponent self)
        {
            Session session = self.GetParent<Session>();
            session.Error = 102013;
            session.Dispose();
        }

        /// <summary>
        /// The timer has already fired, so it is cleared before Destory can try to remove it.
        /// </summary>
        private static void OnTimeout(this AuthComponent self)
        {
            self.Timer = 0;
            Session session = self.GetParent<Session>();
            session.Error = 102014;
            session.Dispose();
        }
    }
}
