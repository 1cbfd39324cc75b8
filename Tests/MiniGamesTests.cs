using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The dice map and fishing through the client on the shared test server, with the shipped
	/// rows: the dice board (unlock 119, 20 dice) is a ring of 8 nodes, start 1, a shop on 2, a box
	/// on 5 and exp nodes else, and a role's first two rolls go 2 nodes each; fishing farm 1 (the
	/// only farm) holds fish 27001, caught with 1 bait (1282) and sold for fish coin (1280). The
	/// default and theme play services are configured (Cluster/PlayServiceConfig), so their commands
	/// reach them.
	/// </summary>
	[Collection("Server")]
	public class MiniGamesTests
	{
		private readonly ServerFixture server;

		public MiniGamesTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ADiceRollMovesTheRoleAndPaysItsEventsAndAFishIsCaughtAndSold()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 119));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1282, "count", 1), new DData("id", 1002, "count", 100) }));

			// Passes the shop on node 2 (three offers) and lands on the exp node 3.
			DData roll = role.Command(8400);
			Assert.Equal(3, roll.QueryInt("t"));
			Assert.Equal(10, roll.QueryData("s").QueryData("2").QueryInt("type"));
			DData dice = roll.QueryData("_update").QueryData("dice");
			Assert.Equal(3, dice.QueryInt("p3"));
			Assert.Equal(2, dice.QueryInt("p2"));
			DData bought = role.Command(8403, new DData("index", 0)).QueryData("_update").QueryData("profile");
			Assert.Equal(90, bought.QueryInt("diamond"));
			Assert.Equal(110, bought.QueryInt("gold"));
			Assert.Equal("Data_Error", role.Refused(8403, new DData("index", 0)));
			Assert.Equal("DiceMap_Shop_Expired", role.Refused(8403, new DData("index", 99)));

			Assert.Equal("Fishing_Farm_Unlock", role.Refused(9055, new DData("id", 2)));
			DData fish = role.Command(9050);
			Assert.Equal(27001, fish.QueryInt("id"));
			Assert.Equal("NotEnough_Bait", role.Refused(9050));
			DData sold = role.Command(9057);
			Assert.True(sold.QueryInt("c") >= 5);
			Assert.Equal(0, role.Command(9057).QueryInt("c"));

			// The play services are configured: the service answers, though it has no command 9900.
			Assert.Equal("Server_Command_Missing", role.Refused(9900));
			role.AssertNoError();
		}

		[Fact]
		public void ABoxLandedOnHoldsTheNextRollUntilOpenedAndTheBoardItsEventsAndAchievementsRise()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 119));
			role.Command(8400);
			Assert.Equal(5, role.Command(8400).QueryInt("t"));
			Assert.Equal("DiceMap_Node_Error", role.Refused(8400));
			DData opened = role.Command(8401).QueryData("e");
			Assert.Equal(27004, opened.QueryInt("id"));
			Assert.Equal("DiceMap_Event_IsDone", role.Refused(8401));
			role.Command(8400);
			Assert.Equal(100, role.Command(8407).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.False(role.Command(8407).ContainsKey("_bonus"));

			// The guard site (event 18) rises a level with one stop card; its level 3 has no row.
			Assert.Equal("DiceMap_Node_Error", role.Refused(8402, new DData("id", 2)));
			Assert.Equal("DiceMap_Event_Stop_NotEnough", role.Refused(8402, new DData("id", 18)));
			role.Gm("dice_oper", new DData("type", "eventstop", "num", 1, "id", 18));
			Assert.Equal(2, role.Command(8402, new DData("id", 18)).QueryData("_update").QueryData("dice").QueryData("p5").QueryInt("18"));
			Assert.Equal("DiceMap_Event_Upgrade_Error", role.Refused(8402, new DData("id", 18)));

			// Level 2 asks 100 exp; four steps gave 4 and more.
			Assert.Equal("Data_Error", role.Refused(8404));
			role.Gm("dice_oper", new DData("type", "setdiceexp", "num", 100));
			DData dice = role.Command(8404).QueryData("_update").QueryData("dice");
			Assert.Equal(2, dice.QueryInt("p1"));
			Assert.Equal(1, dice.QueryInt("p3"));
			role.AssertNoError();
		}

		[Fact]
		public void TheRodRisesAndTheFishPaysItsDiamondAndTaskOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1280, "count", 20), new DData("id", 1002, "count", 10) }));
			Assert.Equal("Data_Error", role.Refused(9051, new DData("Amount", 0)));
			Assert.Equal(0, role.Command(9051, new DData("Amount", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));

			Assert.Equal(2, role.Command(9052).QueryData("_update").QueryData("fishing").QueryInt("frlv"));
			Assert.Equal("Fishing_RodMaxLevel", role.Refused(9052));
			Assert.Equal(1, role.Command(9053).QueryData("_update").QueryData("fishing").QueryInt("frs"));
			Assert.Equal("Fishing_RodMaxStar", role.Refused(9053));

			Assert.Equal("Data_Error", role.Refused(9058, new DData("id", 27001)));
			Assert.Equal("Task_NotFinish", role.Refused(9060, new DData("id", 1)));
			role.Command(9050);
			Assert.Equal(10, role.Command(9058, new DData("id", 27001)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Reward_Received", role.Refused(9058, new DData("id", 27001)));
			role.Command(9060, new DData("id", 1));
			Assert.Equal("Activity_Bonused", role.Refused(9060, new DData("id", 1)));

			// A fish rises a level once selling has given it the level's exp.
			Assert.Equal("NotEnough_Material", role.Refused(9059, new DData("id", 27001)));
			role.Command(9057);
			Assert.Equal(2, role.Command(9059, new DData("id", 27001)).QueryData("_update").QueryData("fishs").QueryData("27001").QueryInt("flv"));
			role.AssertNoError();
		}

		/// <summary>
		/// A role with a match (type 16, given by GM) fetches candidates from the zone until the host,
		/// a role on board level 2 (the level above its own), is among them, visits the host's board
		/// (its random nodes 5, 7 and 8: a black shop, a coin and the match node the visit starts on;
		/// a box on 3 and a rush on 6 hold the roll until finished, and the rush carries the role five
		/// nodes on, to the box on 3, which holds it too until opened once), rolls until it reaches the
		/// match node again and returns; the host is told of its visitor.
		/// </summary>
		[Fact]
		public void ARoleVisitsAnotherRolesBoardThroughTheZoneAndTheHostLearnsOfIt()
		{
			using TestClient host = this.server.Login();
			host.Gm("role_oper", new DData("type", "unlock_system", "id", 119));
			host.Gm("dice_oper", new DData("type", "setdiceexp", "num", 100));
			host.Command(8404);
			string hostGuid = RadixHelper.UID(host.ActorId);

			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 119));
			Assert.Equal("Data_Error", role.Refused(8412, new DData("guid", hostGuid, "type", 16)));
			role.Gm("dice_oper", new DData("type", "eventmatch", "id", 16));
			for (int i = 0; i < 10 && !role.Command(8411).QueryData("data").ContainsKey(hostGuid); i++)
			{
			}
			DData board = role.Command(8412, new DData("guid", hostGuid, "type", 16)).QueryData("_update").QueryData("dice").QueryData("p16");
			Assert.Equal(2, board.QueryInt("p1"));

			bool returned = false, boxOpened = false;
			for (int i = 0; i < 30 && !returned; i++)
			{
				DData roll = role.Command(8413);
				returned = roll.QueryData("_update").QueryData("dice")?.QueryBoolean("p20", false) ?? false;
				if (!returned && (roll.QueryInt("t") == 3 || roll.QueryInt("t") == 6))
				{
					if (role.Command(8401).QueryData("e").QueryInt("t") == 3 && !boxOpened)
					{
						role.Command(8401);
					}
					boxOpened = true;
				}
			}
			Assert.True(returned);
			Assert.Equal("DiceMap_Node_Error", role.Refused(8413));
			role.Command(8416);
			Assert.Equal("Data_Error", role.Refused(8416));

			string pushed = "";
			for (int i = 0; i < 3 && !pushed.Contains("p25"); i++)
			{
				pushed = host.Push(6).ToString();
			}
			Assert.Contains(RadixHelper.UID(role.ActorId), pushed);
			role.AssertNoError();
		}
	}
}
