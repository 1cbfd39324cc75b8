using System.Collections.Generic;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The side modes a role plays alone, through the client on the shared test server, with the
	/// shipped rows: tohno's chapter 1 of twelve levels (each star pays 10 gold, 3 stars of the
	/// chapter pay 10 diamonds, a sweep of a full chapter pays 100 gold), the hero poetry's first
	/// poem (hero 14005, one level of one goblin, its chapter reward 100 gold) and the diamond
	/// adventure's first level (a walk, a wheel, a box and a fight paying 10 diamonds), which is
	/// open on Mondays from noon only.
	/// </summary>
	[Collection("Server")]
	public class AdventuresTohnoPoetryTests
	{
		private readonly ServerFixture server;

		public AdventuresTohnoPoetryTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TohnoLevelsAreWonForStarsAndTheStarRewardIsTakenOnce()
		{
			using TestClient role = this.server.Login();
			// A level opens once the one before it has a star.
			Assert.Equal("Battle_NotMatch", role.Refused(6950, new DData("id", 2)));
			role.Command(6950, new DData("id", 1));
			DData won = role.Command(6951, new DData("id", 1, "isWin", true, "B", 7, "gm", true));
			Assert.Equal(30, won.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(10, role.Command(6952, new DData("chapter", 1)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.False(role.Command(6952, new DData("chapter", 1)).QueryData("_update").ContainsKey("profile"));

			// Level 2 is fought through its jump (unlock 111), the fight run on the server.
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 111));
			long seed = role.Command(6950, new DData("id", 2)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(6954, new DData("id", 2, "seed", seed + 1)));
			Assert.Equal(4, role.Command(6954, new DData("id", 2, "seed", seed)).QueryData("resultDb").QueryInt("state"));
			DData jumped = role.Command(6951, new DData("id", 2, "isWin", true, "B", 7, "isJump", true));
			Assert.Equal(60, jumped.QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		[Fact]
		public void AFullTohnoChapterIsSweptForDiamondsAfterTheFreeSweep()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(6953, new DData("id", 1)));
			role.Gm("role_oper", new DData("type", "tohnowin"));
			Assert.Equal(100, role.Command(6953, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			// The second sweep of the day costs 10 diamonds.
			Assert.Equal("NotEnough_Diamond", role.Refused(6953, new DData("id", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 10) }));
			DData swept = role.Command(6953, new DData("id", 1)).QueryData("_update");
			Assert.Equal(0, swept.QueryData("profile").QueryInt("diamond"));
			Assert.Equal(2, swept.QueryData("tohno").QueryInt("p1"));
		}

		[Fact]
		public void TheHeroPoetryHeroIsGivenAndItsLevelWonThroughTheJump()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(9000, new DData("id", 9)));
			role.Command(9000, new DData("id", 1));
			role.Command(9005, new DData("id", 1));
			Assert.Equal("Data_Error", role.Refused(9004, new DData("id", 1, "chapter", 1)));
			DData start = role.Command(9001, new DData("id", 1, "isJump", true));
			Assert.Equal(4, start.QueryData("resultDb").QueryInt("state"));
			DData balanced = role.Command(9002, new DData("id", 1, "isJump", true, "isWin", true));
			Assert.True(balanced.QueryBoolean("isWin"));
			Assert.Equal(50, balanced.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Data_Error", role.Refused(9001, new DData("id", 1)));
			Assert.Equal(150, role.Command(9004, new DData("id", 1, "chapter", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}
	}
}
