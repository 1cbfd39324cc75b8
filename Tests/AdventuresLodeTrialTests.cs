using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The lode, the secret map and the trial, through the client on the shared test server, with
	/// the shipped rows: the gold mine (unlock 1) pays 100 gold a collection, three free a day and
	/// one more for 10 diamonds, and a won challenge raises it to level 2, which pays 200; the
	/// secret map's first map is a birth node, a road and a goblin two steps away; the trial
	/// (unlock 73) starts on its first storey, whose node 2 is a fight against a robot that pays
	/// 10 trial prints and whose node 3 leads on to the next storey; the first storey's reward,
	/// 500 gold, is paid once. Beside the road stands a resource of 20 gold, and the chapter's box
	/// of progress 1 pays 50 gold; the trial's unlock gives the rebirth stone that revives. On the
	/// trial's second storey node 2 is a shop whose four goods (100-400 gold for 10 diamonds each)
	/// sell once at the node and the rest after it, and node 3's pub gives an exalted orange hero.
	/// The jumps (unlock 121) fight the mine and the secret map's goblin on the server.
	/// </summary>
	[Collection("Server")]
	public class AdventuresLodeTrialTests
	{
		private readonly ServerFixture server;

		public AdventuresLodeTrialTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AMineIsChallengedAndRaisedTheSecretMapsGoblinIsBeatenAndATrialFightIsWon()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 1));
			Assert.Equal("Data_Error", role.Refused(6011, new DData("id", 9)));
			Assert.Equal(100, role.Command(6011, new DData("id", 1)).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.True(role.Command(6013, new DData("id", 1, "level", 1)).QueryLong("seed") != 0);
			DData balanced = role.Command(6014, new DData("id", 1, "level", 1, "isWin", true));
			Assert.Equal(2, balanced.QueryData("_update").QueryData("lode").QueryData("1").QueryInt("lv"));
			Assert.Equal(200, balanced.QueryData("bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Data_Error", role.Refused(6013, new DData("id", 1, "level", 1)));

			DData entered = role.Command(6121, new DData("Chapter", 1)).QueryData("_update").QueryData("smap");
			Assert.Equal(10001, entered.QueryInt("pos"));
			Assert.Equal("Data_Error", role.Refused(6122, new DData("Node", 10003)));
			role.Command(6122, new DData("Node", 10002));
			long seed = role.Command(6128, new DData("TriggerPos", 10003)).QueryLong("seed");
			DData won = role.Command(6129, new DData("TriggerPos", 10003, "isWin", true, "seed", seed, "gm", true));
			Assert.Equal(100, won.QueryData("bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal(1, won.QueryData("_update").QueryData("smap").QueryData("datas").QueryData("1").QueryInt("FinishValue"));

			role.Gm("role_oper", new DData("type", "unlock_system", "id", 73));
			Assert.Equal(1, role.Command(6400).QueryData("_update").QueryData("trial").QueryInt("isy"));
			Assert.Equal(71, role.Command(6408, new DData("nodeId", 2, "type", 1)).QueryData("opponent").QueryData("team").QueryInt("TeamType"));
			role.Command(6401);
			DData foot = role.Command(6402, new DData("isWin", true, "playerData", new DData(), "enemyData", new DData(), "teamNo", 32));
			Assert.Equal(10, foot.QueryData("_update").QueryData("items").QueryData("gO").QueryInt("num"));
			Assert.Equal("Trial_Unreachable", role.Refused(6410, new DData("nodeId", 2)));
			Assert.Equal(2, role.Command(6410, new DData("nodeId", 3)).QueryData("_update").QueryData("trial").QueryInt("isy"));
			Assert.Equal(500, role.Command(6412).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Reward_Received", role.Refused(6412));
			role.AssertNoError();
		}

		[Fact]
		public void AMinePaysThreeFreeCollectionsThenOneForDiamondsAndNoMore()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 1));
			for (int i = 1; i <= 3; i++)
				Assert.Equal(i, role.Command(6011, new DData("id", 1)).QueryData("_update").QueryData("lode").QueryData("1").QueryInt("p1"));
			Assert.Equal("NotEnough_Diamond", role.Refused(6011, new DData("id", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 10) }));
			Assert.Equal(1, role.Command(6011, new DData("id", 1)).QueryData("_update").QueryData("lode").QueryData("1").QueryInt("p2"));
			Assert.Equal("Lode_Challage_AmountEmpty", role.Refused(6011, new DData("id", 1)));
		}

		[Fact]
		public void ASecretMapsResourceAndBoxArePaidOnceAndATrialReviveTakesTheRebirthStone()
		{
			using TestClient role = this.server.Login();
			role.Command(6121, new DData("Chapter", 1));
			Assert.Equal("Data_Error", role.Refused(6131, new DData("Id", 1)));
			Assert.Equal("Data_Error", role.Refused(6130, new DData("TriggerPos", 20002)));
			role.Command(6122, new DData("Node", 10002));
			DData resource = role.Command(6130, new DData("TriggerPos", 20002));
			Assert.Equal(20, resource.QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Data_Error", role.Refused(6130, new DData("TriggerPos", 20002)));
			// A box is paid at its progress and adds none.
			DData box = role.Command(6131, new DData("Id", 1));
			Assert.Equal(50, box.QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.False(box.QueryData("_update").QueryData("smap").ContainsKey("datas"));
			Assert.Equal("Data_Error", role.Refused(6131, new DData("Id", 1)));

			role.Gm("role_oper", new DData("type", "unlock_system", "id", 73));
			role.Command(6400);
			role.Command(6406);
			Assert.Equal("NotEnough_Item", role.Refused(6406));
		}

		[Fact]
		public void ATrialPubGivesAHeroAndItsShopSellsOnceAtTheNodeAndTheRestAfter()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 73));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 20) }));
			role.Command(6400);
			role.Command(6408, new DData("nodeId", 2, "type", 1));
			role.Command(6401);
			role.Command(6402, new DData("isWin", true, "playerData", new DData(), "enemyData", new DData(), "teamNo", 32));
			role.Command(6410, new DData("nodeId", 3));
			Assert.Equal("Trial_Unreachable", role.Refused(6409, new DData("nodeId", 3)));
			role.Command(6409, new DData("nodeId", 2));
			DData bought = role.Command(6407, new DData("isFromNode", true, "configId", 1, "index", 0));
			Assert.Equal(100, bought.QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Activity_Shopout", role.Refused(6407, new DData("isFromNode", true, "configId", 1, "index", 0)));
			role.Command(6409, new DData("nodeId", 2, "isExit", true));
			Assert.Equal(200, role.Command(6407, new DData("configId", 2)).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("NotEnough_Diamond", role.Refused(6407, new DData("configId", 3)));
			DData pub = role.Command(6403, new DData("nodeId", 3, "index", 0));
			Assert.InRange(pub.QueryData("_bonus").QueryData(pub.QueryData("_bonus").Keys.First()).QueryInt("ID"), 12525, 12527);
			role.AssertNoError();
		}

		[Fact]
		public void TheJumpsFightTheMineAndTheGoblinOnTheServerAndATrialCampClosesTheOtherWay()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 1));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 121));
			long seed = role.Command(6013, new DData("id", 1, "level", 1)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(6021, new DData("id", 1, "level", 2, "seed", seed)));
			Assert.Equal(4, role.Command(6021, new DData("id", 1, "level", 1, "seed", seed)).QueryData("resultDb").QueryInt("state"));
			DData raised = role.Command(6014, new DData("id", 1, "level", 1, "isWin", true, "isJump", true));
			Assert.Equal(2, raised.QueryData("_update").QueryData("lode").QueryData("1").QueryInt("lv"));

			role.Command(6121, new DData("Chapter", 1));
			role.Command(6122, new DData("Node", 10002));
			seed = role.Command(6128, new DData("TriggerPos", 10003)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(6140, new DData("TriggerPos", 10003, "Layer", 0, "seed", seed + 1)));
			Assert.Equal(4, role.Command(6140, new DData("TriggerPos", 10003, "Layer", 0, "seed", seed)).QueryData("resultDb").QueryInt("state"));
			DData won = role.Command(6129, new DData("TriggerPos", 10003, "isWin", true, "seed", seed, "isJump", true));
			Assert.Equal(100, won.QueryData("bonus").QueryData("g9").QueryInt("Num"));

			// Storey 1's node 3 is a camp or an altar; taking it closes node 4.
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 73));
			role.Command(6400);
			role.Command(6408, new DData("nodeId", 2, "type", 1));
			role.Command(6401);
			role.Command(6402, new DData("isWin", true, "playerData", new DData(), "enemyData", new DData(), "teamNo", 32));
			Assert.Equal(3, role.Command(6404, new DData("nodeId", 3)).QueryData("_update").QueryData("trial").QueryInt("ind"));
			Assert.Equal("Trial_Unreachable", role.Refused(6405, new DData("nodeId", 4)));
			role.AssertNoError();
		}
	}
}
