namespace ETModel
{
    /// <summary>
    /// 解锁类型
    /// </summary>
    public static class Unlock
    {
        /// <summary>
        /// 主题条目按角色主题数据解锁的类型（条目的 UnlockType），与热更 ActivityUnlock 同号
        /// </summary>
        public static class Role
        {
            /// <summary>
            /// 主题开始后延迟解锁（ActivityUnlock.Delay，参数为主题开始时间）
            /// </summary>
            public const int StartTime = 6;
            /// <summary>
            /// 主题进度达到品级（ActivityUnlock.Grade，参数为主题进度）
            /// </summary>
            public const int QueryValue = 7;
            /// <summary>
            /// 主题进度达到天数（ActivityUnlock.Days，参数为主题进度）
            /// </summary>
            public const int ProgValue = 9;
            /// <summary>
            /// 前一档已售罄（ActivityUnlock.FrontGift）
            /// </summary>
            public const int NoPurchase = 10;
            /// <summary>
            /// 前一档已售罄且等级达到（ActivityUnlock.FrontAndLevelGift）
            /// </summary>
            public const int NoPurchaseAndLevel = 11;
        }

        /// <summary>
        /// 新手功能解锁
        /// </summary>
        public static class NewPlayer
        {
            /// <summary>
            /// 无需解锁
            /// </summary>
            public const int None = 0;
        }
    }
}
