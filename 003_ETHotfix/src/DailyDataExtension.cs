/*
 * Resets a DailyData record when the local day of a given time differs from its stored Day, or
 * when forced, and then removes every key except "day".
 */
using ETModel;

// ReSharper disable once CheckNamespace
namespace ETHotfix
{
    public static class DailyDataExtension
    {
        public static bool Update(this DailyData daily, long time, bool force = false)
        {
            var day = DateMgr.Game.GetLocalDay(time);
            // Because `|` is used, both operands are evaluated. A time on the same local day
            // returns false and changes nothing, while force resets even when the day matches.
            if (day != daily.Day | force)
            {
                // PreUpdate runs before Day is overwritten, so the domain's PreUpdateDaily
                // receives the new day while the record still holds the previous day's values.
                daily.PreUpdate(day);
                daily.Day = day;
                daily.ClearDatas();
                
                return true;
            }

            return false;
        }

        private static void PreUpdate(this DailyData daily, int day)
        {
            daily.Domain.PreUpdateDaily(daily, day);
        }
        
        private static void ClearDatas(this DailyData daily)
        {
            var oldKeys = daily.MutableKeys;
            foreach (string key in s_NoClearKeys)
            {
                oldKeys.Remove(key);
            }

            foreach (var key in oldKeys)
            {
                daily.Remove(key);
            }
        }

        /// <summary>
        /// Keys listed here are taken out of the removal set in ClearDatas, so the stored day
        /// survives a reset.
        /// </summary>
        private static string[] s_NoClearKeys = { "day" };
    }
}
