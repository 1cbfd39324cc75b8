using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The ruins, score and crystal draws and the trial tower's rewards of a role, through the
	/// client on the shared test server, with the shipped rows: the ruins pool (box 6750) gives
	/// collection 20221 (a piece once held), its tenth draw box 6760 (100 gold), key 1015 costs
	/// 220 diamonds and ten draws make the score box (10, 100 gold); the score draw needs VIP 3
	/// and 1000 points, the crystal draw unlock 99 and 2000 crystals 1070 for a dimming race
	/// (the orange 12005 first); the trial tower's storeys pay 100 gold at waves 4, 8 and 12,
	/// storey 5's top ten 100 gold a role once ten roles have cleared it, and storey 3 is won by
	/// the server's own fight.
	/// </summary>
	[Collection("Server")]
	public class ChaptersDrawTests
	{
		private readonly ServerFixture server;

		public ChaptersDrawTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// The day's first ruins draw is free, a bought key pays the next, and the tenth draw opens
		/// box 6760; the score of ten draws pays its box once and starts again.
		/// </summary>
		[Fact]
		public void ARuinsDrawTakesAKeyAndItsScorePaysOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(6180, new DData("count", 0)));
			DData first = (DData)role.Command(6180, new DData("count", 1)).QueryList("bonus")[0];
			Assert.Equal(20221, first.QueryInt("Id"));
			Assert.True(first.QueryBoolean("IsNew"));
			Assert.Equal("NotEnough_Diamond", role.Refused(6180, new DData("count", 1)));
			Assert.Equal("NotEnough_Diamond", role.Refused(6181, new DData("count", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 220) }));
			Assert.Equal(0L, role.Command(6181, new DData("count", 1)).QueryData("_update").QueryData("profile").QueryLong("diamond"));
			Assert.Equal(20221, ((DData)role.Command(6180, new DData("count", 1)).QueryList("bonus")[0]).QueryInt("BId"));
			Assert.Equal("NotEnough_Diamond", role.Refused(6180, new DData("count", 1)));

			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1015, "count", 10) }));
			DData ten = role.Command(6180, new DData("count", 10));
			Assert.Equal(100, ((DData)ten.QueryList("bonus")[7]).QueryInt("Num"));
			Assert.Equal(200L, role.Command(6182).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.False(role.Command(6182).QueryData("_update").ContainsKey("profile"));
			role.AssertNoError();
		}

		/// <summary>
		/// The score draw opens at VIP 3 and takes 1000 points a card; the crystal draw opens with
		/// unlock 99 and takes 2000 crystals for a dimming race's orange hero.
		/// </summary>
		[Fact]
		public void TheScoreAndCrystalDrawsTakeTheirPoints()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Unlock_Function", role.Refused(6056));
			role.Gm("role_oper", new DData("type", "vip_level", "level", 3));
			Assert.Equal("Draw_DrawAccu_Cost", role.Refused(6056));
			role.Gm("role_oper", new DData("type", "setscoredraw", "accu", 1000));
			Assert.Single(role.Command(6056).QueryIntList("cards"));
			Assert.Equal("Draw_DrawAccu_Cost", role.Refused(6056));

			Assert.Equal("Unlock_Function", role.Refused(6057, new DData("race", 1)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 99));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1070, "count", 3000) }));
			Assert.Equal("Draw_RaceNoSelect", role.Refused(6057, new DData("race", 0)));
			DData drawn = role.Command(6057, new DData("race", 1));
			Assert.Equal(12005, ((DData)drawn.QueryData("bonus").Values.Single()).QueryInt("ID"));
			Assert.Equal("Draw_RaceDrawAccu_Cost", role.Refused(6057, new DData("race", 1)));
			role.AssertNoError();
		}

		/// <summary>
		/// A storey won on the day's tower (single or all, the same team) pays its three progress
		/// rewards in one go (8504) once; storey 5's top-ten reward pays once ten roles have
		/// cleared it, and once.
		/// </summary>
		[Fact]
		public void TheTrialTowersRewardsPayOnce()
		{
			bool single = System.Array.IndexOf(new[] { 1, 3, 5, 7 }, DateMgr.Game.GetDayOfWeek()) >= 0;
			using (TestClient role = this.server.Login())
			{
				Clear(role, 1, single);
				Assert.Equal(300L, role.Command(8504, new DData("id", single ? 2401 : 2402)).QueryData("_update").QueryData("profile").QueryLong("gold"));
				Assert.False(role.Command(8504, new DData("id", single ? 2401 : 2402)).QueryData("_update").ContainsKey("profile"));
				role.AssertNoError();
			}
			for (int i = 1; ; i++)
			{
				using TestClient role = this.server.Login();
				Clear(role, 5, single);
				DData paid = role.Command(8505, new DData("storey", 5, "s", single)).QueryData("_update");
				if (i < 10)
				{
					Assert.False(paid.ContainsKey("profile"));
					continue;
				}
				Assert.Equal(100L, paid.QueryData("profile").QueryLong("gold"));
				Assert.False(role.Command(8505, new DData("storey", 5, "s", single)).QueryData("_update").ContainsKey("profile"));
				role.AssertNoError();
				break;
			}
		}

		/// <summary>
		/// Every third storey's win is checked by a fight the server runs: storey 3 of the day's
		/// tower (a castle guarded by an archer) is won with no test-mode result, and paid.
		/// </summary>
		[Fact]
		public void ATrialTowersThirdStoreyIsWonByTheServersFight()
		{
			bool single = System.Array.IndexOf(new[] { 1, 3, 5, 7 }, DateMgr.Game.GetDayOfWeek()) >= 0;
			using TestClient role = this.server.Login();
			DData won = Clear(role, 3, single, false);
			Assert.Equal(312, won.QueryData("_update").QueryData("trialtower").QueryInt(single ? "p1" : "p2"));
			Assert.Equal(10L, won.QueryData("bonus").QueryData(RadixHelper.UID(1256)).QueryLong("Num"));
			role.AssertNoError();
		}

		/// <summary>
		/// Unlocks the trial tower and wins a storey of the day's tower, in test mode unless told
		/// to leave the fight to the server.
		/// </summary>
		private static DData Clear(TestClient role, int storey, bool single, bool gm = true)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 120));
			if (storey > 1)
			{
				role.Gm("role_oper", new DData("type", "jump_trialTower", "isSingle", single, "level", storey));
			}
			role.Command(8500, new DData("level", storey, "s", single));
			role.Command(5011, new DData("battleType", single ? 33 : 34, "TrialTowerCheckData", new DData("PvpEnmeyWave", 0, "PvpMyMaxWave", single ? 1 : 0, "PvpMyWave", 0, "Shape", 100)));
			return role.Command(8501, new DData("level", storey, "s", single, "isWin", true, "wave", 0, "gm", gm));
		}
	}
}
