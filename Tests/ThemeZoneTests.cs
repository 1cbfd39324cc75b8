using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The themes the cross server shares, through the client on the shared test server: the theme
	/// boss 3301 runs in seven-day rounds from 2020 (two three-day stages, then a rest day). The
	/// zone's module holds the server's damage; a fight with the main team adds the role's damage to
	/// it, and the first of the boss's two phases felled pays 100 gold, then each sweep pays the
	/// same, three fights a stage. The shape draw 3302 takes a wish ticket 3161 a draw and gives the
	/// wished shape's item 2202 or 100 gold. The rally rush 3303 runs a day from each day's start:
	/// its 30 rounds' seeds come from the game's RallyRush module, and a bet on round 30 takes one
	/// of six coins until the round starts (20:50); a second click takes the bet back. The carnival
	/// dungeon 3304 fights level 1 (a goblin in `DungeonChapter`) with the main team, on the server
	/// through its jump (unlock 2) or at its balance, for 50 gold; level 2 doesn't ship. The display
	/// 3305's chapter 1, once chosen and balanced, pays 100 gold once and is not chosen again. The
	/// boss relay 3351 fights the stage's boss with both its teams (80/81, made at the theme's
	/// start); the rush 3352 takes one or ten tokens 3352, each a draw of 10 gold. The rally match
	/// 3361 ladders the power board's top seven (unlock 11 puts a role on it); a first win over the
	/// first takes its place, and its five stars open the round's 100 gold box (a lost fight leaves both).
	/// The puzzle 3131 sells its pieces for a diamond each, item 1430 weakens a match holder, the hero
	/// play's chapter 1 repeats in a quick fight of 10 gold a time, and the one-click bet starts at round 1.
	/// </summary>
	[Collection("Server")]
	public class ThemeZoneTests
	{
		private readonly ServerFixture server;

		public ThemeZoneTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheThemeBossIsFoughtAgainstTheZonesDamageThenSweptThreeTimesAStage()
		{
			// On a server of its own, its clock moved to the next round's first day at 10:00: the zone
			// then holds its first fill (10% of the target; none before 9:00, all of it from the
			// stage's third day at 13:00), which the fight adds to.
			using TestServer own = new TestServer(2, 11);
			own.ShiftTo(1577836800L + ((DateMgr.Game.Now - 1577836800L) / (7 * 86400) + 1) * 7 * 86400 + 10 * 3600);
			using TestClient role = own.Login();
			Assert.Equal("Data_Error", role.Refused(1431, new DData("id", 9999)));
			Assert.Equal("Daily_Boss_CantSweep", role.Refused(1432, new DData("id", 3301)));
			Assert.Equal("Data_Error", role.Refused(1433, new DData("id", 3301, "isFill", true)));
			role.Command(1434, new DData("id", 3301));
			DData fought = role.Command(1431, new DData("id", 3301));
			DData boss = fought.QueryData("_update").QueryData("theme").QueryData("3301");
			Assert.Equal(1, boss.QueryInt("p2"));
			Assert.True(boss.QueryLong("p6") > boss.QueryLong("p1"));
			Assert.Equal(100, fought.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(200, role.Command(1432, new DData("id", 3301)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.Command(1432, new DData("id", 3301));
			Assert.Equal("Daily_Boss_Challenged", role.Refused(1432, new DData("id", 3301)));
			role.AssertNoError();
		}

		[Fact]
		public void TheShapeDrawGivesTheWishedShapesItemOrGold()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(1415, new DData("id", 3302, "num", 10)));
			Assert.Equal("Data_Error", role.Refused(1463, new DData("id", 3302, "wish", 12301)));
			role.Command(1463, new DData("id", 3302, "wish", 2202));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3161, "count", 10) }));
			DData drawn = role.Command(1415, new DData("id", 3302, "num", 10));
			int wished = 0;
			foreach (int key in drawn.QueryIntArray("keys"))
			{
				Assert.Contains(key, new[] { 1001, 2202 });
				wished += key == 2202 ? 1 : 0;
			}
			Assert.Equal((10 - wished) * 100, drawn.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("NotEnough_Diamond", role.Refused(1415, new DData("id", 3302, "num", 10)));
			role.AssertNoError();
		}

		[Fact]
		public void TheRallyRushShowsItsSeedsAndTakesABetUntilItsRoundStarts()
		{
			// On a server of its own, its clock moved to the next day at 10:00: the seeds are drawn as
			// the day's first rounds settle (none before 00:15), and round 30 starts at 20:50.
			using TestServer own = new TestServer(2, 11);
			own.ShiftTo(DateMgr.Game.GetDayStartTime() + 86400 + 10 * 3600);
			using TestClient role = own.Login();
			Assert.Equal(30, role.Command(1482, new DData("id", 3303)).QueryIntArray("list").Length);
			Assert.True(role.Command(1482, new DData("id", 3303, "round", 1)).QueryInt("seed") > 0);
			Assert.Equal("Rally_Rush_Timeout", role.Refused(1481, new DData("id", 3303, "round", 31, "no", 1)));
			Assert.Equal(5, role.Command(1481, new DData("id", 3303, "round", 30, "no", 1)).QueryData("_update").QueryData("theme").QueryData("3303").QueryInt("p2"));
			Assert.Equal(6, role.Command(1481, new DData("id", 3303, "round", 30, "no", 1)).QueryData("_update").QueryData("theme").QueryData("3303").QueryInt("p2"));
			role.Gm("shift_time", new DData("value", 75000 - 10 * 3600));
			// the rush's timer reaches round 30 at its next tick
			System.Threading.Thread.Sleep(2000);
			Assert.Equal("", role.Refused(1481, new DData("id", 3303, "round", 30, "no", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void TheCarnivalDungeonsFirstLevelIsFoughtAndTheDisplaysChapterPaidOnce()
		{
			using TestClient role = this.server.Login();
			role.Command(1471, new DData("id", 3304, "no", 1));
			DData won = role.Command(1472, new DData("id", 3304, "no", 1, "isWin", true));
			Assert.Equal(50, won.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(2, won.QueryData("_update").QueryData("theme").QueryData("3304").QueryInt("pv2"));
			Assert.Equal("", role.Refused(1471, new DData("id", 3304, "no", 2)));

			using TestClient other = this.server.Login();
			other.Gm("role_oper", new DData("type", "unlock_system", "id", 2));
			long seed = other.Command(1471, new DData("id", 3304, "no", 1)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", other.Refused(1492, new DData("id", 3304, "no", 1, "seed", seed + 1)));
			Assert.True(other.Command(1492, new DData("id", 3304, "no", 1, "seed", seed)).QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin"));
			Assert.Equal(50, other.Command(1472, new DData("id", 3304, "no", 1, "isWin", true, "isJump", true)).QueryData("_update").QueryData("profile").QueryInt("gold"));

			Assert.Equal("Data_Error", role.Refused(1475, new DData("id", 3305, "no", 1)));
			role.Command(1476, new DData("id", 3305, "cond", 1));
			Assert.Equal("Battle_NotMatch", role.Refused(1477, new DData("cond", 2)));
			role.Command(1477, new DData("cond", 1));
			Assert.Equal(150, role.Command(1475, new DData("id", 3305, "no", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Data_Error", role.Refused(1475, new DData("id", 3305, "no", 1)));
			Assert.Equal("Activity_NoRepeatChapter", role.Refused(1476, new DData("id", 3305, "cond", 1)));
			role.AssertNoError();
			other.AssertNoError();
		}

		[Fact]
		public void TheBossRelaysTeamsFightTheStageBossAndTheRushDrawsGoldForItsTokens()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotEnough_Diamond", role.Refused(1937, new DData("id", 3351, "num", 1)));
			long seed = role.Command(1938, new DData("id", 3351)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(1939, new DData("theme", 3351, "seed", seed + 1)));
			DData fought = role.Command(1939, new DData("theme", 3351, "seed", seed)).QueryData("resultDb");
			Assert.Equal(21001, fought.QueryInt("boss"));
			Assert.Equal(2, fought.QueryData("damageCount").QueryLongArray("roundUnitDamage").Length);
			long damage = fought.QueryData("damageCount").QueryLong("sumUnitDamage");
			DData relay = role.Command(1940, new DData("theme", 3351, "isJump", true, "isWin", true)).QueryData("_update").QueryData("theme").QueryData("3351");
			Assert.Equal(1, relay.QueryInt("p1"));
			Assert.Equal(damage, relay.QueryLong("pv2"));

			Assert.Equal("NotEnough_Item", role.Refused(1456, new DData("id", 3352, "num", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3352, "count", 10) }));
			Assert.Equal("", role.Refused(1456, new DData("id", 3352, "num", 2)));
			DData rushed = role.Command(1456, new DData("id", 3352, "num", 10)).QueryData("_update");
			Assert.Equal(100, rushed.QueryData("profile").QueryInt("gold"));
			Assert.Equal(10, rushed.QueryData("theme").QueryData("3352").QueryInt("pv"));
			// The shared progress (ten a token) reaches the role with the theme component's next scan.
			DData shared = role.Push(6, push => push.QueryData("_update").QueryData("theme")?.QueryData("3352")?.ContainsKey("sv") == true);
			Assert.True(shared.QueryData("_update").QueryData("theme").QueryData("3352").QueryInt("sv") >= 100);
			role.AssertNoError();
		}

		[Fact]
		public void TheRushsSharedProgressOutlivesARestart()
		{
			// On a server of its own, restarted on its database: the scan that sends the shared
			// progress saves it, and the restarted server reads it back.
			using (TestServer own = new TestServer(2, 11))
			{
				using TestClient role = own.Login();
				role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3352, "count", 10) }));
				role.Command(1456, new DData("id", 3352, "num", 10));
				role.Push(6, push => push.QueryData("_update").QueryData("theme")?.QueryData("3352")?.ContainsKey("sv") == true);
			}
			using TestServer again = new TestServer(2, 11, true);
			using TestClient other = again.Login();
			other.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3352, "count", 1) }));
			other.Command(1456, new DData("id", 3352, "num", 1));
			DData shared = other.Push(6, push => push.QueryData("_update").QueryData("theme")?.QueryData("3352")?.ContainsKey("sv") == true);
			Assert.Equal(110, shared.QueryData("_update").QueryData("theme").QueryData("3352").QueryInt("sv"));
			other.AssertNoError();
		}

		[Fact]
		public void ThePuzzlePiecesTheHolderWeakeningTheQuickHeroFightTheClaimAllAndTheOneClickBetPay()
		{
			using TestClient role = this.server.Login();
			// Pieces are sold only in a puzzle theme's last three days: 3131 runs in three-day rounds.
			Assert.Equal("Data_Error", role.Refused(1483, new DData("id", 3104, "num", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 10), new DData("id", 1430, "count", 1) }));
			Assert.Equal(9, role.Command(1483, new DData("id", 3131, "num", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			DData weak = new DData("id", 3361, "num", 1, "rank", 1, "round", 1);
			role.Command(1486, weak);
			Assert.Equal("NotEnough_Item", role.Refused(1486, weak));

			role.Command(1458, new DData("id", 3122, "no", 1));
			Assert.Equal(10, role.Command(1459, new DData("id", 3122, "no", 1, "isWin", true)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(30, role.Command(1460, new DData("id", 3122, "no", 1, "num", 2)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("", role.Refused(1460, new DData("id", 3122, "no", 2, "num", 1)));
			// Without a number the bonus claim pays every finished sign day from day 1.
			Assert.Equal(330, role.Command(1452, new DData("id", 3101)).QueryData("_update").QueryData("profile").QueryInt("gold"));

			// The one-click bet takes round 1 first, whose bets close at the day's 900th second.
			DData easy = new DData("id", 3303, "list", new List<int> { 1, 2, 3, 4, 5, 6 });
			if (DateMgr.Game.Now - DateMgr.Game.GetDayStartTime() >= 900 - 10)
			{
				Assert.Equal("", role.Refused(1484, easy));
			}
			else
			{
				Assert.Equal(6, role.Command(1484, easy).QueryData("_update").QueryData("theme").QueryData("3303").QueryInt("p1"));
			}
			role.AssertNoError();
		}

		[Fact]
		public void TheRallyMatchLaddersThePowerBoardsTopSevenAndAWinOverTheFirstTakesItsPlace()
		{
			var ranked = new List<TestClient>();
			try
			{
				for (int i = 1; i <= 7; i++)
				{
					TestClient top = this.server.Login();
					ranked.Add(top);
					top.Gm("role_oper", new DData("type", "unlock_system", "id", 11));
					top.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 1000000000L + i)));
					top.Command(3004, new DData("teamType", 112));
				}
				System.Threading.Thread.Sleep(500);
				using TestClient role = this.server.Login();
				Assert.Equal("Activity_Over", role.Refused(1485, new DData("id", 9999)));
				Assert.Equal(7, role.Command(1485, new DData("id", 3361)).QueryList("list").Count);
				// The cross-server kind 3362 ladders them on the zone.
				Assert.Equal(7, role.Command(1485, new DData("id", 3362)).QueryList("list").Count);
				Assert.Equal(0, role.Command(1490, new DData("id", 3361)).QueryInt("rank"));
				role.Gm("unit_oper", new DData("type", "castle_lv", "lv", 60));
				role.Gm("unit_oper", new DData("type", "unit_lv", "lv", 60));
				DData match = new DData("id", 3361, "round", 1, "no", 1, "rank", 1);
				Assert.Equal(ranked[6].ActorId, role.Command(1487, match).QueryData("opponent").QueryLong("ActorId"));
				// The battle server's fight is mostly but not always won by the stronger team.
				bool won = role.Command(1488, match).QueryBoolean("isWin");
				Assert.Equal(won ? 1 : 0, role.Command(1490, new DData("id", 3361)).QueryInt("rank"));
				Assert.Equal(won ? 100 : 0, role.Command(1489, new DData("id", 3361, "round", 1)).QueryData("_update").QueryData("profile")?.QueryLong("gold") ?? 0);
				role.AssertNoError();
			}
			finally
			{
				ranked.ForEach(r => r.Dispose());
			}
		}
	}
}
