using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Chapter stages, quick exploration, draws and daily tasks of a role, through the client on the
	/// shared test server, with the shipped rows: three chapters of five stages (stage 1 of chapter
	/// 1 pays 101 gold, each stage sends one goblin 21001), one explore row (gold each minute), the
	/// normal draw's weights, a daily task for one normal draw (20 active) and an active reward of
	/// 500 gold at 20 active.
	/// </summary>
	[Collection("Server")]
	public class ChaptersTests
	{
		private readonly ServerFixture server;

		public ChaptersTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AStageIsBalancedAnIdleRewardTakenADrawMadeAndItsDailyTaskPaid()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 2, 5, 26 }));

			Assert.True(role.Command(5001).QueryLong("seed") != 0);
			DData won = role.Command(5003, new DData("level", 1, "isWin", true));
			Assert.Equal(2, won.QueryData("_update").QueryData("profile").QueryInt("blevel"));
			Assert.Equal(101L, won.QueryData("bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
			Assert.Equal("Battle_NotMatch", role.Refused(5003, new DData("level", 1, "isWin", true)));

			Assert.Equal(221, role.Command(6103).QueryData("_update").QueryData("profile").QueryInt("gold"));

			DData drawn = role.Command(6058, new DData("num", 1));
			Assert.Single(drawn.QueryIntList("cards"));
			Assert.Equal("Draw_NotEnough_Token", role.Refused(6058, new DData("num", 10)));

			Assert.Equal(20, role.Command(6071).QueryData("_update").QueryData("daily").QueryInt("p6"));
			Assert.Equal(721, role.Command(6072).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		/// <summary>
		/// A daily task pays its active only once its progress reaches its value, and the active
		/// reward only once the active reaches its requirement.
		/// </summary>
		[Fact]
		public void ADailyTaskPaysOnlyWhenDoneAndTheActiveRewardOnlyAtItsRequirement()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 2));

			Assert.False(role.Command(6071).QueryData("_update").ContainsKey("daily"));
			Assert.Equal("Data_Error", role.Refused(6072));
			role.Command(6058, new DData("num", 1));
			Assert.Equal(20, role.Command(6071).QueryData("_update").QueryData("daily").QueryInt("p6"));
			Assert.Equal(500, role.Command(6072).QueryData("_update").QueryData("profile").QueryInt("gold"));
		}

		/// <summary>
		/// A jumped stage (chapter 3) is fought on the server: the goblin walks in and our guard
		/// (the swordsman, ranged from the castle) cuts it down, so the stage is won (state 4) long
		/// before its 180 s (900 frames) run out. A ground enemy stands on no castle floor (0) and
		/// must still be a target, and a stage of plain monsters is the kind (Attack) that killing
		/// every enemy wins.
		/// </summary>
		[Fact]
		public void AJumpedStageIsFoughtOnTheServerToItsEnd()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "jump_maplevel", "level", 11));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 6));
			long seed = role.Command(5001).QueryLong("seed");

			DData result = role.Command(5002, new DData("level", 1, "seed", seed)).QueryData("resultDb");
			Assert.InRange(result.QueryInt("frame"), 1, 899);
			Assert.Equal(4, result.QueryInt("state"));
			Assert.Equal(1, result.QueryInt("enemyDieNum"));
		}
	}
}
