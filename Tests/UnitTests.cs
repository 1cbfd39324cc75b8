/*
 * Each test logs a role in through the shared server fixture and gives it heroes and items with GM
 * item_oper. It then sends numbered commands: Command for those that must succeed, Refused for
 * those that must fail, whose refusal code the test compares. Answers are checked in their _update
 * section, with units keyed by an iid's UID form. This is how quality, level caps, resonance
 * slots, cooldowns and one-time rewards are tested.
 */
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A role's units on the shared server: hero 12301 (purple, common force) levels up to its
	/// quality's cap, raises its quality for hero dust (1239) and goes on levelling; a resonance
	/// slot unlocks for 100 slot keys (1254). Then the rules under them: resonance opens by a
	/// hero's level, slot cooldowns, rewards taken once, a hero's removal and replacement.
	/// </summary>
	[Collection("Server")]
	public class UnitTests
	{
		private const int LevelUp = 2001, QualityUp = 2009, ResonateUnlock = 2101, TakeOn = 2102, TakeOff = 2103, ResetTime = 2104, ResonateLevelUp = 2106;
		private const int Biography = 2025, UnitGet = 2022, AtlasBonus = 2036, MonsterNew = 6153, Dismiss = 2026, Replace = 2038, ReplaceSelect = 2039;

		private readonly ServerFixture server;

		public UnitTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// Gives the role the hero and items, as a tester would; hands back the hero's iid.
		/// </summary>
		private static long GetHero(TestClient role, int dust, int keys)
		{
			// The GM answer lists each granted item under _bonus, and a hero's instance id is
			// known only from there.
			DData items = role.Gm("item_oper", new DData("type", "get", "items", new[]
			{
				new DData("id", 12301, "count", 1), new DData("id", 1239, "count", dust), new DData("id", 1254, "count", keys),
			}));
			foreach (var kv in items.QueryData("_bonus"))
			{
				DData bonus = (DData)kv.Value;
				// Only the hero's entry matters; the dust and key entries are skipped.
				if (bonus.QueryInt("ID") == 12301) return bonus.QueryLong("IID");
			}
			// Assert.Fail throws, so the return below only satisfies the compiler.
			Assert.Fail("no hero given");
			return 0;
		}

		/// <summary>
		/// Reads the changed fields of one unit from an answer's _update.units, keyed by the iid's
		/// UID form.
		/// </summary>
		private static DData Unit(DData answer, long iid) => answer.QueryData("_update").QueryData("units").QueryData(iid.UID());

		[Fact]
		public void AHeroLevelsUpRaisesItsQualityAndAResonanceSlotUnlocks()
		{
			using TestClient role = this.server.Login();
			// 20 dust and 200 keys cover two quality steps at 10 dust each and two slots at 100
			// keys each.
			long iid = GetHero(role, 20, 200);

			// Purple caps the level at 10, however many levels are asked for.
			Assert.Equal(10, Unit(role.Command(LevelUp, new DData("iid", iid, "lv", 30)), iid).QueryInt("lv"));
			Assert.Equal("Unit_Level_QualityUp", role.Refused(LevelUp, new DData("iid", iid, "lv", 1)));

			// An empty 0dict asks for the raise with no extra materials, so only dust is spent.
			DData raised = role.Command(QualityUp, new DData("iid", iid, "mat", new DData("0dict", new DData())));
			Assert.Equal(3, Unit(raised, iid).QueryInt("Q"));
			// After the raise to Q 3 the level cap lifts, so one more level gives 11.
			Assert.Equal(11, Unit(role.Command(LevelUp, new DData("iid", iid, "lv", 1)), iid).QueryInt("lv"));

			role.Command(ResonateUnlock, new DData("slot", 2));
			Assert.Equal("Unit_Resonate_Unlocked", role.Refused(ResonateUnlock, new DData("slot", 1)));
			// An open slot is not charged for again.
			Assert.Equal("Unit_Resonate_Unlocked", role.Refused(ResonateUnlock, new DData("slot", 2)));
			role.AssertNoError();
		}

		[Fact]
		public void QualityAndResonanceSlotsHaveTheirPrice()
		{
			using TestClient role = this.server.Login();
			// One dust short of a quality step and one key short of a slot, so both refusals below
			// come from price.
			long iid = GetHero(role, 9, 99);
			// The hero is first raised to its cap so that QualityUp fails only on dust.
			role.Command(LevelUp, new DData("iid", iid, "lv", 10));

			// A quality step costs 10 hero dust; a slot 100 keys (or 1000 diamonds) and the slot before it.
			Assert.Equal("NotEnough_HeroDust", role.Refused(QualityUp, new DData("iid", iid, "mat", new DData("0dict", new DData()))));
			Assert.Equal("NotEnough_Item", role.Refused(ResonateUnlock, new DData("slot", 2)));
			// Slot 3 is refused because slot 2 is still closed.
			Assert.Equal("Unit_Resonate_UnlockFront", role.Refused(ResonateUnlock, new DData("slot", 3)));
		}

		[Fact]
		public void ResonanceOpensWithAHeroAtLevelTenAndASlotCoolsAfterTakeOff()
		{
			using TestClient role = this.server.Login();
			long iid = GetHero(role, 0, 0);
			// Item 1002 is diamonds; 300 of them cover the 240 the cooldown reset costs.
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 300) }));
			DData takeOn = new DData("slot", 0, "iid", iid);

			// The hero is still below level 10, so the resonance function is locked.
			Assert.Equal("LockedFunctionForPlayer", role.Refused(TakeOn, takeOn));
			role.Command(LevelUp, new DData("iid", iid, "lv", 10));
			role.Command(TakeOn, takeOn);
			role.Command(TakeOff, new DData("slot", 0));
			// Taking the hero off starts the slot's cooldown, so putting it straight back is
			// refused.
			Assert.Equal("Unit_Resonate_Cool", role.Refused(TakeOn, takeOn));
			// A day's cooldown is bought off at 10 diamonds an hour.
			Assert.Equal(300 - 240, role.Command(ResetTime, new DData("slot", 0)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			role.Command(TakeOn, takeOn);
		}

		[Fact]
		public void TheResonanceLevelRisesForGoldUpToItsLimit()
		{
			using TestClient role = this.server.Login();
			role.Command(LevelUp, new DData("iid", GetHero(role, 0, 0), "lv", 10));
			// GM opens system 75 so that the gold check below is the first refusal met.
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 75));

			Assert.Equal("NotEnough_Gold", role.Refused(ResonateLevelUp, new DData("lv", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1001, "count", 100) }));
			Assert.Equal(2, role.Command(ResonateLevelUp, new DData("lv", 1)).QueryData("_update").QueryData("resonance").QueryInt("p0"));
			Assert.Equal("Unit_Resonate_Max_Level", role.Refused(ResonateLevelUp, new DData("lv", 1)));
		}

		[Fact]
		public void ABiographyATutorialHeroAnAtlasBonusAndAMonsterAreTakenOnce()
		{
			using TestClient role = this.server.Login();
			GetHero(role, 0, 0);
			// The same argument objects are sent twice, so the second send is an exact duplicate.
			DData biography = new DData("id", 12301001), tutorial = new DData("type", "Tutorial", "id", 14005, "tutorialType", "DollyAfter");
			DData atlas = new DData("unit", 12301), monster = new DData("unitId", 80001);

			role.Command(Biography, biography);
			Assert.Equal("Data_Error", role.Refused(Biography, biography));
			role.Command(UnitGet, tutorial);
			Assert.Equal("Data_Error", role.Refused(UnitGet, tutorial));
			role.Command(AtlasBonus, atlas);
			Assert.Equal("Activity_Bonused", role.Refused(AtlasBonus, atlas));
			// Unit 80001 is not owned by the role, so its atlas bonus is refused.
			Assert.Equal("Unit_NoHave", role.Refused(AtlasBonus, new DData("unit", 80001)));
			Assert.NotNull(role.Command(MonsterNew, monster).QueryData("_bonus"));
			// A repeated monster claim is not refused; it simply gives no _bonus.
			Assert.Null(role.Command(MonsterNew, monster).QueryData("_bonus"));
		}

		[Fact]
		public void AHeroIsDismissedForDustAndReplacedByAnotherOfItsRaceAndQuality()
		{
			using TestClient role = this.server.Login();
			long first = GetHero(role, 0, 0), second = GetHero(role, 0, 0);
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1179, "count", 20) }));

			DData dismissed = role.Command(Dismiss, new DData("List", new[] { first }));
			// The dismissed hero's key appears in the units update, which marks its removal.
			Assert.True(dismissed.QueryData("_update").QueryData("units").ContainsKey(first.UID()));
			Assert.Equal(5, dismissed.QueryData("_update").QueryData("items").QueryData(1239.UID()).QueryInt("num"));

			Assert.Equal(14005, role.Command(Replace, new DData("guid", second.UID())).QueryInt("unit"));
			DData replaced = role.Command(ReplaceSelect, new DData("p1", true));
			Assert.Equal(14005, replaced.QueryInt("p2"));
			Assert.True(replaced.QueryData("_update").QueryData("units").ContainsKey(second.UID()));
			Assert.Equal("Unit_NoFound", role.Refused(Replace, new DData("guid", second.UID())));
		}
	}
}
