using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More of a role's units on the shared server: the hero boost gift theme 2101 takes hero 12301
	/// as its pick, a quick quality raises 12301 (args keyed by the hero's iid alone), and the Archer
	/// 12005 set to RedPlus by GM rolls back to an Orange copy for 100 dust and 10 diamonds. Then the
	/// rules under them: a rollback needs RedPlus (Quality.UpRedCan), a quick quality stops at the cap
	/// and pays its tier's 10 hero dust and the items it lists, hero pieces all turn into heroes.
	/// Last, the commands no other test sends: a head icon,
	/// a title, a blessing, a unit's lock, link, awakening and dress and a larger unit bag, kept at the
	/// next login. Hero comments, through the data platform stand-in (stubs/DataPlatform on da_url,
	/// which must be running): a comment and a score on the Archer 12005 at RedPlus, shown to another
	/// role, whose like is counted and cancelled. Last, a resonance breakthrough needs the max
	/// resonance level.
	/// </summary>
	[Collection("Server")]
	public class UnitsMoreTests
	{
		private const int BoostSelect = 1516, LevelUp = 2001, QuickQuality = 2017, Rollback = 2030, AllUseUnit = 4111;
		private const int Figure = 1212, ActiveTitle = 1214, RemoveTitle = 1216, Bless = 1217, BagCapacity = 2005, Lock = 2006;
		private const int Link = 2028, Dislink = 2029, Awaken = 2033, AwakenBack = 2034, Dress = 2032, DressChange = 2037, Breakthrough = 2105;
		private const int CommentGet = 9601, CommentScore = 9602, CommentPost = 9603, CommentGood = 9604;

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

		[Fact]
		public void AQuickQualityPaysItsHeroDustAndTheItemsItLists()
		{
			using TestClient role = this.server.Login();
			DData got = role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 12301, "count", 1), new DData("id", 1034, "count", 2) }));
			long lancer = got.QueryData("_bonus").Values.Cast<DData>().First(b => b.QueryInt("ID") == 12301).QueryLong("IID");
			role.Command(LevelUp, new DData("iid", lancer, "lv", 10));
			Assert.Equal("NotEnough_HeroDust", role.Refused(QuickQuality, new DData(lancer.ToString(), new DData("0dict", new DData("1034", 2))), false));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1239, "count", 10) }));
			Assert.Equal("Unit_QualityUp_UnAvailable", role.Refused(QuickQuality, new DData(lancer.ToString(), new DData("0dict", new DData("1034", 3))), false));

			DData items = role.Command(QuickQuality, new DData(lancer.ToString(), new DData("0dict", new DData("1034", 2))), false).QueryData("_update").QueryData("items");
			Assert.True(items.ContainsKey(RadixHelper.UID(1239)) && items[RadixHelper.UID(1239)] == null, items.ToString());
			Assert.True(items.ContainsKey(RadixHelper.UID(1034)) && items[RadixHelper.UID(1034)] == null, items.ToString());
			role.AssertNoError();
		}

		[Fact]
		public void AFigureATitleABlessingAndAUnitsLockLinkAwakeningAndDressAreKept()
		{
			string account;
			long lancer;
			using (TestClient role = this.server.Login())
			{
				account = role.Account;
				role.Gm("item_oper", new DData("type", "get", "items", new[]
				{
					new DData("id", 30002, "count", 1), new DData("id", 38001, "count", 1), new DData("id", 1100, "count", 3),
					new DData("id", 1173, "count", 10), new DData("id", 1262, "count", 1),
				}));
				lancer = GetUnit(role, 12301);
				long knight = GetUnit(role, 14005);

				role.Command(Figure, new DData("type", 1, "id", 30002));
				Assert.Equal("Head_Icon_Unlock", role.Refused(Figure, new DData("type", 1, "id", 30099)));
				role.Command(ActiveTitle, new DData("id", 38001));
				role.Command(Figure, new DData("type", 6, "id", 38001));
				Assert.Equal("", role.Refused(RemoveTitle, new DData("type", 6, "id", 38002)));
				Assert.Equal(3, role.Command(Bless, new DData("num", 3)).QueryData("_update").QueryData("profile").QueryInt("p21"));
				Assert.Equal("NotEnough_Item", role.Refused(Bless, new DData("num", 1)));
				role.Command(BagCapacity);
				Assert.Equal("Data_Error", role.Refused(BagCapacity));

				role.Command(Lock, new DData("iid", lancer));
				role.Command(Link, new DData("iid", lancer, "link", knight));
				Assert.Equal("Unit_Link_Other", role.Refused(Link, new DData("iid", lancer, "link", knight)));
				DData unlinked = Units(role.Command(Dislink, new DData("iid", lancer))).QueryData(lancer.UID());
				Assert.True(unlinked.ContainsKey("p3") && unlinked["p3"] == null, unlinked.ToString());
				Assert.Equal("Awaken_NotCanAwaken", role.Refused(Awaken, new DData("iid", lancer)));
				role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", lancer, "quality", 3));
				role.Command(Awaken, new DData("iid", lancer));
				role.Command(AwakenBack, new DData("iid", lancer));
				role.Command(Awaken, new DData("iid", lancer));
				role.Command(DressChange, new DData("id", 1230111));
				role.Command(Dress, new DData("unitId", 12301, "index", 1));
				Assert.Equal("Data_Error", role.Refused(Dress, new DData("unitId", 12301, "index", 2)));
				role.AssertNoError();
			}
			using TestClient again = this.server.Server.Login(account);
			DData kept = again.Entry.QueryData("role");
			Assert.Equal(30002, kept.QueryData("fi").QueryInt("ic"));
			Assert.Equal(38001, kept.QueryData("fi").QueryInt("tl"));
			Assert.Equal(3, kept.QueryData("profile").QueryInt("p21"));
			Assert.Equal(2, kept.QueryData("profile").QueryInt("bag"));
			DData unit = kept.QueryData("units").QueryData(lancer.UID());
			Assert.True(unit.QueryBoolean("p1"));
			Assert.Equal(1, unit.QueryInt("a"));
		}

		[Fact]
		public void AnUnlinkedUnitIsRefusedADislinkAndPaysNothing()
		{
			using TestClient role = this.server.Login();
			long lancer = GetUnit(role, 12301);
			Assert.Equal("Data_Error", role.Refused(Dislink, new DData("iid", lancer)));

			long knight = GetUnit(role, 14005);
			role.Command(Link, new DData("iid", lancer, "link", knight));
			Assert.Equal(100, role.Command(Dislink, new DData("iid", lancer)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			role.AssertNoError();
		}

		[Fact]
		public void AHeroCommentIsShownToAnotherRoleWhoseLikeIsCountedAndCancelled()
		{
			using TestClient author = this.server.Login();
			long archer = GetUnit(author, 12005);
			DData post = new DData("id", 12005, "p1", "a fine archer");
			Assert.Equal("Hero_Comment_Quality", author.Refused(CommentPost, post));
			author.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", archer, "quality", 41));
			author.Command(CommentPost, post);
			Assert.Equal("Hero_Comment_Only_One", author.Refused(CommentPost, new DData("id", 12005, "p1", "again")));
			author.Command(CommentScore, new DData("id", 12005, "score", 3));
			author.AssertNoError();

			using TestClient reader = this.server.Login();
			string guid = author.ActorId.UID();
			DData get = new DData("id", 12005, "page", 1);
			int count = reader.Command(CommentGet, get).QueryInt("count");
			reader.Command(CommentScore, new DData("id", 12005, "score", 5));
			DData shown = reader.Command(CommentGet, get);
			Assert.Equal(count + 1, shown.QueryInt("count"));
			Assert.Equal("a fine archer", shown.QueryData("p1").QueryData(guid).QueryString("p2"));
			Assert.Equal(1, reader.Command(CommentGood, new DData("id", 12005, "guid", guid)).QueryInt("p1"));
			Assert.Equal(1, reader.Command(CommentGet, get).QueryData("p1").QueryData(guid).QueryInt("p3"));
			Assert.Equal(-1, reader.Command(CommentGood, new DData("id", 12005, "guid", guid)).QueryInt("p1"));
			Assert.Equal(0, reader.Command(CommentGet, get).QueryData("p1").QueryData(guid).QueryInt("p3"));
			reader.AssertNoError();
		}

		/// <summary>
		/// A breakthrough (2105) needs the resonance level of ResonanceMax's row (75, level 99), reached
		/// by GM; the Swordsman 12002, Blue and at its cap, keeps its quality under GM and unlocks guide 204.
		/// </summary>
		[Fact]
		public void ABreakthroughNeedsTheMaxResonanceLevel()
		{
			using TestClient role = this.server.Login();
			role.Command(LevelUp, new DData("iid", GetUnit(role, 12301), "lv", 10));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 75));
			Assert.Equal("Unit_Resonate_BreakThroughLv", role.Refused(Breakthrough));
			role.Gm("unit_oper", new DData("type", "resonate_lv", "lv", 99));
			role.Command(Breakthrough);

			long swordsman = GetUnit(role, 12002);
			DData gm = role.Gm("unit_oper", new DData("type", "set_unit_quality", "iid", swordsman, "quality", 44));
			Assert.False(gm.QueryData("_update").ContainsKey("units"), gm.ToString());
			role.AssertNoError();
		}
	}
}
