using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The weekly schedules of the zone, the legion war and the wild roar: their nodes span one
	/// week from a Monday (or Sunday) start, and each period is that week.
	/// </summary>
	public class ZoneScheduleTests
	{
		[Fact]
		public void TheWeeklySchedulesLoopByTheWeekAndStandInTheCurrentOne()
		{
			if (TimerComponent.Instance == null)
			{
				// The model's systems awaken the timer component (its Instance), as in the other tests.
				Game.EventSystem.Add("ETModel", typeof(Session).Assembly);
				Game.Scene.AddSingleton<TimerComponent>();
			}
			ChainTimer[] timers =
			{
				ZoneDanConfig.CreateTimer(), ZoneCupConfig.CreateTimer(), ZoneGodConfig.CreateTimer(), ZoneLegionCupConfig.CreateTimer(),
				LegionWarConfig.CreateTimer(), LegionWarConfig.CreateZoneTimer(), WildRoarConfig.CreateTimer(), WildRoarConfig.CreateZoneTimer(),
			};
			foreach (ChainTimer timer in timers)
			{
				timer.Start();
				Assert.Equal(7 * 86400, timer.NextLoopsTime - timer.StartTime);
				Assert.InRange(DateMgr.Game.Now - timer.StartTime, 0, 7 * 86400 - 1);
				timer.Dispose();
			}
		}
	}
}
