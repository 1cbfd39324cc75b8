using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The world tree and the shape guide through the client on the shared test server, with the
	/// shipped rows: world tree level 1 costs 10 of item 1257; the shape guide's first step takes one
	/// guide point 1278, runs a minute and gives 100 gold.
	/// </summary>
	[Collection("Server")]
	public class UnitSystemsTests
	{
		private readonly ServerFixture server;

		public UnitSystemsTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void TheWorldTreeRisesForItsItemAndTheShapeGuideRunsAndFinishes()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1257, "count", 15), new DData("id", 1278, "count", 1) }));

			DData grown = role.Command(8801).QueryData("_update");
			Assert.Equal(1, grown.QueryData("profile").QueryInt("p38"));
			Assert.Equal(5, grown.QueryData("items").QueryData(RadixHelper.UID(1257)).QueryInt("num"));
			Assert.Equal("Data_Error", role.Refused(8801));

			role.Command(8890);
			Assert.Equal("Data_Error", role.Refused(8891));
			role.Gm("shape_oper", new DData("type", "shapeguide_time"));
			DData finished = role.Command(8891).QueryData("_update").QueryData("profile");
			Assert.Equal(1, finished.QueryInt("p40"));
			Assert.Equal(100, finished.QueryInt("gold"));
			role.AssertNoError();
		}

		[Fact]
		public void TheShapeGuideRunsOnlyWithItsPointAndNotWhileAStepRuns()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("ShapeGuide_NoItem", role.Refused(8890));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1278, "count", 2) }));
			role.Command(8890);
			Assert.Equal("Data_Error", role.Refused(8890));
		}
	}
}
