using System.Linq;
using System.Threading;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The zone dan and the zone cup on a server of their own (the cup is reached by a clock
	/// shift): two roles unlocked to the zone (103) join the dan season, and a dan fight reads the
	/// defender's PVP team (TeamType.StarChallenge), pays the daily task and, on a win, the reach
	/// of the second tier; the worship pays once. At the cup's start the season's entrants update
	/// their team, which its first score round reads (TeamType.ZoneCup); after it the update is
	/// refused. At 12:00 the first round's vote pays 50 vote coins; a vote of 10 on a side counts
	/// on the round's match (8252), once a round; the cup's finish (Wednesday) mails its entrants
	/// their rank reward, and the final's matches load (8256). A void clash fight (theme 2824, open
	/// from the server's start day) jumped to its end writes a replay log, which 3160-3162 read by
	/// its index; on a server of its own, stage 1's settlement (69 hours on) mails the fighter its
	/// rank and dan rewards, whose points the score (9685) then shows, and the zone's final
	/// settlement (nine days on) mails the main rank's reward.
	/// </summary>
	[Collection("Server")]
	public class RanksZoneTests
	{
		private readonly ServerFixture server;

		public RanksZoneTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AVoidClashFightWritesAReplayLogThatIsReadByItsIndex()
		{
			using TestClient role = this.server.Login();
			// the theme's start made the three void clash teams; lane 1 fights the first boss
			long seed = role.Command(9680, new DData("id", 2824, "index", 1)).QueryLong("seed");
			DData jumped = role.Command(9681, new DData("id", 2824, "index", 1, "seed", seed, "chapter", 380000, "lv", 1, "bossIndex", 1, "Theme", 2824, "baseIndex", 1));
			string index = jumped.QueryData("resultDb").QueryString("logIndex");
			Assert.Equal(1, role.Command(9682, new DData("id", 2824, "index", 1, "isJump", true)).QueryData("_update").QueryData("theme").QueryData("2824").QueryInt("jt"));
			Assert.Equal((int)BattleType.VoidClash, role.Command(3160, new DData("index", index)).QueryData("entity").QueryData("log").QueryInt("type"));
			Assert.Equal(seed, role.Command(3161, new DData("index", index)).QueryData("log").QueryLong("seed"));
			Assert.Single(role.Command(3162, new DData("indexs", new[] { index })).QueryDataList("logs"));
			Assert.Equal("Data_Expired", role.Refused(3161, new DData("index", "none")));
			Assert.Equal("Data_Error", role.Refused(9682, new DData("id", 2824, "index", 4)));
			role.AssertNoError();
		}

		[Fact]
		public void AVoidClashRankPageFromTheSecondRankHoldsTheRanksThatFollow()
		{
			var data = new VoidClashBattleData(RadixHelper.UID(1L), new DData("allPlayers", new[] { "a", "b", "c", "d" }.ToList()));
			RankMember[] page = data.GetRankRecords(2, 2);
			Assert.Equal(new[] { "b", "c" }, page.Select(member => member.Guid));
			Assert.Equal(new[] { 2, 3 }, page.Select(member => member.Rank));
		}

		[Fact]
		public void AVoidClashStageSettlementPaysTheRankAndDanRewardsThatTheScoreShows()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient role = own.Login();
			// a lane's fight ranks a role of unlock 11 with score 1, which reaches the dan of 1 point;
			// the score shows what stage 1's rank 1 and that dan add (10 and 5)
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 11));
			Assert.Equal(1, role.Command(9687, new DData("id", 2824, "index", 1)).QueryInt("s"));
			Assert.Equal(15, role.Command(9685, new DData("id", 2824)).QueryInt("show"));
			Assert.Equal("Activity_Over", role.Refused(9685, new DData("id", 1)));
			// stage 1 settles 69 hours after the theme's start (the server's start day), mailing its
			// rank and dan rewards; the score then keeps what they added
			long shifted = DateMgr.Game.GetDayStartTime() + 69 * 3600 + 30 - DateMgr.Game.Now;
			role.Gm("shift_time", new DData("value", shifted));
			string[] titles = null;
			for (int i = 0; i < 40 && (titles == null || titles.Length < 2); i++)
			{
				Thread.Sleep(250);
				DData mails = role.Command(2202).QueryData("data");
				titles = mails.Keys.Select(k => mails.QueryData(k).QueryString("title")).Where(t => t.StartsWith("$Mail_VoidClashTitle")).ToArray();
			}
			Assert.Equal(new[] { "$Mail_VoidClashTitle1", "$Mail_VoidClashTitle2" }, titles.OrderBy(t => t));
			Assert.Equal(15, role.Command(9685, new DData("id", 2824)).QueryInt("show"));
			// the zone's final settlement, nine days after the theme's start, mails the main rank 1's reward
			role.Gm("shift_time", new DData("value", DateMgr.Game.GetDayStartTime() + 9 * 86400 + 30 - DateMgr.Game.Now - shifted));
			bool main = false;
			for (int i = 0; i < 40 && !main; i++)
			{
				Thread.Sleep(250);
				DData mails = role.Command(2202).QueryData("data");
				main = mails.Keys.Any(k => mails.QueryData(k).QueryString("content") == "$Mail_VoidClashMainContent|1");
			}
			Assert.True(main);
			role.AssertNoError();
		}

		[Fact]
		public void ADanFightBetweenTwoRolesPaysAndTheCupsEntrantsUpdateTheirTeam()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient first = own.Login();
			using TestClient second = own.Login();
			// The dan season runs from Monday 00:00 to Saturday 23:50; the cup starts on Sunday.
			const int Finish = 5 * 86400 + 23 * 3600 + 50 * 60;
			long start = ZoneDanConfig.GetTimeVersion();
			long shifted = 0;
			try
			{
				if (DateMgr.Game.Now >= start + Finish)
				{
					start += 7 * 86400;
					shifted = start + 30 - DateMgr.Game.Now;
					first.Gm("shift_time", new DData("value", shifted));
					Thread.Sleep(1000);
				}
				foreach (TestClient role in new[] { second, first })
				{
					role.Gm("role_oper", new DData("type", "unlock_system", "id", 103));
					role.Command(8200);
				}
				DData fought = first.Command(8201);
				Assert.Equal((int)TeamType.PVP, fought.QueryData("opponent").QueryData("team").QueryInt("TeamType"));
				Assert.Equal(100, first.Command(8203).QueryData("_update").QueryData("profile").QueryLong("gold"));
				// a win lifts the score past 1000, to the second tier, whose reach pays 100 gold
				DData reach = first.Command(8204).QueryData("_update");
				Assert.Equal(fought.QueryInt("score") > 1000 ? 200 : 0, reach.QueryData("profile")?.QueryLong("gold") ?? 0);
				Assert.Equal(120, first.Command(8202, new DData("type", 0)).QueryInt("num"));
				Assert.Equal("", first.Refused(8202, new DData("type", 0)));

				// The cup's start loads the season's entrants; they may update their team till 11:00.
				long cup = start + 6 * 86400;
				first.Gm("shift_time", new DData("value", cup + 300 - DateMgr.Game.Now - shifted));
				Thread.Sleep(2000);
				first.Command(8255);
				Assert.Equal("Data_Expired", first.Refused(8251, new DData("version", 1)));
				first.Gm("shift_time", new DData("value", 11 * 3600));
				Thread.Sleep(2000);
				DData match = first.Command(8254);
				// the first round paired the role (on either side) with an entrant, its team read again
				DData mine = match.QueryData("team1")?.QueryLong("ActorId") == first.ActorId ? match.QueryData("team1") : match.QueryData("team2");
				Assert.Equal(first.ActorId, mine.QueryLong("ActorId"));
				Assert.Equal((int)TeamType.PVP, mine.QueryData("team").QueryInt("TeamType"));
				Assert.Equal("", first.Refused(8255));
				// the first round's vote opens at 12:00 for two minutes, paying 50 vote coins (item 1007)
				first.Gm("shift_time", new DData("value", 3300));
				Thread.Sleep(2000);
				Assert.Equal("Data_Error", first.Refused(8250, new DData("round", 1, "target", 3, "num", 10)));
				DData vote = first.Command(8250, new DData("round", 1, "target", 1, "num", 10));
				Assert.Equal(1, vote.QueryInt("vote1"));
				Assert.Equal(40, vote.QueryData("_update").QueryData("zonecup").QueryInt("p1"));
				DData voted = first.Command(8252, new DData("version", cup, "round", 1));
				Assert.Equal(1, voted.QueryInt("vote1"));
				Assert.Equal("", first.Refused(8252, new DData("version", cup, "round", 13)));
				Assert.Equal("ZoneCup_Voted", first.Refused(8250, new DData("round", 1, "target", 2, "num", 10)));
				// the finals run on Wednesday from 11:00; the finish (12:22) settles the cup's board
				// (RankConfig 1009) and mails each entrant the one tier (gold 100)
				first.Gm("shift_time", new DData("value", 3 * 86400 + 1350));
				foreach (TestClient role in new[] { first, second })
				{
					DData mail = null;
					for (int i = 0; i < 40 && mail == null; i++)
					{
						Thread.Sleep(250);
						DData mails = role.Command(2202).QueryData("data");
						mail = mails.Keys.Select(mails.QueryData).FirstOrDefault(m => m.QueryString("title") == "$Mail_ZoneCupRankTitle");
					}
					Assert.NotNull(mail);
					Assert.Equal(100, mail.QueryDataArray("attach").Single().QueryInt("num"));
				}
				// the final's first match in group 0 gave its one entrant the win, which 8256 loads
				Assert.NotEqual(0, first.Command(8256, new DData("version", cup, "group", 0, "index", 8)).QueryLong("seed"));
				Assert.Equal("", first.Refused(8256, new DData("version", cup, "group", 9, "index", 8)));
			}
			finally
			{
				first.Gm("shift_time", new DData("value", 0));
			}
			first.AssertNoError();
		}
	}
}
