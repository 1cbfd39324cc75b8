/*
 * Rolls weekly data over when the game week of the given time differs from the stored week, or
 * when forced, clearing every key except "week".
 */
using ETModel;

namespace ETHotfix
{
	public static class WeeklyDataExtension
	{
		static string[] s_NoClearKeys = { "week" };

		public static bool Update(this WeeklyData weekly, long time, bool force = false)
		{
			var week = DateMgr.Game.GetLocalWeek(time);
			if (week != weekly.Week || force)
			{
				// The domain hook runs before clearing, so it still sees last week's values.
				weekly.PreUpdate();
				weekly.Week = week;
				weekly.ClearDatas();
				return true;
			}
			return false;
		}

		static void PreUpdate(this WeeklyData weekly)
		{
			weekly.Domain.PreUpdateWeekly(weekly);
		}

		static void ClearDatas(this WeeklyData weekly)
		{
			var keys = weekly.MutableKeys;
			foreach (var key in s_NoClearKeys)
				keys.Remove(key);

			foreach (var key in keys)
				weekly.Remove(key);
		}
	}
}
