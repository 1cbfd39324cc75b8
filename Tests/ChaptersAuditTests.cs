using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Race draws and red dots, through the client on the shared test server:
	/// every race's crystal draw gives an orange hero of its race (the common races 2, 3, 4 and 6
	/// and the Darkin 5 each ship one with a draw weight), and a red dot once seen is kept for the
	/// day.
	/// </summary>
	[Collection("Server")]
	public class ChaptersAuditTests
	{
		private readonly ServerFixture server;

		public ChaptersAuditTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// A common race's draw takes 1000 crystals for its orange; a dimming race's first draw
		/// (Darkin) takes 2000 for its own orange. A red dot (1016) is recorded once, and a second
		/// look leaves it as it was.
		/// </summary>
		[Fact]
		public void EveryRacesCrystalDrawGivesItsOrangeAndARedDotIsKept()
		{
			using TestClient role = this.server.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 99));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1070, "count", 6000) }));
			int[] races = { 2, 3, 4, 6, 5 };
			int[] heroes = { 12025, 13324, 13424, 13624, 13524 };
			for (int i = 0; i < races.Length; i++)
			{
				DData drawn = role.Command(6057, new DData("race", races[i]));
				Assert.Equal(heroes[i], ((DData)drawn.QueryData("bonus").Values.Single()).QueryInt("ID"));
			}
			Assert.Equal("Draw_RaceDrawAccu_Cost", role.Refused(6057, new DData("race", 2)));

			Assert.Equal(1, role.Command(1016, new DData("id", 5)).QueryData("_update").QueryData("recordd").QueryInt("gj_5"));
			Assert.False(role.Command(1016, new DData("id", 5)).QueryData("_update").ContainsKey("recordd"));
			role.AssertNoError();
		}
	}
}
