using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Collections, drones, the throne's units, energy and fetters, the ark, parts and engine talents through the client on the
	/// shared test server, with the shipped rows: the blue collection 20221 is composed of 10
	/// pieces 202211, activated (collect value 10, which opens the first skill slot; 15 the
	/// second), starred once for 5 more and raised a level for a star stone 1050 and 100 gold; its
	/// set 2201 gives skill 22001; the stele's map 1 has one begin node 10002 (a star stone).
	/// Drone 1 enables free, fills its four slots for a part 1180 each, breaks and rises to its
	/// top level 2 for a part 1181 and 100 gold, and stars once for a part 1182. The blue thrones
	/// 3001 and 3002 (10 pieces each) open slot 0 at star 0 and slot 1 at star 1; their fetter
	/// 2201 rises to level 1 once both are at star 1. The shape 2201 unlocks for 10 pieces 22011
	/// and stars once for 5; the artisan's level 2 (10 ark experience 1222, 100 gold) opens the
	/// second skill slot; only the red shape 2202 may be wished; a draw (free once a day, then for diamonds) gives a
	/// piece 22011 and ark experience, and 10 draws fill the score box (100 gold). A part piece 1143 rolls an army
	/// 91011 of quality Purple (the least part quality, GlobalConstant.PartQuality), two of which merge into an orange one; engine talent 1 takes 1 then 2 pistons 1052
	/// and opens talent 2. The decompositions (1740, 4012, 7560) read every argument key as an id,
	/// so they are sent without actorId; each pays 10 gold a piece.
	/// </summary>
	[Collection("Server")]
	public class UnitSystemsMoreTests
	{
		private readonly ServerFixture server;

		public UnitSystemsMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		private static DData Items(params int[] idCounts)
		{
			var items = new List<DData>();
			for (int i = 0; i < idCounts.Length; i += 2)
			{
				items.Add(new DData("id", idCounts[i], "count", idCounts[i + 1]));
			}
			return new DData("type", "get", "items", items);
		}

		[Fact]
		public void ACollectionADroneAndAThronesUnitsEnergyAndFetterRise()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(202211, 15, 1050, 2, 1001, 100));
			Assert.NotNull(role.Command(4001, new DData("id", 20221)).QueryData("_update").QueryData("collections").QueryData("20221"));
			Assert.Equal("Data_Error", role.Refused(4001, new DData("id", 20221)));
			Assert.Equal(10, role.Command(4002, new DData("id", 20221)).QueryData("_update").QueryData("profile").QueryInt("p1"));
			Assert.Equal(1, role.Command(4003, new DData("id", 20221)).QueryData("_update").QueryData("collections").QueryData("20221").QueryInt("st"));
			Assert.Equal(1, role.Command(4004, new DData("id", 20221)).QueryData("_update").QueryData("collections").QueryData("20221").QueryInt("lv"));
			Assert.Equal("Collection_Max_Level", role.Refused(4004, new DData("id", 20221)));
			Assert.Equal(new List<int> { 22001 }, role.Command(4006, new DData("skill", 22001)).QueryData("_update").QueryData("profile").QueryData("p46").QueryIntList("0"));
			role.Command(4008, new DData("id", 1));
			role.Command(4010, new DData("id", 10002));
			Assert.Equal("Collection_Stele_NodeActived", role.Refused(4010, new DData("id", 10002)));

			role.Gm("item_oper", Items(1180, 4, 1181, 2, 1182, 1, 1001, 200));
			role.Command(9106, new DData("id", 1));
			Assert.Equal(new List<int> { 1, 2, 3, 4 }, role.Command(9101, new DData("id", 1)).QueryIntList("p1"));
			Assert.Equal("Data_Error", role.Refused(9102, new DData("id", 1)));
			role.Command(9103, new DData("id", 1));
			Assert.Equal(2, role.Command(9102, new DData("id", 1)).QueryData("_update").QueryData("drone").QueryData("1").QueryInt("p1"));
			Assert.Equal(1, role.Command(9104, new DData("id", 1)).QueryData("_update").QueryData("drone").QueryData("1").QueryInt("p3"));

			DData units = role.Gm("item_oper", Items(30011, 20, 30021, 20, 12301, 1)).QueryData("_update").QueryData("units");
			long hero = units.Keys.Single().UID();
			role.Command(1746, new DData("throne", 3001));
			role.Command(1746, new DData("throne", 3002));
			Assert.Equal(new List<long> { hero, 0 }, role.Command(1742, new DData("throne", 3001, "slot", 0, "unit", hero)).QueryData("_update").QueryData("throne").QueryData("3001").QueryLongList("us"));
			Assert.Equal("Throne_Slot_Lock", role.Refused(1742, new DData("throne", 3001, "slot", 1, "unit", hero)));
			Assert.Equal(3002, role.Command(1748, new DData("throne", 3001, "inject", 3002)).QueryData("_update").QueryData("throne").QueryData("3001").QueryInt("it"));
			Assert.Equal("ArkLab_Shape_NoActive", role.Refused(1750, new DData("id", 2201)));
			role.Command(1745, new DData("throne", 3001));
			role.Command(1745, new DData("throne", 3002));
			role.Command(1750, new DData("id", 2201));
			Assert.Equal("ArkLab_Shape_NoUpgrade", role.Refused(1750, new DData("id", 2201)));
			role.AssertNoError();
		}

		[Fact]
		public void AShapeAnArtisanPartsAndEngineTalentsRise()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(22011, 15, 1222, 10, 1001, 100, 1143, 3, 1052, 3));
			Assert.Equal("Data_Error", role.Refused(7552, new DData("id", 2201)));
			Assert.NotNull(role.Command(7551, new DData("id", 2201)).QueryData("_update").QueryData("shapes").QueryData("2201"));
			Assert.Equal(1, role.Command(7552, new DData("id", 2201)).QueryData("_update").QueryData("shapes").QueryData("2201").QueryInt("st"));
			Assert.Equal("ArkLab_MaxStar", role.Refused(7552, new DData("id", 2201)));
			role.Command(7550, new DData("id", 2201));
			Assert.Equal("ArkLab_Slot_Lock", role.Refused(7558, new DData("skill", 22011, "slot", 1)));
			Assert.Equal(2, role.Command(7553).QueryData("_update").QueryData("profile").QueryInt("p16"));
			Assert.Equal(new List<int> { 0, 22011 }, role.Command(7558, new DData("skill", 22011, "slot", 1)).QueryData("_update").QueryData("profile").QueryData("p45").QueryIntList("0"));
			Assert.Equal(new List<int> { 22011, 0 }, role.Command(7557, new DData("skill", 22011, "slot", 0)).QueryData("_update").QueryData("profile").QueryData("p45").QueryIntList("0"));
			Assert.Equal("ArkLab_Shape_QualityLimit", role.Refused(7561, new DData("s", 2201)));
			Assert.Equal(2202, role.Command(7561, new DData("s", 2202)).QueryData("_update").QueryData("profile").QueryInt("p36"));
			Assert.Equal(2, role.Command(7555, new DData("num", 1)).QueryDataList("rewards").Count);
			Assert.Equal("NotEnough_Diamond", role.Refused(7555, new DData("num", 1)));
			role.Gm("item_oper", Items(1002, 2000));
			role.Command(7555, new DData("num", 10));
			Assert.Equal(100, role.Command(7556).QueryData("_update").QueryData("profile").QueryInt("gold"));

			Assert.Equal(3, role.Command(6850, new DData("num", 0)).QueryInt("1"));
			Assert.Equal(1, role.Command(6852, new DData("configId", 2201, "num", 1)).QueryInt("2201"));
			Assert.Equal("NotEnough_Item", role.Refused(6852, new DData("configId", 2201, "num", 1)));

			Assert.Equal("EngineTalent_NoFrontLevel", role.Refused(8980, new DData("id", 2)));
			role.Command(8980, new DData("id", 1));
			Assert.Equal(2, role.Command(8980, new DData("id", 1)).QueryData("_update").QueryData("enginetalent").QueryInt("lv"));
			Assert.Equal(3, role.Command(8982).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1052)).QueryInt("num"));
			role.AssertNoError();
		}

		[Fact]
		public void ACollectionSkillWantsItsSetActiveAndASlotTheCollectValueOpens()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(202211, 15));
			role.Command(4001, new DData("id", 20221));
			Assert.Equal("Collection_SkillLock", role.Refused(4006, new DData("skill", 22001, "slot", 0)));
			role.Command(4002, new DData("id", 20221));
			Assert.Equal("Collection_Slot_Lock", role.Refused(4006, new DData("skill", 22001, "slot", 1)));
			role.Command(4003, new DData("id", 20221));
			Assert.Equal(new List<int> { 0, 22001 }, role.Command(4006, new DData("skill", 22001, "slot", 1)).QueryData("_update").QueryData("profile").QueryData("p46").QueryIntList("0"));
			Assert.Equal(new List<int> { 0, 0 }, role.Command(4007, new DData("slot", 1)).QueryData("_update").QueryData("profile").QueryData("p46").QueryIntList("0"));
		}

		[Fact]
		public void ASwapEquipsNoCollectionSkillWhoseSetIsNotActive()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(202211, 10));
			role.Command(4001, new DData("id", 20221));
			Assert.Equal("Collection_SkillLock", role.Refused(4005, new DData("skill", 22001, "slot", 0)));
		}

		[Fact]
		public void AStarResetRefundsItsPartsOnceInThreeDaysAndASteleResetItsNodes()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(1182, 1, 1050, 1));
			role.Command(9106, new DData("id", 1));
			Assert.Equal("Data_Error", role.Refused(9105, new DData("id", 1)));
			role.Command(9104, new DData("id", 1));
			Assert.Equal(1, role.Command(9105, new DData("id", 1)).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1182)).QueryInt("num"));
			role.Command(9104, new DData("id", 1));
			Assert.Equal("Data_Error", role.Refused(9105, new DData("id", 1)));

			role.Command(4010, new DData("id", 10002));
			Assert.Equal(1, role.Command(4011, new DData("id", 1)).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1050)).QueryInt("num"));
			Assert.Equal("Collection_Stele_ResetCool", role.Refused(4011, new DData("id", 1)));
		}

		[Fact]
		public void ADroneEnabledAgainKeepsItsLevel()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(1180, 4, 1181, 2, 1001, 200));
			role.Command(9106, new DData("id", 1));
			role.Command(9101, new DData("id", 1));
			role.Command(9103, new DData("id", 1));
			Assert.Equal(2, role.Command(9102, new DData("id", 1)).QueryData("_update").QueryData("drone").QueryData("1").QueryInt("p1"));
			role.Command(9106, new DData("id", 1));
			role.AssertNoError();
			using TestClient again = this.server.Server.Login(role.Account);
			Assert.Equal(2, again.Entry.QueryData("role").QueryData("drone").QueryData("1").QueryInt("p1"));
		}

		[Fact]
		public void TheDecompositionsPayTenGoldAPieceOfAThroneACollectionAndAShape()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", Items(30011, 1, 202211, 1, 22011, 1));
			Assert.Equal(10, role.Command(1740, new DData("3001", 1), withActorId: false).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(20, role.Command(4012, new DData("20221", 1), withActorId: false).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(30, role.Command(7560, new DData("2201", 1), withActorId: false).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Throne_NotSelected", role.Refused(1740, new DData(), withActorId: false));
			Assert.Equal("Decompose_NotSelected", role.Refused(4012, new DData(), withActorId: false));
			Assert.Equal("ArkLab_Shape_NotSelected", role.Refused(7560, new DData(), withActorId: false));
			role.AssertNoError();
		}
	}
}
