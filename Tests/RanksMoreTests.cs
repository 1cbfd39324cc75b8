using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More of the ranks and arenas on the shared test server: a ladder fight between two roles
	/// that the server runs (the jump fight) counts each side's power from AttrPowerConfig, so its
	/// first move is decided without an error, and a robot opponent's team is made of shipped
	/// units (LadderRobot, CommonConfig's robot army, armor and turret); the ladder board (9) is
	/// worshipped once a day for its 10 diamonds, a board without worship refused; a power set by
	/// GM reaches the power board's (7) first server achievement, whose 100 gold each role takes
	/// once.
	/// </summary>
	[Collection("Server")]
	public class RanksMoreTests
	{
		private readonly ServerFixture server;

		public RanksMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AServerRunLadderFightCountsBothTeamsPowerAndTheLadderBoardIsWorshippedOnce()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			foreach (TestClient role in new[] { a, b })
			{
				role.Gm("role_oper", new DData("type", "unlock_system", "id", 16));
				role.Gm("ladder_oper", new DData("type", "set_score", "value", 3500));
			}
			// a new match (three seconds after the last) finds the other role at the new score
			System.Threading.Thread.Sleep(3100);
			Assert.Contains(b.Command(1622).QueryDataList("players"), p => p.QueryLong("actorId") == a.ActorId);
			DData fought = b.Command(1630, new DData("actorId", a.ActorId));
			// castle 5000 hp is no hero; the swordsman counts 1000 hp and 5 * 100 attack
			Assert.Equal(1500, fought.QueryData("resultDb").QueryLong("power"));
			b.AssertNoError();

			Assert.Equal(10, b.Command(1606, new DData("type", 9)).QueryData("_update").QueryData("profile").QueryLong("diamond"));
			Assert.Equal("Rank_Worshiped_Players", b.Refused(1606, new DData("type", 9)));
			Assert.Equal("", b.Refused(1606, new DData("type", 8)));
			b.AssertNoError();
		}

		[Fact]
		public void ALadderRobotIsFoughtByTheServerAndItsTeamIsMadeOfShippedUnits()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 16));
			System.Threading.Thread.Sleep(3100);
			DData robot = role.Command(1622).QueryDataList("players").Find(p => p.QueryBoolean("isRobot"));
			DData fought = role.Command(1630, new DData("actorId", robot.QueryLong("actorId")));
			// the robot's team: castle, one guard and the army, armor and turret of CommonConfig
			Assert.Equal(5, fought.QueryData("opponent").QueryData("team").QueryDataList("SlotInfos").Count);
			// the fight's seed decides it: a win raises the score, a loss does not
			bool win = fought.QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin");
			Assert.Equal(win, fought.QueryData("records").QueryData("data").QueryData("1").QueryInt("p1") > 0);
			role.AssertNoError();
		}

		[Fact]
		public void ThePowerBoardsFirstServerAchievementPaysEachRoleOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10)));
			System.Threading.Thread.Sleep(500);
			Assert.Equal(100, role.Command(1608, new DData("type", 7, "no", 1)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Reward_Received", role.Refused(1608, new DData("type", 7, "no", 1)));
			Assert.Equal("Reward_NotRecord", role.Refused(1608, new DData("type", 7, "no", 2)));

			// another role takes the achievement the first reached by the claim of all
			using TestClient other = this.server.Login();
			Assert.Equal(100, other.Command(1609, new DData("type", 7)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			role.AssertNoError();
			other.AssertNoError();
		}
	}
}
