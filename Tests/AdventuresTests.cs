using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The side modes a role plays alone, through the client on the shared test server, with the
	/// shipped rows: the daily boss (unlock 30) is the goblin 21001 with one stage of 1000 Hp that
	/// pays 100 gold, a role fights it three times a day for free, and the zone's first damage
	/// tier of the goblin pays 100 gold. The boss is out on the first day of the week and in the
	/// last half hour before its balance; then a start is refused with the reason.
	/// </summary>
	[Collection("Server")]
	public class AdventuresTests
	{
		private readonly ServerFixture server;

		public AdventuresTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheDailyBossIsFoughtThroughItsJumpAndBalancedAndTheZoneRewardIsReceivedOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 30));
			if (BossOut() is string reason)
			{
				Assert.Equal(reason, role.Refused(6141, new DData("isJump", true)));
				return;
			}
			Assert.Equal("Daily_Boss_Finish", role.Refused(6149, new DData("BossId", 21001, "isJump", true)));
			Assert.Equal("Daily_Boss_CantSweep", role.Refused(6143));

			Assert.Equal(4, role.Command(6141, new DData("isJump", true)).QueryData("resultDb").QueryInt("state"));
			DData balanced = role.Command(6149, new DData("BossId", 21001, "isJump", true)).QueryData("_update");
			Assert.Equal(1, balanced.QueryData("dailyboss").QueryInt("p6"));
			Assert.Equal("Daily_Boss_Finish", role.Refused(6149, new DData("BossId", 21001, "isJump", true)));

			// The zone's damage is filled by the hour from the boss's start: before the first fill
			// hour it is below the first tier, which pays nothing yet.
			if (DailyBossConfig.GetFillStep(DailyBossConfig.GetBossStartTime()) == 0)
			{
				Assert.Equal("", role.Refused(6150));
			}
			else
			{
				Assert.Equal(100, role.Command(6150).QueryData("_update").QueryData("profile").QueryInt("gold"));
				Assert.False(role.Command(6150).QueryData("_update").ContainsKey("profile"));
			}
			role.AssertNoError();
		}

		[Fact]
		public void TheDailyBossIsFoughtThreeTimesADayForFree()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 30));
			if (BossOut() != null)
			{
				return;
			}
			for (int i = 1; i <= 3; i++)
			{
				role.Command(6141, new DData("isJump", true));
				Assert.Equal(i, role.Command(6149, new DData("BossId", 21001, "isJump", true)).QueryData("_update").QueryData("dailyboss").QueryInt("p6"));
			}
			Assert.Equal("Daily_Boss_Challenged", role.Refused(6141, new DData("isJump", true)));
		}

		/// <summary>
		/// Why a daily boss fight cannot start now, or null when it can: the boss is out on the
		/// first day of the week, and in the last half hour before the balance of its three days.
		/// </summary>
		private static string BossOut()
		{
			long now = DateMgr.Game.Now;
			if (DateMgr.Game.GetDayOfWeek(now) == 1)
				return "Daily_Boss_NoOpen";
			return DailyBossConfig.ToBalanceTime(DailyBossConfig.GetBossStartTime(now)) - now <= 1800 ? "Daily_Boss_Finish" : null;
		}
	}
}
