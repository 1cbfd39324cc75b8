namespace ETModel
{
    /// <summary>
    /// 服务器状态值
    /// </summary>
    public class DistState
    {
        /// <summary>
        /// 关闭
        /// </summary>
        public const int Close = 0;

        /// <summary>
        /// 正常
        /// </summary>
        public const int Normal = 1;

        /// <summary>
        /// 维护
        /// </summary>
        public const int Maintain = 2;

        /// <summary>
        /// 繁忙
        /// </summary>
        public const int Busy = 3;

        /// <summary>
        /// 满员
        /// </summary>
        public const int Full = 4;
    }

    /// <summary>
    /// 服务器优先级
    /// </summary>
    public class DistPriority
    {
        /// <summary>
        /// 正常
        /// <para>默认值</para>
        /// </summary>
        public const int Normal = 0;

        /// <summary>
        /// 繁忙
        /// <para>0-10之间的一个数值，繁忙机制里面，服务器人数超过一定数量时时处于繁忙状态，而不是忙碌状态，这是一个0-10之间的数</para>
        /// </summary>
        public const int Busy = 1;

        /// <summary>
        /// 推荐
        /// </summary>
        public const int Recommend = 10;
    }

    /// <summary>
    /// 区服状态
    /// </summary>
    public static class ServerState
    {
        /// <summary>
        /// 启动中
        /// </summary>
        public const int Startup = 0;

        /// <summary>
        /// 已对外开放
        /// </summary>
        public const int Open = 1;

        /// <summary>
        /// 维护中
        /// </summary>
        public const int Ready = 2;

        /// <summary>
        /// 关机中
        /// </summary>
        public const int Shutdown = 3;

        /// <summary>
        /// 关闭状态
        /// </summary>
        public const int Close = 4;

        /// <summary>
        /// 获取状态描述
        /// </summary>
        public static string GetDesc(int state)
        {
            switch (state)
            {
                case ServerState.Startup: return "启动中";
                case ServerState.Open: return "已对外";
                case ServerState.Ready: return "维护中";
                case ServerState.Shutdown: return "关机中";
                case ServerState.Close: return "已关闭";
                default: return "未知";
            }
        }

        /// <summary>
        /// 是否未对外开放
        /// </summary>
        public static bool IsMaintain(int state)
        {
            // Every state but Open counts, so Startup and Close are included too.
            return state != ServerState.Open;
        }

        /// <summary>
        /// 正常运行
        /// <para>已对外开放或者维护中</para>
        /// </summary>
        public static bool IsNormal(int state)
        {
            // Ready counts as normal running, even though its description says under maintenance.
            return state == ServerState.Open || state == ServerState.Ready;
        }
    }

    /// <summary>
    /// 防沉迷状态
    /// </summary>
    public class AntiAdditionIDType
    {
        //默认值，未认证
        public const int NoAuth = 0;
        //未成年人
        public const int Immaturity = 1;
        //成年人
        public const int Adult = 2;
        //成年人年龄
        public const int AdultAge = 18;
    }
}
