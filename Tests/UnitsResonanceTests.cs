using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Holy resonance and unit pictures on the shared server. Seven heroes' holy items at level 40
	/// (GM unit_holy_item_lv, the last one raised by 6192) give a shared holy level of 40; a holy id
	/// owned in no form is refused as not unlocked; the army, whose holy item is not unlocked, takes
	/// a holy slot once at Red4 (Quality.UnlockColor), comes off, its slot's cool-down is bought, and
	/// the core rises once. A gained unit's picture opens
	/// once (6154); GM draw_score/usesoulstone find their tables. Then the rules under them: seven
	/// items are needed, and the core needs a holy level of 40. A hero in the first unit slot
	/// grows when the resonance level is set (GM resonate_lv). Seven heroes in the mapped slots
	/// share the weapon all of them carry, until none carries it.
	/// </summary>
	[Collection("Server")]
	public class UnitsResonanceTests
	{
		private const int SlotUnlock = 2101, UnitTakeOn = 2102, UnitTakeOff = 2103, EquipTakeOn = 4202, EquipAllOff = 4206, HolyCore = 2108, HolyResetTime = 2109, HolyTakeOn = 2110, HolyTakeOff = 2111, HolyUpgrade = 6192, PictureUp = 6154;

		private static readonly int[] Heroes = { 12301, 12005, 12025, 12026, 12027, 12028, 12525 };

		private readonly ServerFixture server;

		public UnitsResonanceTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// Opens holy resonance (unlock 156), gives the seven heroes, 5 holy stones, 1000 gold and
		/// 500 diamonds, and sets the first heroes' holy items to the levels; gives back the heroes' iids.
		/// </summary>
		private static Dictionary<int, long> HolyItems(TestClient role, params int[] levels)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 156));
			List<DData> items = Heroes.Select(h => new DData("id", h, "count", 1)).ToList();
			items.AddRange(new[] { new DData("id", 1302, "count", 5), new DData("id", 1001, "count", 1000), new DData("id", 1002, "count", 500) });
			DData bonus = role.Gm("item_oper", new DData("type", "get", "items", items)).QueryData("_bonus");
			Dictionary<int, long> iids = Heroes.ToDictionary(h => h, h => bonus.Values.Cast<DData>().First(b => b.QueryInt("ID") == h).QueryLong("IID"));
			for (int i = 0; i < levels.Length; i++)
			{
				HolyLevel(role, iids[Heroes[i]], levels[i]);
			}
			return iids;
		}

		private static void HolyLevel(TestClient role, long iid, int level) => role.Gm("unit_oper", new DData("type", "unit_holy_item_lv", "iid", iid, "lv", level));

		private static long Army(TestClient role) => role.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("301");

		private static long Hero(TestClient role) => role.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");

		private static DData Resonance(DData answer) => answer.QueryData("_update").QueryData("resonance");

		[Fact]
		public void AnArmyAtRed4ResonatesInAHolySlotAndTheCoreRises()
		{
			using TestClient role = this.server.Login();
			HolyItems(role, 40, 40, 40, 40, 40, 40, 39);
			Assert.Equal(40, Resonance(role.Command(HolyUpgrade, new DData("UnitId", 12525))).QueryInt("p6"));

			Assert.Equal("HolyItem_UnLock", role.Refused(HolyTakeOn, new DData("slot", 0, "id", 13324)));
			role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", Army(role), "quality", 43));
			Assert.Equal("HolyItem_UnLock", role.Refused(HolyTakeOn, new DData("slot", 0, "id", 91011)));
			role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", Army(role), "quality", 44));
			Assert.Equal(91011, Resonance(role.Command(HolyTakeOn, new DData("slot", 0, "id", 91011))).QueryData("p21").QueryInt("h0"));
			Assert.Equal("Unit_Resonate_HolyOnSlot", role.Refused(HolyTakeOn, new DData("slot", 1, "id", 91011)));
			Assert.Equal("Unit_Resonate_Holy_CantOn", role.Refused(HolyTakeOn, new DData("slot", 1, "id", 12301)));

			Assert.Equal(0, Resonance(role.Command(HolyTakeOff, new DData("slot", 0))).QueryData("p21").QueryInt("h0"));
			Assert.Equal("Unit_Resonate_NoHoly", role.Refused(HolyTakeOff, new DData("slot", 0)));
			// A day's cool-down: 24 started hours at 10 diamonds.
			Assert.Equal(260, role.Command(HolyResetTime, new DData("slot", 0)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Unit_Resonate_CoolFinish", role.Refused(HolyResetTime, new DData("slot", 0)));

			DData core = role.Command(HolyCore);
			Assert.Equal(1, Resonance(core).QueryInt("p8"));
			Assert.Equal(900, core.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Unit_Resonate_Max_Level", role.Refused(HolyCore));
			role.AssertNoError();
		}

		[Fact]
		public void AHeroInTheFirstUnitSlotGrowsWithTheResonanceLevel()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 36));
			role.Command(UnitTakeOn, new DData("slot", 0, "iid", Hero(role)));
			DData units = role.Gm("unit_oper", new DData("type", "resonate_lv", "lv", 50, "step", 0)).QueryData("_update").QueryData("units");
			Assert.True(units?.QueryData(RadixHelper.UID(Hero(role))).QueryLong("p") > 1500, $"{units}");
			role.AssertNoError();
		}

		/// <summary>
		/// Seven Archers 12005 at quality 53 (star 13), each with a RedSword 20004 (quality 4), go into
		/// the mapped slots 0-6 (unlocks 36 and 75, slots 2-6 bought for 1000 diamonds each): the
		/// seventh stores the shared weapon (type 2, key "0f1", quality at bit 21). When all seven take
		/// their weapons off, the next slot change clears it.
		/// </summary>
		[Fact]
		public void SevenHeroesShareTheirWeaponUntilNoneCarriesIt()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 36));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 75));
			DData[] items = { new DData("id", 12005, "count", 7), new DData("id", 20004, "count", 7), new DData("id", 1002, "count", 5000) };
			DData bonus = role.Gm("item_oper", new DData("type", "get", "items", items)).QueryData("_bonus");
			List<long> archers = bonus.Values.Cast<DData>().Where(b => b.QueryInt("ID") == 12005).Select(b => b.QueryLong("IID")).ToList();
			DData shared = null;
			for (int slot = 0; slot < 7; slot++)
			{
				if (slot >= 2)
				{
					role.Command(SlotUnlock, new DData("slot", slot));
				}
				role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", archers[slot], "quality", 53));
				role.Command(EquipTakeOn, new DData("uid", archers[slot], "id", 20004));
				shared = Resonance(role.Command(UnitTakeOn, new DData("slot", slot, "iid", archers[slot])));
			}
			Assert.Equal(4 << 21, shared.QueryInt("0f1"));

			archers.ForEach(a => role.Command(EquipAllOff, new DData("uid", a)));
			DData cleared = Resonance(role.Command(UnitTakeOff, new DData("slot", 0)));
			Assert.True(cleared.ContainsKey("0f1") && cleared.QueryInt("0f1") == 0, $"{cleared}");
			role.AssertNoError();
		}

		[Fact]
		public void AGainedUnitsPictureOpensOnceAndGmDrawsFindTheirTables()
		{
			using TestClient role = this.server.Login();
			Assert.False(role.Command(PictureUp, new DData("unitId", 12301)).QueryData("_update").ContainsKey("recordp"));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 12301, "count", 1) }));
			DData opened = role.Command(PictureUp, new DData("unitId", 12301)).QueryData("_update");
			Assert.Equal(1, opened.QueryData("recordp").QueryInt(RecordKey.GetKey(1527, 12301)));
			Assert.Equal(30, opened.QueryData("items").QueryData(RadixHelper.UID(1026)).QueryInt("num"));
			Assert.False(role.Command(PictureUp, new DData("unitId", 12301)).QueryData("_update").ContainsKey("items"));

			role.Gm("unit_oper", new DData("type", "draw_score", "times", 1));
			role.Gm("unit_oper", new DData("type", "usesoulstone", "times", 3));
			role.Gm("unit_oper", new DData("type", "usesoulstone", "times", 3, "special", true));
			role.AssertNoError();
		}

		[Fact]
		public void HolyResonanceNeedsSevenItemsAndTheCoreALevelOf40()
		{
			using TestClient role = this.server.Login();
			Dictionary<int, long> iids = HolyItems(role, 40, 40, 40, 40, 40, 39);
			DData six = Resonance(role.Command(HolyUpgrade, new DData("UnitId", 12028)));
			Assert.Equal(6, six.QueryIntList("p7").Count);
			Assert.NotEqual(40, six.QueryInt("p6", -1));
			Assert.Equal("Unit_Resonate_HolyCore_Lock", role.Refused(HolyTakeOn, new DData("slot", 0, "id", 91011)));
			Assert.Equal("Unit_Resonate_HolyCore_Lock", role.Refused(HolyCore));

			// Seven items, the lowest at 30: resonance at 30, too low for the core.
			HolyLevel(role, iids[12027], 30);
			HolyLevel(role, iids[12525], 39);
			Assert.Equal(30, Resonance(role.Command(HolyUpgrade, new DData("UnitId", 12525))).QueryInt("p6"));
			Assert.Equal("Unit_Resonate_HolyCore_LevelLock", role.Refused(HolyCore));
			role.AssertNoError();
		}
	}
}
