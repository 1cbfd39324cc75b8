/*
 * Checks an inner session's link with numbered pings. Ping raises Value and sends it, and Pong
 * compares the echoed number with the latest one sent.
 */
using ETModel;

namespace ETHotfix
{
    public static class PingInnerComponentSystem
    {
        public static void Awake(this PingInnerComponent self)
        {
        }

        //发送一个ping包，检测链接情况
        public static void Ping(this PingInnerComponent self)
        {
            self.Value++;
            self.GetParent<Session>().Send(new InnerPing { Value = self.Value });
        }

        public static void Pong(this PingInnerComponent self, int value)
        {
            // Example: after Ping sends 7, a Pong carrying 6 counts one failure, and a Pong
            // carrying 7 resets the count.
            if (self.Value == value)
            {
                self.FailTimes = 0;
                return;
            }
            //应该是链接质量不好。连续访问都失败则断开链接
            self.FailTimes++;
            if (self.FailTimes >= 3)
            {
                Session session = self.GetParent<Session>();
                // After three failures in a row the session closes with error 102004.
                session.Error = 102004;
                session.Dispose();
            }
        }
    }
}
