/*
 * Each test logs a fresh role in on the shared server, grants what a step needs through GM
 * operations, then sends numbered commands and checks either the changed fields under "_update" or
 * the refusal's error key. Steps within a test run in order because each builds on the items and
 * gold the earlier ones left, so moving or removing a grant changes every later count.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The world tree, the shape guide and the zodiac through the client on the shared test server,
	/// with the shipped rows: world tree level 1 costs 10 of item 1257, and a first orange hero (the archer 12005)
	/// grows 10 to harvest; the shape guide's first step
	/// takes one guide point 1278, runs a minute and gives 100 gold; each job has one zodiac star
	/// (the summoner's is 1) of two levels, each costing a star stone 1050 and 100 gold, and the
	/// stele two levels of a star stone each; title level 1's one task is a day's login (50 gold),
	/// level 2's two days' login; the throne 3001 (quality Blue) is composed of 10 pieces 30011 and
	/// its one level costs a throne stone 1085 and 100 gold, which a rebirth (500 diamonds) returns; the engine's level 1 costs 10 pistons 1052 and pays 50 crystals 1013 once.
	/// </summary>
	[Collection("Server")]
	public class UnitSystemsTests
	{
		/// <summary>
		/// The shared fixture xUnit hands to every test of the Server collection; each test logs in
		/// its own role from it.
		/// </summary>
		private readonly ServerFixture server;

		public UnitSystemsTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheWorldTreeRisesForItsItemAndTheShapeGuideRunsAndFinishes()
		{
			using TestClient role = this.server.Login();
			// 15 of item 1257 covers the tree's level 1 cost of 10 and leaves the 5 checked after
			// it; the one guide point starts the guide's first step.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1257, "count", 15), new DData("id", 1278, "count", 1) }));

			DData grown = role.Command(8801).QueryData("_update");
			Assert.Equal(1, grown.QueryData("profile").QueryInt("p38"));
			Assert.Equal(5, grown.QueryData("items").QueryData(RadixHelper.UID(1257)).QueryInt("num"));
			Assert.Equal("Data_Error", role.Refused(8801));
			// The orange archer lets a harvest add its 10 to the 5 left, giving 15.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 12005, "count", 1) }));
			Assert.Equal(15, role.Command(8800).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1257)).QueryInt("num"));

			role.Command(8890);
			// Finishing before the step's minute has run is refused; the shapeguide_time GM
			// operation lets the next finish succeed.
			Assert.Equal("Data_Error", role.Refused(8891));
			role.Gm("shape_oper", new DData("type", "shapeguide_time"));
			DData finished = role.Command(8891).QueryData("_update").QueryData("profile");
			Assert.Equal(1, finished.QueryInt("p40"));
			Assert.Equal(100, finished.QueryInt("gold"));

			role.Gm("role_oper", new DData("type", "unlock_system", "id", 6));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1050, "count", 2) }));
			// Level 1 takes one of the two stones and all 100 gold the shape guide paid, so gold
			// falls to 0.
			DData starred = role.Command(1751, new DData("star", 1, "level", 1)).QueryData("_update");
			Assert.Equal(1, starred.QueryData("items").QueryData(RadixHelper.UID(1050)).QueryInt("num"));
			Assert.Equal(0, starred.QueryData("profile").QueryInt("gold"));
			// Star 9 is not a star of the role's job, so it is refused.
			Assert.Equal("Data_Error", role.Refused(1751, new DData("star", 9, "level", 1)));
			Assert.Equal(1, role.Command(1753).QueryData("_update").QueryData("zodiac").QueryInt("lv"));

			// Claiming title task 1 (a day's login) lets the title rise to level 2.
			role.Command(9071, new DData("id", 1));
			Assert.Equal(2, role.Command(9070).QueryData("_update").QueryData("fi").QueryInt("tlv"));

			// Ten pieces compose the throne at level 1; the stone and 100 gold pay its one level,
			// taking it to 2.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 30011, "count", 10), new DData("id", 1085, "count", 1), new DData("id", 1001, "count", 100) }));
			Assert.NotNull(role.Command(1746, new DData("throne", 3001)).QueryData("_update").QueryData("throne").QueryData("3001"));
			Assert.Equal("Throne_Unlocked", role.Refused(1746, new DData("throne", 3001)));
			Assert.Equal(2, role.Command(1741, new DData("throne", 3001)).QueryData("_update").QueryData("throne").QueryData("3001").QueryInt("lv"));

			// With no pistons the engine is refused; the 10 granted next pay its level 1.
			Assert.Equal("NotEnough_Material", role.Refused(6800));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1052, "count", 10) }));
			Assert.Equal(1, role.Command(6800).QueryData("_update").QueryData("profile").QueryInt("p15"));
			// The level 1 reward pays 50 crystals once; claiming it again is refused.
			Assert.Equal(50, role.Command(6801, new DData("lv", 1)).QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(1013)).QueryInt("num"));
			Assert.Equal("Data_Error", role.Refused(6801, new DData("lv", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void AThroneIsComposedOnlyOfItsPiecesAndRisesOnlyForItsStoneToItsCap()
		{
			using TestClient role = this.server.Login();
			// Nine pieces are one short of the ten a throne needs; the 100 gold is already there
			// so that only the missing stone refuses the level.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 30011, "count", 9), new DData("id", 1001, "count", 100) }));
			Assert.Equal("Throne_Chip_NoEnough", role.Refused(1746, new DData("throne", 3001)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 30011, "count", 1) }));
			role.Command(1746, new DData("throne", 3001));
			Assert.Equal("Throne_UpgradeItem_Deficiency", role.Refused(1741, new DData("throne", 3001)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1085, "count", 1) }));
			role.Command(1741, new DData("throne", 3001));
			// The throne's one level is its cap, so a second rise is refused.
			Assert.Equal("Throne_MaxLevel", role.Refused(1741, new DData("throne", 3001)));

			Assert.Equal("NotEnough_Diamond", role.Refused(1747, new DData("throne", 3001)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 500) }));
			// The rebirth for 500 diamonds sets the throne back to level 1 and returns the one
			// stone its level took.
			DData reborn = role.Command(1747, new DData("throne", 3001)).QueryData("_update");
			Assert.Equal(1, reborn.QueryData("throne").QueryData("3001").QueryInt("lv"));
			Assert.Equal(1, reborn.QueryData("items").QueryData(RadixHelper.UID(1085)).QueryInt("num"));
			// At level 1 there is no level left for a rebirth to take back.
			Assert.Equal("Throne_Min_Level", role.Refused(1747, new DData("throne", 3001)));
		}

		[Fact]
		public void ATitleRisesOnlyOnceEveryTaskOfItsLevelIsClaimedAndATaskPaysOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Title_Task_NoFinish", role.Refused(9070));
			Assert.Equal(50, role.Command(9071, new DData("id", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(9071, new DData("id", 1)));
			role.Command(9070);
			role.Command(9071, new DData("id", 2));
			// Claiming one task of level 2 is not enough while another of its tasks is unclaimed.
			Assert.Equal("Title_Task_NoFinish", role.Refused(9070));
		}

		[Fact]
		public void AZodiacStarStopsAtItsCapAndItsResetRefundsFreeOnceThenForDiamonds()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 6));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000), new DData("id", 1050, "count", 5) }));
			// Raising star 1 to level 2 spends two stones and 200 gold, its whole cap; the 1000
			// gold and 5 stones after the reset show both levels' cost came back.
			role.Command(1751, new DData("star", 1, "level", 2));
			Assert.Equal("Zodiac_MaxLevel", role.Refused(1751, new DData("star", 1, "level", 1)));

			DData refunded = role.Command(1752, new DData("job", "Summoner")).QueryData("_update");
			Assert.Equal(1000, refunded.QueryData("profile").QueryInt("gold"));
			Assert.Equal(5, refunded.QueryData("items").QueryData(RadixHelper.UID(1050)).QueryInt("num"));
			// With no level left the reset is refused; once a level is raised again, the free
			// reset is used up and the next one needs diamonds.
			Assert.Equal("Zodiac_UnActive", role.Refused(1752, new DData("job", "Summoner")));
			role.Command(1751, new DData("star", 1, "level", 1));
			Assert.Equal("NotEnough_Diamond", role.Refused(1752, new DData("job", "Summoner")));
		}

		[Fact]
		public void TheShapeGuideRunsOnlyWithItsPointAndNotWhileAStepRuns()
		{
			using TestClient role = this.server.Login();
			// Without a guide point the guide won't start; with two points granted, a second start
			// while the first step runs is still refused, so that refusal comes from the running
			// step, not from the items.
			Assert.Equal("ShapeGuide_NoItem", role.Refused(8890));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1278, "count", 2) }));
			role.Command(8890);
			Assert.Equal("Data_Error", role.Refused(8890));
		}
	}
}
