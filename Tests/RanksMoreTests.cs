using System.Collections.Generic;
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
	/// once. A role's own team power counts its heroes as a fight does and is its max power; the
	/// castle peak's regions are worshipped once, its god grown a level and its first region's
	/// reward taken, and its first task's after a win.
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

		[Fact]
		public void ARolesPowerCountsItsHeroesAndTheCastlePeakIsWorshippedGrownAndRewarded()
		{
			// On a server of its own, its clock moved to the next day's 10:00: the castle peak settles
			// its day from 21:00 to 21:10, when it matches no one.
			using TestServer own = new TestServer(2, 11);
			own.ShiftTo(DateMgr.Game.GetDayStartTime() + 86400 + 10 * 3600);
			using TestClient role = own.Login();
			// the main team's swordsman counts 1000 hp and 5 * 100 attack, as in a fight
			Assert.Equal(1500, role.Push(5, p => p.ContainsKey("_power")).QueryLong("_power"));
			// and raised the role's max power, which the power board reads
			Assert.Equal(1500, role.Entry.QueryData("role").QueryData("fi").QueryLong("mpw"));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 98));
			role.Command(3004, new DData("teamType", 112));
			Assert.Equal(100, role.Command(8005, new DData("region", 1)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("CastlePeak_No_Worship", role.Refused(8005, new DData("region", 1)));
			// the other six regions
			Assert.Equal(700, role.Command(8028).QueryData("_update").QueryData("profile").QueryLong("gold"));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1131, "count", 1) }));
			Assert.Equal(1, role.Command(8006).QueryData("_update").QueryData("castlepeak").QueryInt("p3"));
			Assert.Equal("Data_Error", role.Refused(8006));
			// a role starts in region 1, whose reward it takes once; the task needs a place in it
			Assert.Equal(700, role.Command(8007, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(8007, new DData("id", 1)));
			DData task = new DData("id", 1, "task", true);
			Assert.Equal("Activity_NotFinish", role.Refused(8007, task));

			role.Command(8001, new DData("actorId", 10001L, "region", 1, "score", 1));
			bool win = role.Command(8002).QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin");
			if (win)
				Assert.Equal(800, role.Command(8007, task).QueryData("_update").QueryData("profile").QueryLong("gold"));
			else
				Assert.Equal("Activity_NotFinish", role.Refused(8007, task));
			role.AssertNoError();
		}
	}
}
