using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The themes the cross server shares, through the client on the shared test server: the theme
	/// boss 3301 runs in seven-day rounds from 2020 (two three-day stages, then a rest day). The
	/// zone's module holds the server's damage; a fight with the main team adds the role's damage to
	/// it, and the first of the boss's two phases felled pays 100 gold, then each sweep pays the
	/// same, three fights a stage.
	/// </summary>
	[Collection("Server")]
	public class ThemeZoneTests
	{
		private readonly ServerFixture server;

		public ThemeZoneTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheThemeBossIsFoughtAgainstTheZonesDamageThenSweptThreeTimesAStage()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(1431, new DData("id", 9999)));
			Assert.Equal("Daily_Boss_CantSweep", role.Refused(1432, new DData("id", 3301)));
			Assert.Equal("Data_Error", role.Refused(1433, new DData("id", 3301, "isFill", true)));
			role.Command(1434, new DData("id", 3301));
			// The round's rest day and each stage's last ten minutes have no fight.
			long offset = (DateMgr.Game.Now - 1577836800L) % (7 * 86400);
			if (offset % (3 * 86400) >= 3 * 86400 - 600 || offset >= 6 * 86400)
			{
				Assert.Contains(role.Refused(1431, new DData("id", 3301)), new[] { "Daily_Boss_NoOpen", "Daily_Boss_Finish" });
				role.AssertNoError();
				return;
			}
			DData fought = role.Command(1431, new DData("id", 3301));
			DData boss = fought.QueryData("_update").QueryData("theme").QueryData("3301");
			Assert.Equal(1, boss.QueryInt("p2"));
			Assert.True(boss.QueryLong("p6") > boss.QueryLong("p1"));
			Assert.Equal(100, fought.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(200, role.Command(1432, new DData("id", 3301)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.Command(1432, new DData("id", 3301));
			Assert.Equal("Daily_Boss_Challenged", role.Refused(1432, new DData("id", 3301)));
			role.AssertNoError();
		}
	}
}
