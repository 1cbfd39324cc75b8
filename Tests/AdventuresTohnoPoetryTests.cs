using System.Collections.Generic;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The side modes a role plays alone, through the client on the shared test server, with the
	/// shipped rows: tohno's chapter 1 of twelve levels (each star pays 10 gold, 3 stars of the
	/// chapter pay 10 diamonds, a sweep of a full chapter pays 100 gold), the hero poetry's first
	/// poem (hero 14005, one level against a castle and its archer, won for 50 gold, its chapter
	/// reward 100 gold, the hero then bought for 100 diamonds), the diamond
	/// adventure's first level (a walk, a wheel, a box and a fight paying 10 diamonds), open on
	/// Tuesdays, Thursdays and Saturdays from noon only (the clock is moved to a Tuesday; on the
	/// Thursday a role of level 100 plays level 2 through by 7507), and the origin altar's map 1
	/// (its begin node and one node after it for 10 picture score 1026), and the kuroshio theme
	/// 2533 (its boss the goblin 21001, open from the server's start, a day's damage paying 100
	/// gold) and the boss rise theme 2550 (the goblin in every stage, one burden).
	/// </summary>
	[Collection("Server")]
	public class AdventuresTohnoPoetryTests
	{
		private readonly ServerFixture server;

		public AdventuresTohnoPoetryTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TohnoLevelsAreWonForStarsAndTheStarRewardIsTakenOnce()
		{
			using TestClient role = this.server.Login();
			// A level opens once the one before it has a star.
			Assert.Equal("Battle_NotMatch", role.Refused(6950, new DData("id", 2)));
			role.Command(6950, new DData("id", 1));
			DData won = role.Command(6951, new DData("id", 1, "isWin", true, "B", 7, "gm", true));
			Assert.Equal(30, won.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(10, role.Command(6952, new DData("chapter", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.False(role.Command(6952, new DData("chapter", 1)).QueryData("_update").ContainsKey("profile"));

			// Level 2 is fought through its jump (unlock 111), the fight run on the server.
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 111));
			long seed = role.Command(6950, new DData("id", 2)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(6954, new DData("id", 2, "seed", seed + 1)));
			Assert.Equal(4, role.Command(6954, new DData("id", 2, "seed", seed)).QueryData("resultDb").QueryInt("state"));
			DData jumped = role.Command(6951, new DData("id", 2, "isWin", true, "B", 7, "isJump", true));
			Assert.Equal(60, jumped.QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		[Fact]
		public void AFullTohnoChapterIsSweptForDiamondsAfterTheFreeSweep()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(6953, new DData("id", 1)));
			role.Gm("role_oper", new DData("type", "tohnowin"));
			Assert.Equal(100, role.Command(6953, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			// The second sweep of the day costs 10 diamonds.
			Assert.Equal("NotEnough_Diamond", role.Refused(6953, new DData("id", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 10) }));
			DData swept = role.Command(6953, new DData("id", 1)).QueryData("_update");
			Assert.Equal(0, swept.QueryData("profile").QueryInt("diamond"));
			Assert.Equal(2, swept.QueryData("tohno").QueryInt("p1"));
		}

		[Fact]
		public void SweepingAllAfterTheFreeSweepGrantsAndPricesEveryAskedSweep()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "tohnowin"));
			role.Command(6953, new DData("id", 1));
			// The second and third sweeps of the day cost 10 and 20 diamonds.
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 30) }));
			DData swept = role.Command(6955, new DData("n", 2)).QueryData("_update");
			Assert.Equal(0, swept.QueryData("profile").QueryInt("diamond"));
			Assert.Equal(300, swept.QueryData("profile").QueryInt("gold"));
			Assert.Equal(3, swept.QueryData("tohno").QueryInt("p1"));
		}

		[Fact]
		public void TheHeroPoetryLevelIsWonThroughTheJumpForItsChapterRewardAndTheHerosPurchase()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(9000, new DData("id", 9)));
			DData given = role.Command(9000, new DData("id", 1)).QueryData("_update").QueryData("sunits");
			Assert.Equal(14005, ((DData)Assert.Single(given.Values)).QueryInt("UnitId"));
			role.Command(9005, new DData("id", 1));
			// The hero is bought and the chapter reward taken only once the poem is won.
			Assert.Equal("Data_Error", role.Refused(9003, new DData("id", 1)));
			Assert.Equal("Data_Error", role.Refused(9004, new DData("id", 1, "chapter", 1)));
			// The poem's castle falls with the archer guarding it, in the fight run on the server.
			Assert.Equal(4, role.Command(9001, new DData("id", 1, "isJump", true)).QueryData("resultDb").QueryInt("state"));
			DData won = role.Command(9002, new DData("id", 1, "isJump", true, "isWin", true));
			Assert.True(won.QueryBoolean("isWin"));
			Assert.Equal(50, won.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Data_Error", role.Refused(9001, new DData("id", 1)));
			Assert.Equal(150, role.Command(9004, new DData("id", 1, "chapter", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Data_Error", role.Refused(9004, new DData("id", 1, "chapter", 1)));
			Assert.Equal("NotEnough_Diamond", role.Refused(9003, new DData("id", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 100) }));
			DData bought = role.Command(9003, new DData("id", 1)).QueryData("_update");
			Assert.Equal(14005, ((DData)Assert.Single(bought.QueryData("units").Values)).QueryInt("UnitId"));
			Assert.Equal("Activity_Purchased", role.Refused(9003, new DData("id", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void TheDiamondAdventuresFirstLevelIsWalkedAndWonOnItsDaysAfternoons()
		{
			// On a server of its own: the shift runs every timed job of the server.
			using TestServer own = new TestServer(2, 11);
			string account;
			using (TestClient first = own.Login())
			{
				account = first.Account;
				first.Gm("role_oper", new DData("type", "unlock_system", "id", 97));
				if (DateMgr.Game.GetDayOfWeek() % 2 == 1 || DateMgr.Game.GetHourOfDay() < 12)
				{
					Assert.Equal("", first.Refused(7500));
					Assert.Equal("Activity_NoOpen", first.Refused(7503));
				}
				// The clock is moved to the next Tuesday 13:00, and to the Thursday for the auto play (7507).
				long shift = DateMgr.Game.GetDayStartTime() + (9 - DateMgr.Game.GetDayOfWeek()) % 7 * 86400 + 13 * 3600 - DateMgr.Game.Now;
				first.Gm("shift_time", new DData("value", (int)(shift < 0 ? shift + 7 * 86400 : shift)));
			}
			try
			{
				PlayTheDiamondAdventure(own, account);
			}
			finally
			{
				using TestClient other = own.Login();
				other.Gm("shift_time", new DData("value", 0));
			}
		}

		private static void PlayTheDiamondAdventure(TestServer own, string account)
		{
			TestClient role = own.Login(account);
			Assert.Equal("", role.Refused(7507));
			Assert.Equal(1, role.Command(7500).QueryData("_update").QueryData("diamonad").QueryInt("node"));
			Assert.Equal("Unknow_Error", role.Refused(7504));
			Assert.Equal(1, role.Command(7503).QueryData("_update").QueryData("diamonad").QueryInt("state"));
			role.Command(7500);
			role.Command(7504);
			role.Command(7500);
			role.Command(7501);
			Assert.Equal("Battle_NotMatch", role.Refused(7502, new DData("dLv", 1, "dNode", 9, "isWin", true)));
			DData won = role.Command(7502, new DData("dLv", 1, "dNode", 3, "isWin", true)).QueryData("_update");
			Assert.Equal(10, won.QueryData("profile").QueryInt("diamond"));
			Assert.True(won.QueryData("diamonad").QueryBoolean("iso"));
			Assert.Equal(100, role.Command(7505, new DData("id", new List<int> { 1 })).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("", role.Refused(7500));
			role.Gm("unit_oper", new DData("type", "castle_lv", "lv", 100));
			role.Gm("shift_time", new DData("value", 2 * 86400));
			role.AssertNoError();
			role.Dispose();
			using TestClient thursday = own.Login(account);
			// Level 1 passed, on the Thursday 7507 plays level 2 through for its 20 diamonds.
			Assert.Equal(30, thursday.Command(7507).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("", thursday.Refused(7507));
			thursday.AssertNoError();
		}

		[Fact]
		public void OriginAltarNodesAreActivatedFromTheBeginNodeAndResetForTheirScore()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("OriginAltar_FrontLock", role.Refused(6158, new DData("id", 10002)));
			role.Command(6158, new DData("id", 10001));
			Assert.Equal("NotEnough_Item", role.Refused(6158, new DData("id", 10002)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1026, "count", 10) }));
			role.Command(6158, new DData("id", 10002));
			Assert.Equal("OriginAltar_NodeActived", role.Refused(6158, new DData("id", 10002)));
			DData reset = role.Command(6159, new DData("id", 1)).QueryData("_update");
			Assert.Equal(10, ((DData)Assert.Single(reset.QueryData("items").Values)).QueryInt("num"));
			Assert.Equal("OriginAltar_ResetCool", role.Refused(6159, new DData("id", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void TheKuroshioBossIsFoughtThroughItsJumpAndItsDamageKeptAndPaidOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Activity_Over", role.Refused(7001, new DData("Theme", 9)));
			Assert.False(role.Command(7002, new DData("Theme", 2533)).QueryBoolean("settlement"));
			DData start = role.Command(7000, new DData("id", 2533, "isJump", true));
			Assert.Equal(21001, start.QueryInt("BossId"));
			long damage = start.QueryData("resultDb").QueryData("damageCount").QueryLong("sumUnitDamage");
			Assert.True(damage > 0);
			DData kept = role.Command(7001, new DData("Theme", 2533, "BossId", 21001, "isJump", true)).QueryData("_update");
			Assert.Equal(damage, kept.QueryData("theme").QueryData("2533").QueryLong("pl2"));
			Assert.Equal("Battle_NotMatch", role.Refused(7001, new DData("Theme", 2533, "BossId", 21001, "isJump", true)));
			// A new role's day is paid from 21:00 to midnight only.
			DData paid = role.Command(7003, new DData("Theme", 2533, "type", 33)).QueryData("_update");
			Assert.Equal(DateMgr.Game.GetHourOfDay() >= 21 ? 100 : 0, paid.QueryData("profile")?.QueryInt("gold") ?? 0);
			Assert.False(role.Command(7003, new DData("Theme", 2533, "type", 33)).QueryData("_update").ContainsKey("profile"));
			role.AssertNoError();
		}

		[Fact]
		public void TheBossRiseStageBossIsFoughtThroughItsJumpAndBalanced()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(8950, new DData("id", 9)));
			Assert.Equal("Battle_Error", role.Refused(8951, new DData("id", 2550, "isJump", true)));
			DData start = role.Command(8950, new DData("id", 2550, "burdensBit", 2));
			Assert.Equal(21001, start.QueryData("resultDb").QueryInt("boss"));
			Assert.Equal(2, start.QueryData("_update").QueryData("theme").QueryData("2550").QueryInt("pv3"));
			long damage = start.QueryData("resultDb").QueryData("damageCount").QueryLong("sumUnitDamage");
			// A point of score takes 200000 damage (times the burdens' bonus).
			DData balanced = role.Command(8951, new DData("id", 2550, "isJump", true));
			Assert.Equal(damage, balanced.QueryLong("p2"));
			Assert.Equal((int)(damage * 1.1f / 200000f), balanced.QueryInt("p1"));
			role.AssertNoError();
		}
	}
}
