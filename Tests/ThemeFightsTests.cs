using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The themes' fights, through the client on the shared test server, with the shipped rows,
	/// each theme open 2020-2038: the exercises (theme 2575 of the exercise kind 75; exercise 1
	/// pays 100 gold once won, and the reward for all exercises done 50 gold once), the tohno tower
	/// 3121 (level 1, a goblin in `TohnoTowerChapter`: its three stars pay 100 gold each, and a
	/// full-star level is swept for 50 gold) and the hero play 3122 (its start gives hero 14005 to
	/// team 33, which fights chapter 1 against a goblin, `ThemeHeroMonsterConfig` group 1).
	/// </summary>
	[Collection("Server")]
	public class ThemeFightsTests
	{
		private readonly ServerFixture server;

		public ThemeFightsTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheExercisesTheTohnoTowerAndTheHeroPlayAreFoughtAndPaid()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(6600, new DData("configId", 9)));
			role.Command(6600, new DData("configId", 1));
			Assert.Equal(100, role.Command(6601, new DData("configId", 1, "isWin", true)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(150, role.Command(6602, new DData("configId", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.False(role.Command(6602, new DData("configId", 1)).QueryData("_update").ContainsKey("profile"));

			Assert.Equal("Data_Error", role.Refused(1421, new DData("id", 3121, "no", 2)));
			Assert.Equal("Theme_TohnoTower_NoFullStar", role.Refused(1424, new DData("id", 3121, "no", 1)));
			role.Command(1421, new DData("id", 3121, "no", 1));
			DData won = role.Command(1422, new DData("id", 3121, "no", 1, "isWin", true, "B", 7, "gm", true));
			Assert.Equal(450, won.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(500, role.Command(1424, new DData("id", 3121, "no", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));

			role.Command(1458, new DData("id", 3122, "no", 1));
			Assert.Equal(1, role.Command(1459, new DData("id", 3122, "no", 1, "isWin", true)).QueryData("_update").QueryData("theme").QueryData("3122").QueryInt("pv"));
			// The last chapter won takes the play's hero back, so the team is empty.
			Assert.Equal("Team_Cant_Empty", role.Refused(1458, new DData("id", 3122, "no", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void TheTohnoTowerAndTheHeroPlayAreFoughtOnTheServerThroughTheirJumps()
		{
			using TestClient role = this.server.Login();
			long seed = role.Command(1421, new DData("id", 3121, "no", 1)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(1423, new DData("id", 3121, "no", 1, "seed", seed + 1)));
			Assert.Equal(4, role.Command(1423, new DData("id", 3121, "no", 1, "seed", seed)).QueryData("resultDb").QueryInt("state"));
			Assert.True(role.Command(1422, new DData("id", 3121, "no", 1, "isWin", true, "B", 1, "isJump", true)).QueryBoolean("isWin"));

			role.Gm("role_oper", new DData("type", "unlock_system", "id", 123));
			seed = role.Command(1458, new DData("id", 3122, "no", 1)).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(1493, new DData("id", 3122, "no", 1, "seed", seed + 1)));
			Assert.True(role.Command(1493, new DData("id", 3122, "no", 1, "seed", seed)).ContainsKey("resultDb"));
			role.AssertNoError();
		}
	}
}
