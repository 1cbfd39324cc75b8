using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The ladder through the client path on the shared test server: roles join by the ladder's
	/// unlock (16), are matched, load an opponent and balance the fight, and the ladder board (rank
	/// type 9) shows the scores; an opponent the match did not give, and the challenge tokens a role
	/// buys. Robot opponents are fought in RanksMoreTests.
	/// </summary>
	[Collection("Server")]
	public class LadderTests
	{
		private readonly ServerFixture server;

		public LadderTests(ServerFixture server)
		{
			this.server = server;
		}

		private static List<DData> Players(DData answer) => answer.QueryDataList("players");

		/// <summary>
		/// Joins by the ladder's unlock, at a score of this test's own, so that the ladder's match
		/// finds this test's roles among those that other tests leave on the board.
		/// </summary>
		private static void Join(TestClient role, int score)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 16));
			role.Gm("ladder_oper", new DData("type", "set_score", "value", score));
		}

		/// <summary>
		/// Loads a matched opponent and balances the fight as the client saw it.
		/// </summary>
		private static DData Fight(TestClient role, long opponent, bool win)
		{
			Assert.True(role.Command(1624, new DData("actorId", opponent)).QueryLong("seed") != 0);
			return role.Command(1626, new DData("isWin", win));
		}

		[Fact]
		public void ARoleBeatsAMatchedRoleAndTheLadderBoardShowsBothNewScores()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Join(a, 3000);
			Join(b, 3000);
			// a new match (three seconds after the last) finds the other role at the new score
			System.Threading.Thread.Sleep(3100);
			Assert.Contains(Players(b.Command(1622)), p => p.QueryLong("actorId") == a.ActorId);

			Assert.Equal(100, Fight(b, a.ActorId, true).QueryData("_update").QueryData("profile").QueryLong("gold"));
			// Without a loaded opponent there is nothing to balance.
			Assert.Equal("Data_Error", b.Refused(1626, new DData("isWin", true)));

			RankMember[] board = b.Command(1601, new DData("type", 9, "from", 1, "count", 50)).Query<RankMember[]>("list");
			RankMember winner = board.Single(m => m.Guid == RadixHelper.UID(b.ActorId));
			RankMember loser = board.Single(m => m.Guid == RadixHelper.UID(a.ActorId));
			Assert.Equal(3030, winner.Score);
			Assert.Equal(2970, loser.Score);
			Assert.True(winner.Rank < loser.Rank);
			Assert.Equal(winner.Rank, b.Command(1604, new DData("type", 9, "guid", RadixHelper.UID(b.ActorId))).QueryInt("rank"));
			b.AssertNoError();
		}

		[Fact]
		public void AnOpponentNotMatchedIsNotLoadedAndAChallengeTokenCostsTwentyDiamonds()
		{
			using TestClient role = this.server.Login();
			Join(role, 1000);
			DData expired = role.Command(1624, new DData("actorId", 1L));
			Assert.True(expired.QueryBoolean("expired"));
			Assert.Equal(5, Players(expired).Count);
			Assert.Equal("Data_Error", role.Refused(1626, new DData("isWin", true)));

			Assert.Equal("Ladder_Challenge_NoEnough", role.Refused(1629, new DData("Amount", 0)));
			Assert.Equal("NotEnough_Diamond", role.Refused(1629, new DData("Amount", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 20) }));
			DData bought = role.Command(1629, new DData("Amount", 1)).QueryData("_update");
			Assert.Equal(0, bought.QueryData("profile").QueryLong("diamond"));
			Assert.Contains(bought.QueryData("items").Values, item => item is DData d && d.QueryInt("ClassId") == 1217 && d.QueryInt("num") == 1);
			role.AssertNoError();
		}
	}
}
