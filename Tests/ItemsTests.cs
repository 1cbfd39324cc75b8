/*
 * Drives each item command through a logged-in client and asserts the "_update" the server sends
 * back for the bag ("items", "equips", "emblems"), the profile's gold or diamonds and the shop.
 * Each test first gets its goods through GM item_oper, then issues client messages and compares
 * counts. Refusals are checked by the error name that Refused returns. Items are keyed in an
 * update by RadixHelper.UID of their id, and an item that has been used up appears under its key
 * with a null value. Hero reads the role's slot 101 hero from the login entry, which is needed for
 * equipping and for the holy item.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The bag, equipment and shop commands of a role, through the client on the shared test server,
	/// with the shipped rows: box 1601 holds sword 20001 and two strength stones 1302 (100 exp, 10
	/// gold each); the sword's level cap is 2 until it is refined; the daily shop (2, opened by
	/// unlock 10) sells five stones at 100 gold each.
	/// </summary>
	[Collection("Server")]
	public class ItemsTests
	{
		/// <summary>
		/// Shared across the "Server" collection, so each test logs in a fresh role rather than
		/// reusing one.
		/// </summary>
		private readonly ServerFixture server;

		/// <summary>
		/// xUnit injects the collection's fixture here.
		/// </summary>
		public ItemsTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// The stone count is traced through every step: the box gives 2, strengthening uses 1 and
		/// the shop sells 2, which leaves 3.
		/// </summary>
		[Fact]
		public void ABoxOpensItsSwordGoesOnAndIsStrengthenedAndTheShopSellsForGold()
		{
			using TestClient role = this.server.Login();
			// The 1000 gold is what later gives 990 after one stone's 10-gold strengthening.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000), new DData("id", 1601, "count", 1) }));

			// Message 4104 uses the items given in parallel lists: "items" holds the ids and
			// "nums" holds the matching counts.
			DData opened = role.Command(4104, new DData("items", new List<int> { 1601 }, "nums", new List<int> { 1 })).QueryData("_update");
			Assert.Equal(20001, opened.QueryData("equips").QueryData(RadixHelper.UID(20001)).QueryInt("ClassId"));
			Assert.Equal(2, opened.QueryData("items").QueryData(RadixHelper.UID(1302)).QueryInt("num"));

			// The unit's "we" field in the answer holds the equipped item's id, which
			// strengthening (4204) then targets.
			DData worn = role.Command(4202, new DData("uid", Hero(role), "id", 20001)).QueryData("_update");
			long equip = ((DData)worn.QueryData("units").Values.Single()).QueryLong("we");
			DData strengthened = role.Command(4204, new DData("id", equip, "mat", new DData("1302", 1)));
			Assert.Equal(1, ((DData)strengthened.QueryData("_update").QueryData("hequips").Values.Single()).QueryInt("lv"));
			Assert.Equal(990, strengthened.QueryData("_update").QueryData("profile").QueryInt("gold"));

			role.Gm("role_oper", new DData("type", "unlock_system", "id", 10));
			// The first purchase is only a baseline; the second must cost exactly 100 more gold.
			DData first = role.Command(4301, new DData("id", 2, "goodsId", 1, "itemId", 1302, "num", 1)).QueryData("_update");
			DData bought = role.Command(4301, new DData("id", 2, "goodsId", 1, "itemId", 1302, "num", 1)).QueryData("_update");
			Assert.Equal(first.QueryData("profile").QueryInt("gold") - 100, bought.QueryData("profile").QueryInt("gold"));
			Assert.Equal(3, bought.QueryData("items").QueryData(RadixHelper.UID(1302)).QueryInt("num"));
			// The shop has 3 of its 5 stones left, so the request for 4 below is refused.
			Assert.Equal(3, bought.QueryData("shops").QueryData("2").QueryData("items").QueryData("1").QueryInt("num"));
			Assert.Equal("Shop_Item_NoEnough", role.Refused(4301, new DData("id", 2, "goodsId", 1, "itemId", 1302, "num", 4)));
			role.AssertNoError();
		}

		[Fact]
		public void StrengthStopsAtTheRefineCapKeepingTheRestAndARefineRaisesIt()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000), new DData("id", 20001, "count", 1), new DData("id", 1302, "count", 7) }));
			long equip = ((DData)role.Command(4202, new DData("uid", Hero(role), "id", 20001)).QueryData("_update").QueryData("units").Values.Single()).QueryLong("we");

			// Five stones are offered, but the level stops at the cap of 2. The exp beyond it
			// stays in "e" (300) rather than being lost.
			DData capped = (DData)role.Command(4204, new DData("id", equip, "mat", new DData("1302", 5))).QueryData("_update").QueryData("hequips").Values.Single();
			Assert.Equal(2, capped.QueryInt("lv"));
			Assert.Equal(300, capped.QueryInt("e"));
			// Refine (4213) sets the refine level "slv" to 1. After that, a single further stone
			// lifts the level to 3.
			Assert.Equal(1, ((DData)role.Command(4213, new DData("id", equip)).QueryData("_update").QueryData("hequips").Values.Single()).QueryInt("slv"));
			Assert.Equal(3, ((DData)role.Command(4204, new DData("id", equip, "mat", new DData("1302", 1))).QueryData("_update").QueryData("hequips").Values.Single()).QueryInt("lv"));
		}

		[Fact]
		public void ACustomBoxIsSpentOnlyOnAPickItHolds()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1610, "count", 1) }));

			// 1303 is not one of this box's picks, so the box is refused and kept.
			Assert.Equal("Data_Error", role.Refused(4107, new DData("id", 1610, "item", 1303, "num", 1)));
			DData picked = role.Command(4107, new DData("id", 1610, "item", 1301, "num", 1)).QueryData("_update").QueryData("items");
			Assert.Equal(3, picked.QueryData(RadixHelper.UID(1301)).QueryInt("num"));
			// A null value under the box's key is how the update reports the box as used up.
			Assert.True(picked.ContainsKey(RadixHelper.UID(1610)) && picked[RadixHelper.UID(1610)] == null, picked.ToString());
		}

		[Fact]
		public void AnEquipBoxIsSpentOnlyOnEquipmentOfItsQuality()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1620, "count", 1), new DData("id", 1406, "count", 1) }));

			// The three refusals are, in order: an item that is not this kind of box, an emblem
			// instead of equipment, and equipment of another quality.
			Assert.Equal("Data_Error", role.Refused(4109, new DData("item", 1406, "equip", 20001)));
			Assert.Equal("Data_Error", role.Refused(4109, new DData("item", 1620, "equip", 1450)));
			Assert.Equal("Data_Error", role.Refused(4109, new DData("item", 1620, "equip", 20002)));
			DData made = role.Command(4109, new DData("item", 1620, "equip", 20001)).QueryData("_update");
			Assert.Equal(20001, made.QueryData("equips").QueryData(RadixHelper.UID(20001)).QueryInt("ClassId"));
			Assert.True(made.QueryData("items").ContainsKey(RadixHelper.UID(1620)) && made.QueryData("items")[RadixHelper.UID(1620)] == null, made.ToString());
			role.AssertNoError();
		}

		[Fact]
		public void FiveEmblemsComposeSurelyAndALockedOneIsNotDecomposed()
		{
			using TestClient role = this.server.Login();
			DData got = role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000), new DData("id", 1450, "count", 6) }));
			// Each emblem has its own instance id, so the ids are read from the "_bonus" entries
			// of class 1450.
			List<long> emblems = got.QueryData("_bonus").Values.Cast<DData>().Where(b => b.QueryInt("ID") == 1450).Select(b => b.QueryLong("IID")).ToList();

			// Composing five emblems costs 100 gold (1000 to 900) and yields one emblem of class
			// 1451.
			DData composed = role.Command(4232, new DData("iids", emblems.Take(5).ToList())).QueryData("_update");
			Assert.Equal(900, composed.QueryData("profile").QueryInt("gold"));
			Assert.Equal(1451, composed.QueryData("emblems").Values.OfType<DData>().Single().QueryInt("ClassId"));

			// Message 4239 toggles the lock: the first call locks the sixth emblem, and the second
			// call at 244 unlocks it again.
			role.Command(4239, new DData("id", emblems[5]));
			Assert.Equal("Emblem_Cant_CostLock", role.Refused(4233, new DData("ids", new List<long> { emblems[5] })));
			role.Command(4239, new DData("id", emblems[5]));
			// Decomposing one emblem gives 10 of item 1431.
			Assert.Equal(10, role.Command(4233, new DData("ids", new List<long> { emblems[5] })).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1431)).QueryInt("num"));
		}

		[Fact]
		public void ADecomposeRefusedForALockedEmblemKeepsTheOthersInTheList()
		{
			using TestClient role = this.server.Login();
			DData got = role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1450, "count", 2) }));
			List<long> emblems = got.QueryData("_bonus").Values.Cast<DData>().Where(b => b.QueryInt("ID") == 1450).Select(b => b.QueryLong("IID")).ToList();

			// Only the second emblem is locked. After the refusal, both are decomposed for 20,
			// which is 10 each, so the refused request left the first emblem in place.
			role.Command(4239, new DData("id", emblems[1]));
			Assert.Equal("Emblem_Cant_CostLock", role.Refused(4233, new DData("ids", emblems)));
			role.Command(4239, new DData("id", emblems[1]));
			Assert.Equal(20, role.Command(4233, new DData("ids", emblems)).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1431)).QueryInt("num"));
			role.AssertNoError();
		}

		[Fact]
		public void AHolyItemRisesToItsCapAndARollbackReturnsEveryLevelsStones()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 500), new DData("id", 1302, "count", 2) }));
			// The GM call raises the hero's holy item cap, which two upgrades then reach.
			role.Gm("unit_oper", new DData("type", "unit_holy_item_lv", "iid", Hero(role), "lv", 0));

			role.Command(6192, new DData("UnitId", 12002));
			Assert.Equal(2, role.Command(6192, new DData("UnitId", 12002)).QueryData("_update").QueryData("holy").QueryData("12002").QueryInt("lv"));
			Assert.Equal("HolyItem_MaxLevel", role.Refused(6192, new DData("UnitId", 12002)));
			DData rolledBack = role.Command(6193, new DData("unitId", 12002)).QueryData("_update");
			// After the rollback the role holds 3 of the stones it was given 2 of, and its
			// diamonds stand at 0.
			Assert.Equal(3, rolledBack.QueryData("items").QueryData(RadixHelper.UID(1302)).QueryInt("num"));
			Assert.Equal(0, rolledBack.QueryData("profile").QueryInt("diamond"));
			// Once rolled back there is nothing left to roll back, so a second call is refused.
			Assert.Equal("HolyItem_UnLock", role.Refused(6193, new DData("unitId", 12002)));
		}

		[Fact]
		public void GoldEquipmentBeyondTheFreeBagSpaceGoesToOverflowOnce()
		{
			using TestClient role = this.server.Login();
			// The 498 emblems take up bag space, so that only part of the next grant fits.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1450, "count", 498) }));

			DData got = role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 20005, "count", 5) }));
			// Two of the five pieces of equipment enter the bag. The other three come back as a
			// single "_bonus" entry with Num 3.
			Assert.Equal(2, got.QueryData("_update").QueryData("equips").Count);
			Assert.Equal(3, got.QueryData("_bonus").QueryData("0").QueryInt("Num"));
		}

		[Fact]
		public void SoulStonesBeyondWholeSetsStayInTheBag()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1812, "count", 15) }));

			// Of the 15 stones used, the 5 that do not make a whole set remain in the bag.
			DData used = role.Command(4104, new DData("items", new List<int> { 1812 }, "nums", new List<int> { 15 })).QueryData("_update");
			Assert.Equal(5, used.QueryData("items").QueryData(RadixHelper.UID(1812)).QueryInt("num"));
		}

		/// <summary>
		/// The hero a new role has in slot 101 of its first team.
		/// </summary>
		private static long Hero(TestClient role) => role.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");
	}
}
