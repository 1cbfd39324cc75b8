using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The market and the emblems' skills and marks, through the client on the shared test server,
	/// with the shipped rows: the market theme 2301 draws with a chosen token (2311-2314, 10 gold a
	/// draw) and exchanges 10 diamonds for 100 gold five times a day (row 1); the lens theme 2302
	/// draws with 2316; a card emblem 1451 rolls one skill of two (1, 2); a mark 1460 stars up into
	/// 1461 with another of its skill and 100 gold, and 1461 goes back for 10 diamonds; an awakened
	/// sword decomposes into the red sword 20004 (the awake's first level, given back in red).
	/// </summary>
	[Collection("Server")]
	public class ItemsMoreTests
	{
		private readonly ServerFixture server;

		public ItemsMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		private static void Get(TestClient role, params int[] idCounts)
		{
			var items = new List<DData>();
			for (int i = 0; i < idCounts.Length; i += 2)
				items.Add(new DData("id", idCounts[i], "count", idCounts[i + 1]));
			role.Gm("item_oper", new DData("type", "get", "items", items));
		}

		[Fact]
		public void TheMarketDrawsWithTheChosenTokenExchangesForDiamondsAndTheLensDraws()
		{
			using TestClient role = this.server.Login();
			Get(role, 2311, 3, 2316, 1, 1002, 100);

			Assert.Equal("Theme_MarketDraw_Empty", role.Refused(1901, new DData("id", 2301, "num", 1)));
			role.Command(1902, new DData("id", 2301, "item", 2311));
			DData drawn = role.Command(1901, new DData("id", 2301, "num", 2));
			Assert.Equal(20, drawn.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal(1, drawn.QueryData("_update").QueryData("items").QueryData(RadixHelper.UID(2311)).QueryInt("num"));
			Assert.Equal("NotEnough_Item", role.Refused(1901, new DData("id", 2301, "num", 2)));

			DData exchanged = role.Command(1903, new DData("id", 2301, "no", 1, "num", 2));
			Assert.Equal(80, exchanged.QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Theme_MarketDraw_CountLimit", role.Refused(1903, new DData("id", 2301, "no", 1, "num", 4)));

			Assert.Equal(230, role.Command(1904, new DData("id", 2302, "num", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.AssertNoError();
		}

		[Fact]
		public void ACardEmblemsRolledSkillIsSavedAndAnotherSelectedForItsRareValue()
		{
			using TestClient role = this.server.Login();
			DData got = role.Command(100, new DData("cmd", "item_oper", "args", new DData("type", "get", "items", new List<DData> { new DData("id", 1451, "count", 1), new DData("id", 1001, "count", 1000), new DData("id", 1434, "count", 5) })));
			long id = got.QueryData("_bonus").Values.Cast<DData>().Single(b => b.QueryInt("ID") == 1451).QueryLong("IID");

			Assert.Equal("Emblem_Reset_Empty", role.Refused(4235, new DData("id", id)));
			DData reset = (DData)role.Command(4234, new DData("id", id)).QueryData("_update").QueryData("emblems").Values.Single();
			DData saved = (DData)role.Command(4235, new DData("id", id)).QueryData("_update").QueryData("emblems").Values.Single();
			Assert.Equal(reset.QueryIntArray("ts"), saved.QueryIntArray("s"));

			// the reset's rare value pays one select
			DData selected = (DData)role.Command(4238, new DData("id", id, "s", 0, "item", 2)).QueryData("_update").QueryData("emblems").Values.Single();
			Assert.Equal(new[] { 2001 }, selected.QueryIntArray("s"));
			Assert.Equal("Emblem_Replace_NotEnough", role.Refused(4238, new DData("id", id, "s", 0, "item", 2)));
			role.AssertNoError();
		}

		[Fact]
		public void AMarkStarsUpOnAnotherOfItsKindAndGoesBackToTwoOfThem()
		{
			using TestClient role = this.server.Login();
			DData got = role.Command(100, new DData("cmd", "item_oper", "args", new DData("type", "get", "items", new List<DData> { new DData("id", 1460, "count", 3), new DData("id", 1001, "count", 1000), new DData("id", 1002, "count", 100) })));
			// three marks over two skills: one skill has two of them at least
			int mark = got.QueryData("_update").QueryData("emblems").Values.Cast<DData>().OrderByDescending(e => e.QueryInt("num")).First().QueryInt("ClassId");

			DData starred = role.Command(4241, new DData("id", mark));
			int star = starred.QueryInt("id");
			Assert.Equal(146100 + mark % 100, star);
			Assert.Equal(900, starred.QueryData("_update").QueryData("profile").QueryInt("gold"));

			DData back = role.Command(4240, new DData(star.ToString(), 1), withActorId: false).QueryData("_update");
			Assert.Equal(90, back.QueryData("profile").QueryInt("diamond"));
			Assert.Equal(1050, back.QueryData("profile").QueryInt("gold"));
			Assert.Equal("Emblem_Cant_Back", role.Refused(4240, new DData(star.ToString(), 1), withActorId: false));
			role.AssertNoError();
		}

		[Fact]
		public void AnAwakenedSwordDecomposesIntoTheRedEquipItsFirstAwakeTook()
		{
			using TestClient role = this.server.Login();
			Get(role, 20001, 2);

			long sword = role.Command(4214, new DData("id", 20001, "mat", new DData("20001", 1))).QueryLong("id");
			DData back = role.Command(4208, new DData("ids", new List<long> { sword })).QueryData("_update");
			Assert.Equal(1, back.QueryData("equips").QueryData(RadixHelper.UID(20004)).QueryInt("num"));
			Assert.Equal("Data_Error", role.Refused(4208, new DData("ids", new List<long> { sword })));
			role.AssertNoError();
		}
	}
}
