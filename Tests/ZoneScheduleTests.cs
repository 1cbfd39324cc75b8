using System.Linq;
using System.Threading;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The weekly schedules of the zone, the legion war and the wild roar: their nodes span one
	/// week from a Monday (or Sunday) start, and each period is that week. The zone dan season with
	/// two entrants settles at its finish node, reached by a clock shift, and mails its rewards.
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

		[Fact]
		public void AZoneDanSeasonWithTwoEntrantsSettlesAndMails()
		{
			// On a server of its own: the shift runs the week's schedules to their ends.
			using TestServer own = new TestServer(2, 10);
			using TestClient first = own.Login();
			using TestClient second = own.Login();
			// The season runs from Monday 00:00 to its finish node, Saturday 23:50.
			const int Finish = 5 * 86400 + 23 * 3600 + 50 * 60;
			long start = ZoneDanConfig.GetTimeVersion();
			long shifted = 0;
			try
			{
				if (DateMgr.Game.Now >= start + Finish)
				{
					// Past the finish node, the roles join next week's season: the clock moves to its start.
					start += 7 * 86400;
					shifted = start + 30 - DateMgr.Game.Now;
					first.Gm("shift_time", new DData("value", shifted));
					Thread.Sleep(1000);
				}
				Assert.Equal(1000, first.Command(8200).QueryInt("score"));
				// Alone in the season, a role finds no opponent.
				Assert.Equal("Ladder_Match_Error", first.Refused(8201));
				Assert.Equal(2, second.Command(8200).QueryInt("rank"));

				// The clock moves past the finish node.
				first.Gm("shift_time", new DData("value", start + Finish + 30 - DateMgr.Game.Now - shifted));
				foreach (TestClient role in new[] { first, second })
				{
					// The rank mail pays the one tier (gold 100) and is sent at the finish node.
					DData mail = null;
					for (int i = 0; i < 40 && mail == null; i++)
					{
						Thread.Sleep(250);
						DData mails = role.Command(2202).QueryData("data");
						mail = mails.Keys.Select(mails.QueryData).FirstOrDefault(m => m.QueryString("title") == "$Mail_ZoneDanRewardTitle1");
					}
					Assert.NotNull(mail);
					Assert.Equal(start + Finish, mail.QueryLong("ct"));
					Assert.Equal(100, mail.QueryDataArray("attach").Single().QueryInt("num"));
				}
			}
			finally
			{
				first.Gm("shift_time", new DData("value", 0));
			}
			first.AssertNoError();
		}
	}
}
