/*
 * Phase constants for the rank season timer: Null before it starts, then Begin and Finish.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 开始标志（1）
    /// 结束标志（2）：存在该bit表示已经结束
    /// </summary>
    public class ZoneDanState
    {
        public const int Null = 0x00;
        public const int Begin = 0x01;
        public const int Finish = 0x02;
    }
}
