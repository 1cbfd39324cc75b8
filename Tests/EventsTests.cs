using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The seasonal events, through the client on the shared test server, with the shipped rows:
	/// ThemesConfig opens each event (ids 3201-3222) from the day the server starts; a mini-game
	/// (yummy flappy 3202 and synthesis 3203, jump map 3204, halloween bubble 3213, ice and snow
	/// dodgeball 3215, spring outing paper kite 3222) is started for a seed and balanced with it,
	/// and a level's first row pays 100 gold at a score of 10; the valentine quiz (3207) asks
	/// three questions and pays 100 gold at its end; the draws cost token 32001; the ice and snow
	/// house (3217) banks its tasks' diamonds, which its box pays.
	/// </summary>
	[Collection("Server")]
	public class EventsTests
	{
		private readonly ServerFixture server;

		public EventsTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void OneGameOfEachEventIsStartedAndBalancedWithItsReward()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 32001, "count", 5) }));
			role.Command(1006, new DData("key", "DodgeBall"));
			role.Command(1006, new DData("key", "PaperKite"));

			long seed = Start(role, 1412, 3202);
			Assert.Equal(5, Theme(role.Command(1413, new DData("id", 3202, "seed", seed, "score", 5, "nums", new[] { 1, 5 })), 3202).QueryInt("ms"));

			// The score games pay their level's star rows once the best score reaches them.
			var levelGames = new (int start, int balance, int star, int id, string key, DData pieces)[]
			{
				(1497, 1498, 1499, 3203, "dic", new DData("1", 12)),
				(1803, 1802, 1800, 3204, "dic", new DData("1", 2, "5", 2)),
				(1936, 1935, 1933, 3213, "check", new DData("k1", 6, "k2", 6)),
			};
			foreach (var game in levelGames)
			{
				seed = Start(role, game.start, game.id, "level", 1);
				Assert.Equal("Data_Error", role.Refused(game.balance, new DData("id", game.id, "lv", 1, "seed", seed + 1, "score", 12, game.key, game.pieces)));
				seed = Start(role, game.start, game.id, "level", 1);
				Assert.Equal(12, Theme(role.Command(game.balance, new DData("id", game.id, "lv", 1, "seed", seed, "score", 12, game.key, game.pieces)), game.id).QueryInt("ms1"));
				Assert.Equal(100, role.Command(game.star, new DData("id", game.id, "lv", 1)).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
				Assert.False(role.Command(game.star, new DData("id", game.id, "lv", 1)).ContainsKey("_bonus"));
			}

			// Dodgeball and paper kite score the picked-up score items.
			seed = Start(role, 8921, 3215, "no", 0);
			Assert.Equal(2, Theme(role.Command(8922, new DData("id", 3215, "seed", seed, "score", 2, "nums", new[] { 2, 2 }, "time", 30)), 3215).QueryInt("ms"));
			seed = Start(role, 8934, 3222);
			Assert.Equal(2, Theme(role.Command(8935, new DData("id", 3222, "seed", seed, "score", 2, "nums", new[] { 2, 2 }, "time", 30)), 3222).QueryInt("ms"));

			// The quiz starts until half an hour before the game day's end.
			if (DateMgr.Game.GetDayStartTime() + 86400 - DateMgr.Game.Now <= 1800)
			{
				Assert.Equal("Activity_OutTime", role.Refused(1905, new DData("id", 3207)));
			}
			else
			{
				role.Command(1905, new DData("id", 3207));
				Assert.True(role.Command(1906, new DData("id", 3207, "p1", 1)).QueryBoolean("continue"));
				role.Command(1906, new DData("id", 3207, "p1", 1));
				DData end = role.Command(1906, new DData("id", 3207, "p1", 1));
				Assert.True(end.QueryBoolean("finish"));
				Assert.Equal(100, end.QueryData("bonus").QueryData("g9").QueryInt("Num"));
			}

			DData drawn = role.Command(1411, new DData("id", 3201, "times", 1));
			Assert.Equal(4, drawn.QueryData("_update").QueryData("items").QueryData("8k9").QueryInt("num"));
			Assert.Equal("Activity_Over", role.Refused(1411, new DData("id", 3299, "times", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void AGameIsPlayedThreeTimesADayAndAutoPlayedOnlyAfterThreePlaysWithATimeLeft()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 100) }));
			Assert.Equal("Data_Error", role.Refused(1417, new DData("id", 3202)));
			for (int i = 0; i < 3; i++)
			{
				Start(role, 1412, 3202);
			}
			Assert.Equal("Activity_NoTimes", role.Refused(1412, new DData("id", 3202)));
			Assert.Equal(50, role.Command(1414, new DData("id", 3202, "num", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal(4, Theme(role.Command(1417, new DData("id", 3202)), 3202).QueryInt("jta"));
			Assert.Equal("Activity_NoTimes", role.Refused(1412, new DData("id", 3202)));
			role.AssertNoError();
		}

		[Fact]
		public void ADodgeballGameBeforeItsTutorialScoresNothingAndARedPacketRainPaysOnce()
		{
			using TestClient role = this.server.Login();
			long seed = Start(role, 8921, 3215, "no", 0);
			Assert.False(Theme(role.Command(8922, new DData("id", 3215, "seed", seed, "score", 2, "nums", new[] { 2, 2 }, "time", 30)), 3215).ContainsKey("ms"));

			Assert.Equal("Data_Error", role.Refused(1910, new DData("id", 3209, "t", 9, "n", 3)));
			Assert.Equal(new List<int> { 3201, 3201, 3201 }, role.Command(1910, new DData("id", 3209, "t", 1, "n", 3)).QueryIntList("result"));
			Assert.Equal("Activity_Over", role.Refused(1910, new DData("id", 3209, "t", 1, "n", 3)));
			role.AssertNoError();
		}

		[Fact]
		public void TheIceAndSnowHouseBanksItsTaskDiamondsAndItsBoxPaysThemOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Theme_IceSnow_House_Lock", role.Refused(8928, new DData("id", 3217)));
			Assert.Equal("Activity_NotFinish", role.Refused(1453, new DData("id", 3217, "task", 2)));
			Assert.Equal(20000, Theme(role.Command(1453, new DData("id", 3217, "task", 1)), 3217).QueryInt("dd"));
			Assert.Equal(20000, role.Command(8928, new DData("id", 3217)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Theme_IceSnow_House_Empty", role.Refused(8928, new DData("id", 3217)));
			role.AssertNoError();
		}

		[Fact]
		public void AnEventThatIsNotOnRefusesItsStarsAutoPlaysQuizAndHeroBalanceAsOver()
		{
			using TestClient role = this.server.Login();
			foreach (int msgId in new[] { 1499, 1519, 1933, 1800, 1808, 1906, 1459 })
			{
				Assert.Equal("Activity_Over", role.Refused(msgId, new DData("id", 3299, "lv", 1, "no", 1, "p1", 1)));
			}
			role.AssertNoError();
		}

		/// <summary>
		/// Starts a game of a theme and gives back the seed its balance must carry.
		/// </summary>
		private static long Start(TestClient role, int msgId, int id, string key = null, int value = 0)
		{
			DData args = key == null ? new DData("id", id) : new DData("id", id, key, value);
			return Theme(role.Command(msgId, args), id).QueryLong("seed");
		}

		private static DData Theme(DData answer, int id) => answer.QueryData("_update").QueryData("theme").QueryData(id.ToString());
	}
}
