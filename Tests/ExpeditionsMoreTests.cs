using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Expeditions, the rest: the holy vault (star rewards, a level passed at nine stars, draws,
	/// draw level, achievements), the job trial (today's job's levels, the box every five levels),
	/// home guard (a hero put up, a fight with its assists, the chapter's progress rewards) and the
	/// glory journey's task, bought challenge times and its climb to the top tier.
	/// </summary>
	[Collection("Server")]
	public class ExpeditionsMoreTests
	{
		private readonly ServerFixture server;

		public ExpeditionsMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		private static DData HolyVaultWin(TestClient role, int level, int stars)
		{
			DData args = new DData("p1", stars, "p2", stars, "p3", stars);
			role.Command(9300, new DData("diff", 1, "lv", level, "p1", stars, "p2", stars, "p3", stars));
			args.Set("gm", true);
			args.Set("isWin", true);
			return role.Command(9301, args).QueryData("_update");
		}

		/// <summary>
		/// Each star tier (3, 6, 9) pays once: three stars pay 100 gold, nine more pay 200 and 300 and
		/// pass the level; the passed level is refused; the draw level then rises once; two free draws
		/// a day, a third refused; an achievement is bought once with diamonds.
		/// </summary>
		[Fact]
		public void AHolyVaultLevelIsWonByStarsAndItsDrawsAndAchievementPay()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 150));
			Assert.Equal(100, HolyVaultWin(role, 1, 1).QueryData("profile").QueryInt("gold"));
			DData passed = HolyVaultWin(role, 1, 3);
			Assert.Equal(600, passed.QueryData("profile").QueryInt("gold"));
			Assert.Equal(2, passed.QueryData("holyvault").QueryInt("p2"));
			Assert.Equal("Data_Error", role.Refused(9300, new DData("diff", 1, "lv", 1, "p1", 1, "p2", 1, "p3", 1)));

			Assert.Equal(2, role.Command(9304).QueryData("_update").QueryData("holyvault").QueryInt("p10"));
			Assert.Equal("Data_Error", role.Refused(9304));
			Assert.True(role.Command(9302).QueryData("bonus").Count > 0);
			role.Command(9302);
			Assert.Equal("Data_Error", role.Refused(9302));

			Assert.Equal("NotEnough_Item2", role.Refused(9305, new DData("p1", 1, "p2", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 100) }));
			Assert.Equal(0, role.Command(9305, new DData("p1", 1, "p2", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Data_Error", role.Refused(9305, new DData("p1", 1, "p2", 1)));
			role.AssertNoError();
		}

		/// <summary>
		/// A jumped holy vault level is fought on the server against the level's robot team, and its
		/// balance takes the server's result.
		/// </summary>
		[Fact]
		public void AJumpedHolyVaultLevelIsFoughtOnTheServer()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 150));
			DData stars = new DData("p1", 1, "p2", 1, "p3", 1);
			long seed = role.Command(9300, new DData("diff", 1, "lv", 1, "p1", 1, "p2", 1, "p3", 1)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(9306, new DData("p1", 1, "p2", 1, "p3", 1, "seed", seed + 1)));
			DData result = role.Command(9306, new DData("p1", 1, "p2", 1, "p3", 1, "seed", seed)).QueryData("resultDb");
			Assert.NotNull(result.QueryData("damageCount"));
			stars.Set("isJump", true);
			Assert.True(role.Command(9301, stars).QueryBoolean("isJump"));
			role.AssertNoError();
		}

		/// <summary>
		/// A win whose third star was not earned (p3 0) settles with the stars it has: 2 + 1 stars
		/// pay the three-star tier's 100 gold.
		/// </summary>
		[Fact]
		public void AHolyVaultWinWithoutItsThirdStarIsSettled()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 150));
			role.Command(9300, new DData("diff", 1, "lv", 1, "p1", 2, "p2", 1, "p3", 0));
			DData args = new DData("p1", 2, "p2", 1, "p3", 0, "gm", true, "isWin", true);
			Assert.Equal(100, role.Command(9301, args).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		/// <summary>
		/// Only today's job (of four, by the server's day) fights, its next level only; five won
		/// levels pay 10 to 50 gold and open the first box (100 gold), once; the second box waits
		/// for ten.
		/// </summary>
		[Fact]
		public void AJobTrialIsFoughtLevelByLevelAndItsBoxOpensAtFive()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 160));
			int jt = Enumerable.Range(1, 4).First(t => role.Refused(9650, new DData("jt", t, "lv", 2)) == "Data_Error");
			Assert.Equal("JobTrial_BattleChange", role.Refused(9650, new DData("jt", jt % 4 + 1, "lv", 1)));
			int gold = 0;
			for (int lv = 1; lv <= 5; lv++)
			{
				role.Command(9650, new DData("jt", jt, "lv", lv));
				gold = role.Command(9652, new DData("jt", jt, "lv", lv, "isWin", true, "gm", true)).QueryData("_update").QueryData("profile").QueryInt("gold");
			}
			Assert.Equal(150, gold);
			Assert.Equal(250, role.Command(9653, new DData("jt", jt)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Activity_NotFinish", role.Refused(9653, new DData("jt", jt)));
			role.AssertNoError();
		}

		/// <summary>
		/// Home guard's unlock gives its star hero; a fight needs it put up, and no end is taken before
		/// one starts; an assist raises it; a won level pays 100 gold and the chapter's three progress
		/// rewards (60 diamonds), once; a lost fight spends one of the day's five.
		/// </summary>
		[Fact]
		public void AHomeGuardLevelIsFoughtWithAssistsAndRewarded()
		{
			using TestClient role = this.server.Login();
			DData bonus = role.Gm("role_oper", new DData("type", "unlock_system", "id", 117)).QueryData("_bonus");
			long iid = bonus.Values.Cast<DData>().Single(b => b.QueryInt("ID") == 12301).QueryLong("IID");
			Assert.Equal("Team_Cant_Empty", role.Refused(8301));
			Assert.Equal("Battle_NotMatch", role.Refused(8303, new DData("isWin", true)));
			Assert.Equal(101, role.Command(8300, new DData("iid", iid)).QueryInt("s"));

			role.Command(8301);
			role.Command(8302, new DData("i", 0));
			Assert.Equal("Data_Error", role.Refused(8302, new DData("i", 3)));
			DData won = role.Command(8303, new DData("isWin", true)).QueryData("_update");
			Assert.Equal(1, won.QueryData("homeguard").QueryInt("p1"));
			Assert.Equal(100, won.QueryData("profile").QueryInt("gold"));
			Assert.Equal(60, role.Command(8305, new DData("c", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Null(role.Command(8305, new DData("c", 1)).QueryData("_update").QueryData("profile"));

			role.Command(8301);
			Assert.Equal(4, role.Command(8303, new DData("isWin", false)).QueryData("_update").QueryData("homeguard").QueryInt("p3"));
			role.AssertNoError();
		}

		/// <summary>
		/// A glory journey's paid reset counts toward its reset task (50 gold, once); challenge times
		/// are bought with tickets (item 1273), refused without.
		/// </summary>
		[Fact]
		public void AGloryJourneyResetPaysItsTaskAndTicketsBuyChallenges()
		{
			using TestClient role = this.server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 132));
			role.Command(8858);
			DData task = new DData("taskId", 20005, "level", 1);
			Assert.Equal("Data_Error", role.Refused(8857, task));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 500), new DData("id", 1273, "count", 1) }));
			role.Command(8853);
			Assert.Equal(50, role.Command(8857, task).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Data_Error", role.Refused(8857, task));

			Assert.Equal(1, role.Command(8856, new DData("num", 1)).QueryData("_update").QueryData("gloryjourney").QueryInt("p2"));
			Assert.Equal("NotEnough_Item", role.Refused(8856, new DData("num", 1)));
			role.AssertNoError();
		}

		/// <summary>
		/// Each tier's columns are swept (column 4 pays 40 gold a tier) and its end node taken
		/// (8850 with transmit) up to the top tier, where a first raid is free and a second refused;
		/// the crush waits for a top-tier win at 23,000,000 power even at level 125 (GM castle_lv).
		/// </summary>
		[Fact]
		public void AGloryJourneyIsClimbedToItsTopTier()
		{
			using TestClient role = this.server.Login();
			role.Gm("unit_oper", new DData("type", "castle_lv", "lv", 125));
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 132));
			role.Command(8858);
			Assert.Equal("Data_Error", role.Refused(8850, new DData("no", 13)));
			for (int tier = 1; tier <= 3; tier++)
			{
				DData last = null;
				foreach (int no in new[] { 1, 4, 7, 10 })
				{
					last = role.Command(8851, new DData("no", no, "isSweep", true));
				}
				Assert.Equal(40 * tier, last.QueryData("bonus").QueryData("g9").QueryInt("Num"));
				Assert.Equal(tier + 1, role.Command(8850, new DData("no", 13, "transmit", true)).QueryData("_update").QueryData("gloryjourney").QueryInt("p3"));
			}
			Assert.True(role.Command(8855, new DData("no", 2)).QueryData("_update").QueryData("gjnode").QueryData("2").QueryBoolean("p4"));
			Assert.Equal("GloryJourney_Sneak_Done", role.Refused(8855, new DData("no", 2)));
			Assert.Equal("GloryJourney_Crush_Cond", role.Refused(8852));
			role.AssertNoError();
		}

		/// <summary>
		/// A glory journey's reset keeps the day's raid count: the first raid is free, and after a
		/// reset (500 diamonds) the next raid costs 100.
		/// </summary>
		[Fact]
		public void AGloryJourneyResetKeepsTheDaysRaidCount()
		{
			using TestClient role = this.server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 132));
			role.Command(8858);
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 1000) }));
			role.Command(8855, new DData("no", 2));
			Assert.Equal(500, role.Command(8853).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal(400, role.Command(8855, new DData("no", 2)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			role.AssertNoError();
		}
	}
}
