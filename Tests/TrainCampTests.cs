using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The castle train camp (message 8100, the train services 11-20) through the client on the
	/// shared test server: a new role belongs to service 11 (its level is under the first train
	/// level); the area puts it in a camp on join (8101), and keeps its training, which the role
	/// keeps too (traincamp p3 the start, p4 the seat). A training just started is protected, so
	/// another role of the camp can't load it as an opponent.
	/// </summary>
	[Collection("Server")]
	public class TrainCampTests
	{
		private readonly ServerFixture server;

		public TrainCampTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ARoleJoinsTheTrainCampViewsItsRoomAndTrains()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("CastleTrainCamp_NoJoin", role.Refused(8104));

			DData joined = role.Command(8101);
			DData camp = joined.QueryData("_update").QueryData("traincamp");
			Assert.Equal(11, camp.QueryInt("p1"));
			Assert.True(joined.QueryInt("camp") > 0);
			Assert.Equal(joined.QueryInt("camp"), camp.QueryInt("p2"));
			Assert.Equal(7, ((System.Collections.IEnumerable)role.Command(8102, new DData("room", 1))["data"]).Cast<AreaTrainRole>().Count());

			DData started = role.Command(8104);
			long time = started.QueryLong("time");
			Assert.True(time > 0);
			Assert.Equal(time, started.QueryData("_update").QueryData("traincamp").QueryLong("p3"));
			Assert.Null(role.Command(8105).QueryData("_update").QueryData("traincamp").Query("p3"));
			role.AssertNoError();
		}

		[Fact]
		public void ARoleJustTrainingOnASeatCantBeLoadedAsAnOpponent()
		{
			using TestClient defender = this.server.Login();
			using TestClient attacker = this.server.Login();
			defender.Command(8101);
			attacker.Command(8101);
			AreaTrainRole empty = ((System.Collections.IEnumerable)defender.Command(8111)["list"]).Cast<AreaTrainRole>().First();
			DData seat = defender.Command(8103, new DData("room", empty.Room, "no", empty.Index));
			Assert.Equal((empty.Room << 4) | empty.Index, seat.QueryData("_update").QueryData("traincamp").QueryInt("p4"));

			Assert.Equal("CastleTrainCamp_Protect", attacker.Refused(8107, new DData("target", defender.ActorId)));
			Assert.Equal("Battle_Data_Expired", attacker.Refused(8108, new DData("sign", true)));
			defender.Command(8105);
			defender.AssertNoError();
		}

		[Fact]
		public void AStopPaysTheSeatsScoreAndFruitAsItems()
		{
			// On a server of its own: the shift would put off the shared server's timers.
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();
			role.Command(8101);
			AreaTrainRole empty = ((System.Collections.IEnumerable)role.Command(8111)["list"]).Cast<AreaTrainRole>().First();
			role.Command(8103, new DData("room", empty.Room, "no", empty.Index));
			// A seat of service 11 pays 1 score and 1 fruit a minute: ten minutes on, a stop pays 10 each.
			role.Gm("shift_time", new DData("value", 600));
			try
			{
				DData items = role.Command(8105).QueryData("_update").QueryData("items");
				Assert.Equal(10, items.QueryData(RadixHelper.UID(1135)).QueryInt("num"));
				Assert.Equal(10, items.QueryData(RadixHelper.UID(1136)).QueryInt("num"));
			}
			finally
			{
				role.Gm("shift_time", new DData("value", 0));
			}
			role.AssertNoError();
		}

		[Fact]
		public void ALowDrawTakesItsScoreGivesARowAndOpensTheFirstBox()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotEnough_Item", role.Refused(8115));
			Assert.Equal("Data_Error", role.Refused(8117, new DData("no", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1135, "count", 10) }));
			Assert.Equal("Data_Error", role.Refused(8115, new DData("num", 3)));

			// The low rows: 1 pays 100 gold, 2 500 gold, 3 (the grand prize) 50 diamonds.
			DData drawn = role.Command(8115);
			int id = Assert.Single(drawn.QueryIntArray("ids"));
			DData bonus = drawn.QueryData("_bonus").QueryData(RadixHelper.UID(id == 3 ? 1002 : 1001));
			Assert.Equal(id == 3 ? 50L : id == 1 ? 100L : 500L, bonus.QueryLong("Num"));
			Assert.Equal("NotEnough_Item", role.Refused(8115));

			// A draw is a point of the low bounty: box 1 (1 point) opens once, box 2 (5 points) not yet.
			Assert.Equal("Data_Error", role.Refused(8117, new DData("no", 2)));
			Assert.Equal(100L, role.Command(8117, new DData("no", 1)).QueryData("_bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
			Assert.Equal("Reward_Received", role.Refused(8117, new DData("no", 1)));
			role.AssertNoError();
		}
	}
}
