using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More of a role's units on the shared server: the hero boost gift theme 2101 takes hero 12301
	/// as its pick, a quick quality raises 12301 (args keyed by the hero's iid alone), and the Archer
	/// 12005 set to RedPlus by GM rolls back to an Orange copy for 100 dust and 10 diamonds. Then the
	/// rules under them: a rollback needs RedPlus (Quality.UpRedCan), a quick quality stops at the cap,
	/// hero pieces all turn into heroes.
	/// </summary>
	[Collection("Server")]
	public class UnitsMoreTests
	{
		private const int BoostSelect = 1516, LevelUp = 2001, QuickQuality = 2017, Rollback = 2030, AllUseUnit = 4111;

		private readonly ServerFixture server;

		public UnitsMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// Gives the role a unit and 20 hero dust and 100 diamonds, as a tester would; hands back the unit's iid.
		/// </summary>
		private static long GetUnit(TestClient role, int unitId)
		{
			DData items = role.Gm("item_oper", new DData("type", "get", "items", new[]
			{
				new DData("id", unitId, "count", 1), new DData("id", 1239, "count", 20), new DData("id", 1002, "count", 100),
			}));
			return items.QueryData("_bonus").Values.Cast<DData>().First(b => b.QueryInt("ID") == unitId).QueryLong("IID");
		}

		private static DData Units(DData answer) => answer.QueryData("_update").QueryData("units");

		private static DData QuickUp(long iid) => new DData(iid.ToString(), new DData("0dict", new DData()));

		[Fact]
		public void ABoostPickAQuickQualityAndARollback()
		{
			using TestClient role = this.server.Login();
			long lancer = GetUnit(role, 12301);

			Assert.Equal(12301, role.Command(BoostSelect, new DData("id", 2101, "unit", 12301)).QueryData("_update").QueryData("theme").QueryData("2101").QueryInt("p1"));
			Assert.Equal("Data_Error", role.Refused(BoostSelect, new DData("id", 2101, "unit", 14005)));

			role.Command(LevelUp, new DData("iid", lancer, "lv", 10));
			Assert.Equal(3, Units(role.Command(QuickQuality, QuickUp(lancer), false)).QueryData(lancer.UID()).QueryInt("Q"));
			Assert.Equal("Unit_NoFound", role.Refused(QuickQuality, QuickUp(lancer + 1), false));

			long archer = GetUnit(role, 12005);
			role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", archer, "quality", 41));
			DData back = role.Command(Rollback, new DData("iid", archer));
			DData units = Units(back);
			Assert.True(units.ContainsKey(archer.UID()) && units[archer.UID()] == null, units.ToString());
			Assert.Equal(12005, units.Values.OfType<DData>().Single().QueryInt("UnitId"));
			Assert.Equal(100, back.QueryData("bonus").Values.Cast<DData>().Single(b => b.QueryInt("ID") == 1239).QueryInt("Num"));
			Assert.Equal(190, back.QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Unit_NoFound", role.Refused(Rollback, new DData("iid", archer)));
			role.AssertNoError();
		}

		[Fact]
		public void ARollbackNeedsRedPlusAQuickQualityStopsAtTheCapAndPiecesBecomeHeroes()
		{
			using TestClient role = this.server.Login();
			long archer = GetUnit(role, 12005);
			Assert.Equal("Data_Error", role.Refused(Rollback, new DData("iid", archer)));

			long lancer = GetUnit(role, 12301);
			role.Command(LevelUp, new DData("iid", lancer, "lv", 10));
			role.Command(QuickQuality, QuickUp(lancer), false);
			Assert.Equal("Unit_RiseQuality_MaxLevel", role.Refused(QuickQuality, QuickUp(lancer), false));

			// Hero pieces (a Chip of ChildType 1, one a hero at purple) all turn into heroes.
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1230101, "count", 2) }));
			Assert.Equal(2, Units(role.Command(AllUseUnit)).Values.OfType<DData>().Count(u => u.QueryInt("UnitId") == 12301));
			role.AssertNoError();
		}
	}
}
