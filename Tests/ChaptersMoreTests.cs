using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The race tower and the tower's daily reward of a role, through the client on the shared
	/// test server, with the shipped rows: the race tower opens with unlock 51 (ten times a day a
	/// race), race 1's floors 1-3 are an enemy castle each, guarded by an archer, and pay 100
	/// gold, the tower's daily reward pays 100 gold a day once a floor is won, and book 1's task
	/// (log in once), book 1 and play book 24 pay 100 gold each; a reward board task pays 100
	/// gold, and a race draw (token 1203) draws a purple guard of its race.
	/// </summary>
	[Collection("Server")]
	public class ChaptersMoreTests
	{
		private readonly ServerFixture server;

		public ChaptersMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// A race tower floor won in test mode pays its gold, takes one of the day's times and
		/// moves the race on; only the next floor starts. The next floor is fought on the server
		/// (a jump) with the race tower team: our guard brings down the floor's guard, and so its
		/// castle, and the floor is balanced as won.
		/// </summary>
		[Fact]
		public void ARaceTowerFloorIsWonAndTheNextFought()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Unlock_Function", role.Refused(1731, new DData("race", 1, "level", 1)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 51));
			role.Command(3004, new DData("teamType", 107));
			Assert.Equal("Battle_NotMatch", role.Refused(1731, new DData("race", 1, "level", 2)));

			role.Command(1731, new DData("race", 1, "level", 1));
			DData won = role.Command(1732, new DData("race", 1, "level", 1, "isWin", true, "gm", true));
			Assert.Equal(100L, won.QueryData("bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
			Assert.Equal(9, won.QueryData("_update").QueryData("recordp").QueryInt("p6_1"));
			Assert.Equal("Battle_NotMatch", role.Refused(1731, new DData("race", 1, "level", 1)));

			DData fought = role.Command(1731, new DData("race", 1, "level", 2, "isJump", true)).QueryData("resultDb");
			Assert.Equal(4, fought.QueryInt("state"));
			Assert.Equal(1, fought.QueryInt("enemyDieNum"));
			Assert.True(role.Command(1732, new DData("race", 1, "level", 2, "isWin", true, "isJump", true)).ContainsKey("bonus"));
			role.AssertNoError();
		}

		/// <summary>
		/// The trial tower opens with unlock 120 at storey 1 and fights the single tower with team
		/// 39 on its days (the all tower, the whole team at once, on the others). A storey
		/// won in test mode is saved (5011), balanced (its 12 waves, then no storey 2: 10 trial
		/// tower coins) and its progress rewards (waves 4, 8 and 12, 100 gold each) paid once.
		/// </summary>
		[Fact]
		public void ATrialTowerStoreyIsWonAndItsRewardPaidOnce()
		{
			// On a server of its own, its clock moved to the next Wednesday at 10:00, a single
			// tower's day (CommonConfig.TrialTowerOpenTimeSingle).
			using TestServer own = new TestServer(2, 11);
			own.ShiftTo(1577836800L + ((DateMgr.Game.Now - 1577836800L) / (7 * 86400) + 1) * 7 * 86400 + 10 * 3600);
			using TestClient role = own.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 120));
			DData start = new DData("level", 1, "s", true);
			Assert.Equal("Battle_NotMatch", role.Refused(8500, new DData("level", 2, "s", true)));
			Assert.Equal("TrialTower_DailyChange", role.Refused(8500, new DData("level", 1, "s", false)));
			role.Command(8500, start);
			role.Command(5011, new DData("battleType", 33, "TrialTowerCheckData", new DData("PvpEnmeyWave", 0, "PvpMyMaxWave", 1, "PvpMyWave", 0, "Shape", 100)));
			DData won = role.Command(8501, new DData("level", 1, "s", true, "isWin", true, "wave", 0, "gm", true));
			Assert.Equal(112, won.QueryData("_update").QueryData("trialtower").QueryInt("p1"));
			Assert.Equal(10L, won.QueryData("bonus").QueryData(RadixHelper.UID(1256)).QueryLong("Num"));
			Assert.Equal(300L, role.Command(8502, new DData("id", 2401)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.False(role.Command(8502, new DData("id", 2401)).QueryData("_update").ContainsKey("profile"));
			role.AssertNoError();
		}

		/// <summary>
		/// Board points (1271) are held up to the board's cap (20000), and other items, the score
		/// (1) and the ladder gold (1006), in full; an idle claim after eight hours mails no board
		/// points past the cap then, since none were claimed and none are held past it.
		/// </summary>
		[Fact]
		public void BoardPointsStopAtTheirCapAndAnIdleClaimMailsNoneOver()
		{
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 5));
			DData items = role.Gm("item_oper", new DData("type", "get", "items", new[] { 1, 1271, 1006 }.Select(id => new DData("id", id, "count", 25000)).ToArray())).QueryData("_update").QueryData("items");
			Assert.Equal(new[] { 25000, 20000, 25000 }, new[] { 1, 1271, 1006 }.Select(id => items.Values.Cast<DData>().Single(i => i.QueryInt("ClassId") == id).QueryInt("num")));
			role.Gm("shift_time", new DData("value", 30000));
			Assert.True(role.Command(6101).QueryData("_update").QueryData("profile").QueryLong("gold") > 0);
			Assert.Null(role.Command(2202, new DData("version", 0L)).QueryData("data"));
			role.AssertNoError();
		}

		/// <summary>
		/// A book's task pays once; the book is finished only in order and once its tasks are
		/// paid; a play book pays once its tasks are met.
		/// </summary>
		[Fact]
		public void ABookPaysItsTaskThenItselfOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("", role.Refused(6304, new DData("id", 1)));
			Assert.Equal(100L, role.Command(6303, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.False(role.Command(6303, new DData("id", 1)).QueryData("_update").ContainsKey("profile"));
			Assert.Equal(1, role.Command(6304, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryInt("p8"));
			Assert.Equal("", role.Refused(6304, new DData("id", 1)));
			Assert.Equal(300L, role.Command(6305, new DData("id", 24)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(6305, new DData("id", 24)));
			role.AssertNoError();
		}

		/// <summary>
		/// A reward board task taken with a unit is sped up (free: 0 diamonds a quality) and pays
		/// its 100 gold at once, leaving the board; one not taken can't be sped up.
		/// </summary>
		[Fact]
		public void ARewardBoardTaskIsSpedUpAndPaid()
		{
			using TestClient role = this.server.Login();
			string[] boards = AcceptBoard(role);
			Assert.Equal("RewardBoard_Not_Exist", role.Refused(1652, new DData("IID", 1L)));
			Assert.Equal("Data_Error", role.Refused(1652, new DData("IID", boards[1].UID())));
			Assert.Equal("RewardBoard_Not_Exist", role.Refused(1654));
			DData update = role.Command(1652, new DData("IID", boards[0].UID())).QueryData("_update");
			Assert.Equal(100L, update.QueryData("profile").QueryLong("gold"));
			Assert.Equal("RewardBoard_Not_Exist", role.Refused(1652, new DData("IID", boards[0].UID())));
			role.AssertNoError();
		}

		/// <summary>
		/// A race draw of a dimming race (Demigod 1) draws from the pool of both dimming races
		/// (the purple Darkin guard 12424 alone), one token a card, paying 20 race points, a race
		/// coin and 20 replacement tokens a card; a count other than 1 or 5 is refused.
		/// </summary>
		[Fact]
		public void ADimmingRaceDrawTakesTheDarkinGuard()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotEnough_Item", role.Refused(6054, new DData("num", 1, "race", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1203, "count", 5) }));
			Assert.Equal("Data_Error", role.Refused(6054, new DData("num", 2, "race", 1)));
			DData drawn = role.Command(6054, new DData("num", 5, "race", 1));
			Assert.Equal(new[] { 12424, 12424, 12424, 12424, 12424 }, drawn.QueryIntList("items"));
			Assert.Equal(100, drawn.QueryInt("accurace"));
			Assert.Equal(5, drawn.QueryData("_update").QueryData("units").Count);
			Assert.Equal("NotEnough_Item", role.Refused(6054, new DData("num", 1, "race", 2)));
			role.AssertNoError();
		}

		/// <summary>
		/// A common race's draw is unlocked for the day for 200 diamonds; a dimming race is not
		/// one to unlock.
		/// </summary>
		[Fact]
		public void ACommonRaceDrawIsUnlockedForDiamonds()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotEnough_Diamond", role.Refused(6055, new DData("race", 2)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 200) }));
			Assert.Equal("Data_Error", role.Refused(6055, new DData("race", 1)));
			DData update = role.Command(6055, new DData("race", 2)).QueryData("_update");
			Assert.Equal(0L, update.QueryData("profile").QueryLong("diamond"));
			Assert.Equal(1, update.QueryData("recordd").QueryInt("gm_2"));
			role.AssertNoError();
		}

		/// <summary>
		/// Unlocks the reward board, gives the points of a task and takes the first with the
		/// role's unit; gives back the board's tasks.
		/// </summary>
		private static string[] AcceptBoard(TestClient role)
		{
			long unit = role.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");
			string[] boards = role.Command(1004, new DData("id", 13)).QueryData("_update").QueryData("rboard").Keys.ToArray();
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1271, "count", 1500) }));
			Assert.Equal(1, role.Command(1651, new DData("IID", boards[0].UID(), "List", new[] { unit })).QueryData("_update").QueryData("rboard").QueryData(boards[0]).QueryInt("s"));
			return boards;
		}

		/// <summary>
		/// The tower's and the race tower's daily rewards pay on the day after a floor is won, once
		/// a day; a reward board task taken the day before is done and paid (1654) once.
		/// </summary>
		[Fact]
		public void TheTowersDailyRewardsPayTheNextDayOnce()
		{
			// On a server of its own: a day's shift runs every timed job of the server (on a Sunday
			// the week's end, after which the shared server's ladder season would be over).
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();
			role.Command(1721, new DData("level", 1));
			role.Command(1722, new DData("level", 1, "isWin", true));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 51));
			role.Command(3004, new DData("teamType", 107));
			role.Command(1731, new DData("race", 1, "level", 1));
			role.Command(1732, new DData("race", 1, "level", 1, "isWin", true, "gm", true));
			Assert.Equal("Data_Error", role.Refused(1723));
			Assert.Equal("Data_Error", role.Refused(1733));
			AcceptBoard(role);
			role.Gm("shift_time", new DData("value", 86400));
			try
			{
				role.Push(6, push => push.QueryData("_update").ContainsKey("daily"));
				DData paid = role.Command(1723);
				Assert.Equal(100L, paid.QueryData("_bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
				Assert.Equal("Data_Error", role.Refused(1723));
				Assert.Equal(100L, role.Command(1733).QueryData("_bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
				Assert.Equal("Data_Error", role.Refused(1733));
				Assert.Equal(100L, role.Command(1654).QueryData("_bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
				Assert.Equal("RewardBoard_Not_Exist", role.Refused(1654));
			}
			finally
			{
				role.Gm("shift_time", new DData("value", 0));
			}
			role.AssertNoError();
		}
	}
}
