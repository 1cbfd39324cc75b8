namespace ETHotfix
{
    using ETModel;
    using System;

    public class TimeUtil
    {
        /// <summary>
        /// Moves offset days forward from refTime while skipping one day per six, treating each
        /// seven-day week as six usable days. Example: offset 7 -&gt; 8 days, offset 6 -&gt; 6.
        /// </summary>
        public static long GetWeekPeriodTime(long refTime, int offset)
        {
            if (offset == 0) return refTime;
            var dt = DateMgr.Game.GetDate(refTime);
            offset += (offset - 1) / 6;//跳过周日
            var dt2 = dt.AddDays(offset);
            return DateMgr.Game.GetTime(dt2);
        }

        /// <summary>
        /// Counts whole periods in delta days after removing Sundays. Days at the end of each week,
        /// where (delta+1) % 7 == 0, add one extra step. Negative results clamp to 0.
        /// </summary>
        public static int GetWeekPeriodStep(int delta, int period)
        {
            var special = (delta > 0 && (delta + 1) % 7 == 0) ? 1 : 0;
            delta -= (delta + 1) / 7;//去掉周日
            var step = delta / period + special;
            return (step > 0 ? step : 0);
        }
        //没有星期天时的算法 不移位的星期数，开始==结束
        public static int GetWeekInMonth(bool startFromSunday = false)
        {
            return GetWeekInMonth((long)DateMgr.Game.Now, startFromSunday);
        }
        //没有星期天时的算法 不移位的星期数，开始==结束
        public static int GetWeekInMonth(long time, bool startFromSunday = false)
        {
            var dt = DateMgr.Game.GetDate(time);

            return GetWeekInMonth(dt, startFromSunday);
        }
        //没有星期天时的算法 不移位的星期数，开始==结束
        public static int GetWeekInMonth(DateTime dateTime, bool startFromSunday = false)
        {
            // A month's 1st counts as week 1. A Sunday 1st is treated as day 7 (6 when the week
            // starts on Monday), so the days after it roll over to week 2.
            DateTime first = new DateTime(dateTime.Year, dateTime.Month, 1);
            var dayOfWeek = first.DayOfWeek;
            int firstWeek = (int)(dayOfWeek == DayOfWeek.Sunday ? 7 : (int)dayOfWeek);
            if (!startFromSunday)
            {
                firstWeek -= 1;
            }
            return ((dateTime - first).Days + firstWeek) / 7 + 1;
        }
    }
}
