/*
 * Drives the relic commands (1771 draw, 1772 guard relic, 1773 upgrade, 1774 use, 1776 draw tally,
 * 1777 use all) on a role newly registered for each test. GM relic_oper calls first add keys or
 * cores, or set the guard progress. Each answer's _update is then read for the changed relic,
 * profile or item entries.
 */
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The relic commands through the client on the shared test server, with the shipped rows: one
	/// relic, the box 50003 (guard 100, level 0 and 1, the level costing 10 relic cores 1034), whose
	/// use spends one of its 10 energy for one gold; a draw spends one relic key 1033 and the first
	/// draw ever gives the box item 6634; the draw tally pays 100 gold at 10 draws.
	/// </summary>
	[Collection("Server")]
	public class RelicTests
	{
		private readonly ServerFixture server;

		public RelicTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ARelicIsDrawnGuardedUpgradedAndUsed()
		{
			using TestClient role = this.server.Login();
			role.Gm("relic_oper", new DData("type", "addrelickey", "num", 1));
			DData drawn = role.Command(1771, new DData("times", 1));
			// The first draw ever yields box item 6634, and the one key given is spent, so the
			// update holds no entry for key 1033.
			Assert.Equal(new[] { 6634 }, drawn.QueryIntArray("list"));
			Assert.Null(drawn.QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1033)));

			// Progress 100 meets the box's guard of 100, so 1772 hands out relic 50003.
			role.Gm("relic_oper", new DData("type", "setrelicprog", "num", 100));
			Assert.Equal(50003, role.Command(1772).QueryInt("item"));

			role.Gm("relic_oper", new DData("type", "addreliccore", "num", 10));
			// Ten cores pay the level's cost exactly and leave no 1034 entry; level 1 is the box's
			// last, so a second upgrade is refused.
			DData upgraded = role.Command(1773, new DData("id", 50003)).QueryData("_update");
			Assert.Equal(1, upgraded.QueryData("relic").QueryData("50003").QueryInt("lv"));
			Assert.Null(upgraded.QueryData("items").QueryData(RadixHelper.UID(1034)));
			Assert.Equal("RelicMaxLevel", role.Refused(1773, new DData("id", 50003)));

			// One use takes energy from 10 to 9 and pays one gold.
			DData used = role.Command(1774, new DData("id", 50003, "times", 1)).QueryData("_update");
			Assert.Equal(9, used.QueryData("relic").QueryData("50003").QueryInt("v"));
			Assert.Equal(1, used.QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		[Fact]
		public void ADrawAndAnUpgradeAreRefusedWithoutTheirItemsAndTheGuardRelicComesOnceAtItsGuard()
		{
			using TestClient role = this.server.Login();
			role.Gm("relic_oper", new DData("type", "addrelickey", "num", 2));
			// Three draws need three keys, and only two were given.
			Assert.Equal("NotEnough_Item", role.Refused(1771, new DData("times", 3)));

			// At 90 the progress is below the guard and the claim fails; at 100 it succeeds once,
			// and a repeat fails.
			role.Gm("relic_oper", new DData("type", "setrelicprog", "num", 90));
			role.Refused(1772);
			role.Gm("relic_oper", new DData("type", "setrelicprog", "num", 100));
			role.Command(1772);
			role.Refused(1772);

			role.Gm("relic_oper", new DData("type", "addreliccore", "num", 9));
			// Nine cores fall one short of the level's ten.
			Assert.Equal("NotEnough_Item", role.Refused(1773, new DData("id", 50003)));
		}

		[Fact]
		public void TheDrawTallyPaysAtItsCountOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("relic_oper", new DData("type", "addrelickey", "num", 10));
			// After nine draws the tally is short of ten, so 1776 pays nothing; the tenth draw
			// makes it pay 100 of item 1001, and a third call finds it already paid.
			role.Command(1771, new DData("times", 9));
			Assert.Null(role.Command(1776).QueryData("_bonus"));
			role.Command(1771, new DData("times", 1));
			Assert.Equal(100, role.Command(1776).QueryData("_bonus").QueryData(RadixHelper.UID(1001)).QueryInt("Num"));
			Assert.Null(role.Command(1776).QueryData("_bonus"));
		}

		[Fact]
		public void UsingEveryRelicSpendsItsEnergyToEmptyAndAUseThenIsRefused()
		{
			using TestClient role = this.server.Login();
			role.Gm("relic_oper", new DData("type", "setrelicprog", "num", 100));
			role.Command(1772);
			// Using all spends the box's 10 energy for 10 gold and leaves none for a single use.
			Assert.Equal(10, role.Command(1777).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("RelicNoEnergy", role.Refused(1774, new DData("id", 50003, "times", 1)));
		}

		[Fact]
		public void ABoxUsedSeveralTimesSpendsOneEnergyATimeAndNeedsAPositiveCount()
		{
			using TestClient role = this.server.Login();
			role.Gm("relic_oper", new DData("type", "setrelicprog", "num", 100));
			role.Command(1772);
			// Three uses take energy from 10 to 7 and pay 3 gold; a count of 0 is refused, and so
			// are 8 uses with only 7 energy left.
			DData used = role.Command(1774, new DData("id", 50003, "times", 3)).QueryData("_update");
			Assert.Equal(7, used.QueryData("relic").QueryData("50003").QueryInt("v"));
			Assert.Equal(3, used.QueryData("profile").QueryInt("gold"));
			Assert.Equal("DataError", role.Refused(1774, new DData("id", 50003, "times", 0)));
			Assert.Equal("RelicNoEnergy", role.Refused(1774, new DData("id", 50003, "times", 8)));
		}
	}
}
