using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	public class DailyBossTests
	{
		/// <summary>
		/// The hourly top-up of the daily boss: one step per scheduled hour of each whole day
		/// gone, plus the scheduled hours passed in the current day, never more than the fill
		/// tiers (CommonConfig.DailyBossSchedulerHours and ThemeBossFills).
		/// </summary>
		[Fact]
		public void FillStepCountsScheduledHoursAndStopsAtTheLastTier()
		{
			int now = DateMgr.Game.Now;
			int perDay = CommonConfig.DailyBossSchedulerHours.Length;
			int passedToday = 0;
			foreach (int hour in CommonConfig.DailyBossSchedulerHours)
			{
				if (hour <= 13)
					passedToday++;
			}

			Assert.Equal(perDay + passedToday, DailyBossConfig.GetFillStep(now - 86400 - 13 * 3600));
			Assert.Equal(CommonConfig.ThemeBossFills.Length, DailyBossConfig.GetFillStep(now - 60 * 86400));
			Assert.Equal(0, DailyBossConfig.GetFillStep(0));
			Assert.Equal(0, DailyBossConfig.GetFillStep(now + 60));
		}
	}
}
