namespace ETModel
{
    /// <summary>
    /// 全局数据
    /// </summary>
    public static class GlobalData
    {
        /// <summary>
        /// 活动开启的起点（活动配置的 OpenType）；同主题的 ThemeOpenType：0 无、1 开服、2 角色
        /// </summary>
        public enum OpenEvtType
        {
            /// <summary>
            /// 以配置的开始时间为起点
            /// </summary>
            Common = 0,
            /// <summary>
            /// 以开服时间为起点
            /// </summary>
            Server = 1,
            /// <summary>
            /// 以创角时间为起点
            /// </summary>
            Create = 2,
        }
    }
}
