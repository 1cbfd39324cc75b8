using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Expeditions: an abyss run (levels fought against robot copies of the role's arena lineup,
	/// a boon chosen after each won level, level and star boxes, a daily reset).
	/// </summary>
	[Collection("Server")]
	public class ExpeditionsTests
	{
		private readonly ServerFixture server;

		public ExpeditionsTests(ServerFixture server)
		{
			this.server = server;
		}

		private static TestClient AbyssRole(ServerFixture server)
		{
			TestClient role = server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 135));
			Assert.Equal(3, role.Command(8870).QueryDataList("teams").Count);
			return role;
		}

		/// <summary>
		/// Three levels won (the tester's GM fight result) each offer a boon; the third opens the
		/// first level box, once; one star opens the star box (100 gold); a chosen spell is taken
		/// up; the day's one reset starts the run again at level 1.
		/// </summary>
		[Fact]
		public void AnAbyssRunIsStartedWonLevelByLevelRewardedAndReset()
		{
			using TestClient role = AbyssRole(this.server);
			Assert.Equal("Data_Error", role.Refused(8871, new DData("level", 2, "no", 1)));
			List<int> spells = null;
			for (int level = 1; level <= 3; level++)
			{
				role.Command(8871, new DData("level", level, "no", 1));
				DData won = role.Command(8873, new DData("level", level, "no", 1, "isWin", true, "gm", true));
				Assert.Equal(level + 1, won.QueryData("_update").QueryData("abyss").QueryInt("level"));
				if (level < 3)
				{
					spells = role.Command(8879, new DData("no", 0)).QueryData("_update").QueryData("abyss").QueryIntList("p8") ?? spells;
					role.Command(8870);
				}
			}
			// One box opened, of a type (0 or 1) drawn at random.
			Assert.InRange(Assert.Single(role.Command(8874).QueryData("_update").QueryData("abyss").QueryIntList("p13")), 0, 1);
			Assert.Equal("Data_Error", role.Refused(8874));
			Assert.Equal(100, role.Command(8880).QueryData("_update").QueryData("profile").QueryInt("gold"));
			if (spells != null)
			{
				role.Command(8876, new DData("spellId", spells[0]));
			}
			Assert.Equal("Data_Error", role.Refused(8876, new DData("spellId", 1)));
			Assert.Equal(1, role.Command(8877).QueryData("_update").QueryData("abyss").QueryInt("level"));
			Assert.Equal("Abyss_Reset_NoTimes", role.Refused(8877));
			role.AssertNoError();
		}

		/// <summary>
		/// A jumped level is fought on the server, and its balance takes the server's result: the
		/// other result is refused.
		/// </summary>
		[Fact]
		public void AJumpedAbyssLevelIsBalancedAsTheServerFoughtIt()
		{
			using TestClient role = AbyssRole(this.server);
			long seed = role.Command(8871, new DData("level", 1, "no", 2)).QueryLong("seed");
			DData result = role.Command(8872, new DData("no", 2, "seed", seed)).QueryData("resultDb");
			bool isWin = result.QueryData("damageCount").QueryBoolean("iswin");
			Assert.Equal("Battle_NotMatch", role.Refused(8873, new DData("level", 1, "no", 2, "isJump", true, "isWin", !isWin)));
		}

		/// <summary>
		/// A glory journey is set up with three enemies in its first column; a swept node pays its
		/// column's gold and opens the next column; a node out of reach is refused; a reset, paid
		/// in diamonds after the first, sets the journey up again.
		/// </summary>
		[Fact]
		public void AGloryJourneyIsStartedAdvancedRewardedAndReset()
		{
			using TestClient role = this.server.Login();
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 10000)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 132));
			Assert.Equal(3, role.Command(8858).QueryData("_update").QueryData("gjnode").Count);
			Assert.Equal("Data_Error", role.Refused(8851, new DData("no", 5)));

			DData swept = role.Command(8851, new DData("no", 1, "isSweep", true)).QueryData("_update");
			Assert.Equal(10, swept.QueryData("profile").QueryInt("gold"));
			Assert.True(swept.QueryData("gjnode").ContainsKey("4"));

			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 500) }));
			DData reset = role.Command(8853).QueryData("_update");
			Assert.Equal(0, reset.QueryData("profile").QueryInt("diamond"));
			Assert.NotNull(reset.QueryData("gjnode").QueryData("1"));
			role.AssertNoError();
		}
	}
}
