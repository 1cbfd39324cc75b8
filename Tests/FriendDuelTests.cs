using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The friend duel (3221) through the client path on the shared test server: a role looks at
	/// another role's duel team, its main team (TeamType.Duel), with the unit the other put in it
	/// and a seed for the fight; a role that is not there is not found. The match team reads (3150,
	/// 3151, 3152) show the team the abyss (unlock 135, started by 8870) stores under the role's
	/// abyss index.
	/// </summary>
	[Collection("Server")]
	public class FriendDuelTests
	{
		private readonly ServerFixture server;

		public FriendDuelTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ARoleSeesTheMainTeamAnotherRoleDuelsWith()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			DData got = a.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 91012, "count", 1) }));
			long turret = 0;
			foreach (var bonus in got.QueryData("_bonus"))
			{
				turret = ((DData)bonus.Value).QueryLong("IID");
			}
			a.Gm("role_oper", new DData("type", "unlock_slots"));
			a.Command(3001, new DData("id", 1, "iid", turret, "slot", 302));

			DData duel = b.Command(3221, new DData("guid", RadixHelper.UID(a.ActorId)));
			DData opponent = duel.QueryData("opponent");
			Assert.Equal(a.ActorId, opponent.QueryLong("ActorId"));
			Assert.NotEqual(0, opponent.QueryLong("seed"));
			Assert.Contains(opponent.QueryData("team").QueryDataList("SlotInfos"), slot => slot.QueryInt("Slot") == 302 && slot.QueryLong("IID") == turret);
			Assert.True(duel.QueryData("figure").ContainsKey("power"));
			// a seed of its own each time, for a new fight
			Assert.NotEqual(opponent.QueryLong("seed"), b.Command(3221, new DData("guid", RadixHelper.UID(a.ActorId))).QueryData("opponent").QueryLong("seed"));

			Assert.Equal("Team_View_Not_Found", b.Refused(3221, new DData("guid", RadixHelper.UID(a.ActorId + 77))));
			a.AssertNoError();
			b.AssertNoError();
		}

		[Fact]
		public void TheMatchTeamTheAbyssStoresIsReadByItsIndex()
		{
			using TestClient role = this.server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 135));
			role.Command(8870);
			string index = "Abyss_" + RadixHelper.UID(role.ActorId);
			Assert.NotNull(role.Command(3151, new DData("index", index)).QueryData("team"));
			// 3150 sends the stored entity's fields: the team under "team"
			Assert.Equal(role.ActorId, role.Command(3150, new DData("index", index)).QueryData("entity").QueryData("team").QueryLong("ActorId"));
			Assert.Null(role.Command(3150, new DData("index", index + "x")).QueryData("entity"));
			Assert.Single(role.Command(3152, new DData("indexs", new List<string> { index })).QueryDataList("teams"));
			Assert.Equal("", role.Refused(3152, new DData("indexs", new List<string>())));
			role.AssertNoError();
		}
	}
}
