using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The secret map's events, the trial's pub and relics and the welcome back, through the
	/// client, with the shipped rows: along the first row of the secret map's map 1 stand a riddle
	/// (answer 2, 30 gold), a chest that takes the key 2525 (40 gold), a lantern that lights the
	/// road below it, a pointer (hit within 0.3 of its centre, 50 gold), a dig of ten minutes
	/// (60 gold; hurried for a diamond), a lever that opens the gate below it, a cannon that
	/// breaks the rock below it and a push that moves the rock below it one step on; past the road's
	/// end a transmit takes the role to its exit below the riddle. A won trial
	/// fight offers three of the blue relics 2501-2503 once, and the pub's node, once a hero is
	/// taken, leads on to the way on. A role of level 60 back after ten days takes the welcome
	/// back's first reward (100 diamonds), its sign day 1 (100 gold) and its daily reward.
	/// </summary>
	[Collection("Server")]
	public class AdventuresEventsTests
	{
		private readonly ServerFixture server;

		public AdventuresEventsTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>A node of chapter 1's map 1, as the node records are keyed.</summary>
		private static string Node(int x, int y) => RadixHelper.UID(100100000000L + x * 10000 + y);

		private static DData At(int x, int y) => new DData("TriggerPos", x * 10000 + y);

		private static DData Walk(TestClient role, int x)
		{
			return role.Command(6122, new DData("Node", x * 10000 + 1));
		}

		[Fact]
		public void TheSecretMapsEventsPayOnceOnTheirRightInput()
		{
			using TestClient role = this.server.Login();
			role.Command(6121, new DData("Chapter", 1));
			Assert.Equal("Data_Error", role.Refused(6134, new DData("TriggerPos", 30002, "index", 2)));
			Walk(role, 2);
			Walk(role, 3);
			Assert.True(role.Command(6134, new DData("TriggerPos", 30002, "index", 1)).QueryBoolean("isFail"));
			Assert.Equal(30, role.Command(6134, new DData("TriggerPos", 30002, "index", 2)).QueryData("bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Data_Error", role.Refused(6134, new DData("TriggerPos", 30002, "index", 2)));

			Walk(role, 4);
			Assert.Equal("NotEnough_Item", role.Refused(6132, At(4, 2)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 2525, "count", 1) }));
			Assert.Equal(40, role.Command(6132, At(4, 2)).QueryData("_bonus").QueryData("g9").QueryInt("Num"));

			Walk(role, 5);
			Assert.Equal(7, role.Command(6135, At(5, 2)).QueryData("_update").QueryData("smapnode").QueryData(Node(5, 3)).QueryInt("st"));

			Walk(role, 6);
			Assert.True(role.Command(6136, new DData("TriggerPos", 60002, "Percent", -1f)).QueryBoolean("isFail"));
			Assert.Equal(50, role.Command(6136, new DData("TriggerPos", 60002, "Percent", 0.5f)).QueryData("bonus").QueryData("g9").QueryInt("Num"));
			role.AssertNoError();
		}

		[Fact]
		public void ADigIsPaidWhenHurriedAndALeverACannonAndAPushChangeTheNodesBelowThem()
		{
			using TestClient role = this.server.Login();
			role.Command(6121, new DData("Chapter", 1));
			for (int x = 2; x <= 7; x++)
				Walk(role, x);
			Assert.True(role.Command(6124, At(7, 2)).QueryData("_update").QueryData("smapassign").ContainsKey(Node(7, 2)));
			DData iid = new DData("IID", 100100070002L);
			Assert.Equal("Data_Error", role.Refused(6126, iid));
			Assert.Equal("NotEnough_Item", role.Refused(6125, new DData("IID", 100100070002L, "IsQuick", true)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 1) }));
			role.Command(6125, new DData("IID", 100100070002L, "IsQuick", true));
			Assert.Equal(60, role.Command(6126, iid).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.Equal("Data_Error", role.Refused(6126, iid));

			Walk(role, 8);
			Assert.Equal(1, role.Command(6137, At(8, 2)).QueryData("_update").QueryData("smapnode").QueryData(Node(8, 3)).QueryInt("l"));
			Walk(role, 9);
			Assert.Equal(99, role.Command(6138, At(9, 2)).QueryData("_update").QueryData("smapnode").QueryData(Node(9, 3)).QueryInt("st"));
			Walk(role, 10);
			DData pushed = role.Command(6133, At(10, 2)).QueryData("_update").QueryData("smapnode");
			Assert.Equal(20, pushed.QueryData(Node(10, 3)).QueryInt("cfg"));
			Assert.Equal(2512, pushed.QueryData(Node(11, 3)).QueryInt("cfg"));
			role.AssertNoError();
		}

		[Fact]
		public void ATransmitTakesTheRoleFromTheRoadsEndToItsExitAndOnFromThere()
		{
			using TestClient role = this.server.Login();
			role.Command(6121, new DData("Chapter", 1));
			for (int x = 2; x <= 11; x++)
				Walk(role, x);
			Assert.Equal("Data_Error", role.Refused(6122, new DData("Node", 30002)));
			Assert.Equal(30003, role.Command(6123, new DData("Node", 30003)).QueryData("_update").QueryData("smap").QueryInt("pos"));
			Assert.Equal(30002, role.Command(6122, new DData("Node", 30002)).QueryData("_update").QueryData("smap").QueryInt("pos"));
			Assert.Equal("Data_Error", role.Refused(6123, new DData("Node", 0)));
			role.AssertNoError();
		}

		[Fact]
		public void AWonTrialFightOffersARelicOnceAndThePubsNodeLeadsOn()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 73));
			role.Command(6400);
			Assert.Equal("Trial_No_Rewains", role.Refused(6411, new DData("index", 0)));
			role.Command(6408, new DData("nodeId", 2, "type", 1));
			role.Command(6401);
			role.Command(6402, new DData("isWin", true, "playerData", new DData(), "enemyData", new DData(), "teamNo", 32));
			int relic = Assert.Single(role.Command(6411, new DData("index", 0)).QueryData("_update").QueryData("trial").QueryIntList("Remains"));
			Assert.InRange(relic, 2501, 2503);
			Assert.Equal("Trial_No_Rewains", role.Refused(6411, new DData("index", 1)));

			role.Command(6410, new DData("nodeId", 3));
			role.Command(6409, new DData("nodeId", 2));
			role.Command(6409, new DData("nodeId", 2, "isExit", true));
			Assert.Equal("Trial_Unreachable", role.Refused(6410, new DData("nodeId", 5)));
			role.Command(6403, new DData("nodeId", 3, "index", 0));
			Assert.Equal(3, role.Command(6410, new DData("nodeId", 5)).QueryData("_update").QueryData("trial").QueryInt("isy"));
			role.AssertNoError();
		}

		[Fact]
		public void ARoleOfLevelSixtyBackAfterTenDaysTakesTheWelcomeBacksRewards()
		{
			// On a server of its own: ten days' shift runs every timed job of the server.
			using TestServer own = new TestServer(2, 11);
			string account;
			using (TestClient first = own.Login())
			{
				account = first.Account;
				first.Gm("unit_oper", new DData("type", "castle_lv", "lv", 60));
				Assert.False(first.Command(9550).ContainsKey("bonus"));
			}
			using TestClient role = own.Login(account);
			Assert.Equal("Data_Error", role.Refused(9551, new DData("id", 2588, "day", 1)));
			role.Gm("shift_time", new DData("value", 864000));
			try
			{
				role.Push(6, push => push.QueryData("_update").ContainsKey("daily"));
				Assert.Equal(100, role.Command(9550).QueryData("bonus").QueryData("ga").QueryInt("Num"));
				Assert.False(role.Command(9550).ContainsKey("bonus"));
				Assert.Equal("Data_Error", role.Refused(9551, new DData("id", 2588, "day", 2)));
				Assert.Equal(100, role.Command(9551, new DData("id", 2588, "day", 1)).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
				Assert.Equal("Data_Error", role.Refused(9551, new DData("id", 2588, "day", 1)));
				Assert.True(role.Command(9552, new DData("id", 2594)).QueryData("_bonus").QueryData("g9").QueryInt("Num") > 0);
				Assert.False(role.Command(9552, new DData("id", 2594)).ContainsKey("_bonus"));
			}
			finally
			{
				role.Gm("shift_time", new DData("value", 0));
			}
			role.AssertNoError();
		}
	}
}
