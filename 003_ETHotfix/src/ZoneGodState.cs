/*
 * Encodes region mode states: Begin and Finish are plain values, while daily balance states set
 * 0x100 and carry the day in the low byte.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 0x100 日常结算标志，低八位为第X天
    /// 开始标志（1）
    /// 结束标志（2）
    /// </summary>
    public class ZoneGodState
    {
        public const int Null = 0;
        public const int Begin = 1;
        public const int Finish = 2;
        public const int DailyBalance1 = 0x101;
        public const int DailyBalance2 = 0x102;
        public const int DailyBalance3 = 0x103;
        public const int DailyBalance4 = 0x104;
        public const int DailyBalance5 = 0x105;
        public const int DailyBalance6 = 0x106;
        public const int DailyBalance7 = 0x107;
        public const int LastDay = 7;

        public static int GetDay(int state)
        {
            return state & 0xFF;
        }

        /// <summary>
        /// GetDailyBalance(3) gives 0x103, which is DailyBalance3, and GetDay(0x103) gives 3 back.
        /// </summary>
        public static int GetDailyBalance(int day)
        {
            return 0x100 | day;
        }

        /// <summary>
        /// Tests all of 0xF00, not just 0x100.
        /// </summary>
        public static bool IsDailyBalance(int state)
        {
            return (state & 0xF00) != 0;
        }

        /// <summary>
        /// True for every state except Finish, Null included.
        /// </summary>
        public static bool InSeason(int state)
        {
            return state != Finish;
        }
    }
}
