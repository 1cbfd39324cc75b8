using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A role's chat and head frames through the client's path: a shared
	/// draw (1220) pays the one shipped `ShareDrawConfig` row (100 gold) and keeps its id for the day;
	/// the head frame 36019 lasts 60 seconds, after which the head recovery (1219) takes it back; the
	/// group query (1221) answers the shipped `QQGroupConfig` row when its remote list can't be read.
	/// </summary>
	[Collection("Server")]
	public class RoleChatMailMoreTests
	{
		private const int ShareDraw = 1220, RecoveryHead = 1219, QQGroup = 1221;

		private readonly ServerFixture server;

		public RoleChatMailMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ASharedDrawPaysItsRowOnceAnIdAndARunOutHeadFrameIsTakenBack()
		{
			// On a server of its own: the clock's shift would move the shared server's day and week
			// jobs (the ladder's season among them) on when it is run near midnight.
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();

			DData shared = role.Command(ShareDraw, new DData("id", "d1"));
			Assert.Equal(100L, shared.QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Contains("\"d1\"", shared.QueryData("_update").QueryData("daily").ToString());
			Assert.Equal("Chat_SharedTheirs", role.Refused(ShareDraw, new DData("id", "d1")));
			Assert.Equal("Chat_Empty", role.Refused(ShareDraw));

			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 36019, "count", 1) }));
			Assert.False(role.Command(RecoveryHead).ContainsKey("num"));
			role.Gm("shift_time", new DData("value", 120));
			Assert.Equal(1, role.Command(RecoveryHead).QueryInt("num"));
			Assert.False(role.Command(RecoveryHead).ContainsKey("num"));
			role.AssertNoError();
		}

		[Fact]
		public void TheGroupQueryAnswersTheLocalRowWhenTheRemoteListCantBeRead()
		{
			using TestClient role = this.server.Login();

			// The remote list's .example address never resolves, so HttpX logs its ERROR.
			DData group = role.Command(QQGroup);
			Assert.Equal("100001", group.QueryString("g"));
			Assert.Equal("https://group.example/join/100001", group.QueryString("u"));
		}
	}
}
