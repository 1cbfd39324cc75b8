using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The GM commands (message 100) a tester runs on a role in test mode; their refusal in mode 0 is
	/// in ClientLoginTests.
	/// </summary>
	[Collection("Server")]
	public class GmCommandTests
	{
		private readonly ServerFixture server;

		public GmCommandTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ARoleGetsAnItemAndAUnitLevelAndAClockShiftRunsItsDailyReset()
		{
			// On a server of its own: a day's shift runs every timed job of the server (on a Sunday
			// the week's end, after which the shared server's ladder season would be over).
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();
			DData units = role.Entry.QueryData("role").QueryData("units");
			string army = units.Keys.First(k => units.QueryData(k).QueryInt("UnitId") == 91011);

			// Gold (item 1001) goes to the profile.
			DData gold = role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1001, "count", 100) }));
			Assert.Equal(100, gold.QueryData("_update").QueryData("profile").QueryLong("gold"));

			// An army unit's level is capped by the castle's: level 3 needs the castle at 3 first.
			role.Gm("unit_oper", new DData("type", "castle_lv", "lv", 3));
			DData level = role.Gm("unit_oper", new DData("type", "unit_lv", "lv", 9));
			Assert.Equal(3, level.QueryData("_update").QueryData("units").QueryData(army).QueryInt("lv"));

			// A day later the role's daily data renews: the next action on it (the day's broadcast)
			// pushes the new day.
			int day = role.Entry.QueryData("role").QueryData("daily").QueryInt("day");
			role.Gm("shift_time", new DData("value", 86400));
			try
			{
				DData update = role.Push(6, push => push.QueryData("_update").ContainsKey("daily")).QueryData("_update");
				Assert.Equal(day + 1, update.QueryData("daily").QueryInt("day"));
				Assert.Equal(2, update.QueryData("profile").QueryInt("days"));
			}
			finally
			{
				// Value 0 puts the clock back.
				role.Gm("shift_time", new DData("value", 0));
			}
			role.AssertNoError();
		}

		[Fact]
		public void AHerosLevelIsCappedByItsQualityNotByTheCastle()
		{
			using TestClient role = this.server.Login();
			// A unit id given as an item is a new unit.
			DData units = role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 12301, "count", 1) })).QueryData("_update").QueryData("units");
			string hero = units.Keys.Single();
			role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", hero.UID(), "quality", 3));
			// Level 0 is the highest allowed: orange's 20 (UnitQualityConfig), with the castle still at 1.
			DData level = role.Gm("unit_oper", new DData("type", "unit_lv", "iid", hero.UID(), "lv", 0));
			Assert.Equal(20, level.QueryData("_update").QueryData("units").QueryData(hero).QueryInt("lv"));
		}

		[Fact]
		public void ThemesTheDailySignAndTheAdventureAreClearedByGm()
		{
			using TestClient role = this.server.Login();
			// Every theme is stopped and opened again, the red packet theme 3105 too (its packets'
			// table names 3151).
			DData themes = role.Gm("activity_oper", new DData("type", 2)).QueryData("_update").QueryData("theme");
			Assert.True(themes.ContainsKey("3105"));
			// The daily sign-in is activity 14.
			DData sign = role.Gm("repair_data", new DData("module", "dailysign")).QueryData("_update").QueryData("activity");
			Assert.Equal(1, sign.QueryData("14").QueryInt("pv"));
			// The adventure's reset takes the VIP level back and clears the punish activity (3).
			DData adventure = role.Gm("repair_data", new DData("module", "adventure")).QueryData("_update");
			Assert.True(adventure.QueryData("activity").ContainsKey("3"));
			role.AssertNoError();
		}

		[Fact]
		public void TheStressInitTeamsUpRedGuardsAndChargersOnce()
		{
			using TestClient role = this.server.Login();
			DData init = role.Gm("stress_oper", new DData("type", "init", "data", new DData("name", "S" + role.ActorId % 100000000)));
			Assert.Equal(68, init.QueryData("_update").QueryData("fi").QueryInt("lv"));
			// The guard team (33) holds six red guards (slots 101-106) and two red chargers
			// (201-202; the mages 11033/11034 reach red) beside the castle, army, turret and armor.
			using TestClient again = this.server.Server.Login(role.Account);
			DData slots = again.Entry.QueryData("role").QueryData("teams").QueryData("33").QueryData("l");
			Assert.Equal(new[] { "101", "102", "103", "104", "105", "106", "201", "202", "301", "302", "304", "10000" }, slots.Keys.OrderBy(k => int.Parse(k)).ToArray());
			// A second init changes nothing.
			Assert.Empty(role.Gm("stress_oper", new DData("type", "init", "data", new DData("name", "T" + role.ActorId % 100000000))).QueryData("_update"));
			// Every unlock id it probes (0-162) and every top quality it sets has its row.
			role.AssertNoError();
		}

		[Fact]
		public void TheFigureRepairGivesOnlyTheHeadIconsOfHeroesTheRoleGot()
		{
			using TestClient role = this.server.Login();
			// A renamed role (message 1008) that got the Lancer (12301, head icon 30003).
			role.Command(1008, new DData("name", "F" + role.ActorId % 100000000));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 12301, "count", 1) }));
			role.Gm("repair_data", new DData("module", "figure"));
			// Head icon flags are profile words "0e" + word: 30003 is flag 2 of word 0, while
			// 30424 (the DarkinGuard 12424, never got) would be flag 39 of word 6.
			using TestClient again = this.server.Server.Login(role.Account);
			DData profile = again.Entry.QueryData("role").QueryData("profile");
			Assert.Equal(1L, (profile.QueryLong("0e" + RadixHelper.UID(0)) >> 2) & 1);
			Assert.Equal(0L, (profile.QueryLong("0e" + RadixHelper.UID(6)) >> 39) & 1);
		}

		[Fact]
		public void TheAreaTrainResetReachesTheTrainServices()
		{
			using TestClient role = this.server.Login();
			// Reset here and on the area side, which finds the train service 11 of this district.
			Assert.Empty(role.Gm("repair_data", new DData("module", "areatrain")).QueryData("_update"));
			role.AssertNoError();
		}

		[Fact]
		public void AnUnknownGmCommandIsRefusedAndAnUnknownCaseChangesNothing()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(100, new DData("cmd", "no_such_oper", "args", new DData())));
			Assert.Empty(role.Gm("item_oper", new DData("type", "no_such_case")).QueryData("_update"));
		}
	}
}
