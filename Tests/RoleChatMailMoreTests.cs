using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A role's chat through the client's path on the shared test server: a shared draw (1220) pays
	/// the one shipped `ShareDrawConfig` row (100 gold) and keeps its id for the day.
	/// </summary>
	[Collection("Server")]
	public class RoleChatMailMoreTests
	{
		private const int ShareDraw = 1220;

		private readonly ServerFixture server;

		public RoleChatMailMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ASharedDrawPaysItsRowOnceAnId()
		{
			using TestClient role = this.server.Login();

			DData shared = role.Command(ShareDraw, new DData("id", "d1"));
			Assert.Equal(100L, shared.QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Contains("\"d1\"", shared.QueryData("_update").QueryData("daily").ToString());
			Assert.Equal("Chat_SharedTheirs", role.Refused(ShareDraw, new DData("id", "d1")));
			Assert.Equal("Chat_Empty", role.Refused(ShareDraw));
			role.AssertNoError();
		}
	}
}
