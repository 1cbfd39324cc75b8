using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The challenge dungeon through the client on the shared test server, with the shipped rows:
	/// unlock 148, chapter 1's four levels (ChallengeDungeonRewardConfig 1-4: a first reward of 100
	/// gold, a sweep of 50), each level's single stage (three waves, an enemy castle each) and team
	/// stage (one goblin 21001). A level's single stage comes first, then its team stage.
	/// </summary>
	[Collection("Server")]
	public class ChallengeDungeonTests
	{
		private readonly ServerFixture server;

		public ChallengeDungeonTests(ServerFixture server)
		{
			this.server = server;
		}

		private static DData Level(int chapter, int level) => new DData("chapter", chapter, "level", level);

		private static DData Unlocked(TestClient role)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 148));
			return role.Command(9201).QueryData("_update");
		}

		[Fact]
		public void ALevelsSingleStageIsFoughtInTestModeAndItsTeamStageJumpedAndWon()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("ChallengeDungeon_Lock", role.Refused(9200));
			Assert.Equal(3, Unlocked(role).QueryData("teams").Count);
			Assert.Equal(1, role.Command(9200).QueryInt("state"));

			Assert.False(role.Command(9202, Level(1, 1)).QueryBoolean("multi"));
			DData single = role.Command(9204, new DData("chapter", 1, "level", 1, "isWin", true, "gm", true));
			Assert.True(single.QueryData("_update").QueryData("challengedg").QueryBoolean("p3"));
			Assert.Equal(2, role.Command(9200).QueryInt("state"));

			DData started = role.Command(9202, Level(1, 1));
			Assert.True(started.QueryBoolean("multi"));
			DData jumped = role.Command(9203, new DData("chapter", 1, "level", 1, "seed", started.QueryLong("seed")));
			Assert.Equal(4, jumped.QueryData("resultDb").QueryInt("state"));
			DData won = role.Command(9204, new DData("chapter", 1, "level", 1, "isWin", true, "isJump", true));
			Assert.Equal(2, won.QueryData("_update").QueryData("challengedg").QueryInt("p2"));

			Assert.Equal("Battle_NotMatch", role.Refused(9202, Level(1, 1)));
			role.AssertNoError();
		}

		/// <summary>
		/// A cleared level's first reward is paid once, a level not cleared yet pays none, the sweep
		/// pays the last cleared level once a day, and past the last reward row all is complete.
		/// </summary>
		[Fact]
		public void FirstRewardsAndTheSweepPayOnceAndTheLastRowCompletesTheDungeon()
		{
			using TestClient role = this.server.Login();
			Unlocked(role);
			Assert.Equal("Data_Error", role.Refused(9208));
			role.Gm("role_oper", new DData("type", "jump_challengedungeon", "chapter", 1, "level", 3));

			Assert.Equal(100, role.Command(9206, Level(1, 1)).QueryData("bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
			Assert.Equal("Activity_Bonused", role.Refused(9206, Level(1, 1)));
			Assert.Equal("Activity_NotFinish", role.Refused(9206, Level(1, 3)));
			Assert.Equal(50, role.Command(9208).QueryData("bonus").QueryData(RadixHelper.UID(1001)).QueryLong("Num"));
			Assert.Equal("ChallengeDungeon_NoTimes", role.Refused(9208));

			role.Gm("role_oper", new DData("type", "jump_challengedungeon", "chapter", 2, "level", 1));
			Assert.Equal(4, role.Command(9200).QueryInt("state"));
			Assert.Equal("ChallengeDungeon_Complete", role.Refused(9202, Level(2, 1)));
			role.AssertNoError();
		}

		/// <summary>
		/// The team stage takes a partner's challenge team, found by its role; a quick fight is
		/// started, run on the server and settled at once.
		/// </summary>
		[Fact]
		public void ATeamStageTakesAMatchedPartnerAndAQuickFightSettlesAtOnce()
		{
			using TestClient partner = this.server.Login();
			Unlocked(partner);
			using TestClient role = this.server.Login();
			Unlocked(role);
			DData match = new DData("guid", RadixHelper.UID(partner.ActorId));
			Assert.Equal("Data_Error", role.Refused(9205, match));
			role.Command(9202, Level(1, 1));
			role.Command(9204, new DData("chapter", 1, "level", 1, "isWin", true, "gm", true));

			Assert.NotNull(role.Command(9205, match).QueryData("team"));
			Assert.Equal("Team_Query_Null", role.Refused(9205, new DData("guid", RadixHelper.UID(1L))));
			DData quick = role.Command(9207, Level(1, 1));
			Assert.True(quick.QueryBoolean("isWin"));
			Assert.Equal(2, quick.QueryData("_update").QueryData("challengedg").QueryInt("p2"));
			role.AssertNoError();
		}
	}
}
