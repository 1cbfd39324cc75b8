using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More of the operator's tools over HTTP on the shared test server: setting a role's item
	/// with SetItem, where diamonds are a profile field rather than a bag item, and an account's
	/// chat ban, which the login server hands to each later login.
	/// </summary>
	[Collection("Server")]
	public class WebAdminMoreTests
	{
		private readonly ServerFixture server;

		public WebAdminMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AnOperatorGivesAndTakesARolesDiamondsAndTheReplyCountsFromItsProfile()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();

			DData given = WebAdminClient.Api(this.server, "SetItem", new DData("role", guid, "item", 1002, "type", 1, "num", 50)).QueryData("data");
			Assert.Equal(0, given.QueryLong("oldNum"));
			Assert.Equal(50, given.QueryLong("newNum"));
			// the count before a take is read where the diamonds are, as the count after is
			DData taken = WebAdminClient.Api(this.server, "SetItem", new DData("role", guid, "item", 1002, "type", 2, "num", 20)).QueryData("data");
			Assert.Equal(50, taken.QueryLong("oldNum"));
			Assert.Equal(30, taken.QueryLong("newNum"));

			role.Push(6, push => push.QueryData("_update").QueryData("profile")?.QueryLong("diamond") == 30);
			Assert.Equal(30, WebAdminClient.Api(this.server, "QueryItem", new DData("role", guid, "item", 1002)).QueryData("data").QueryLong("num"));
			// a type other than give (1) or take (2) is refused and changes nothing
			Assert.Equal(1001, WebAdminClient.Api(this.server, "SetItem", new DData("role", guid, "item", 1002, "type", 3, "num", 5)).QueryInt("code", -1));
			role.AssertNoError();
		}

		[Fact]
		public void AChatBanOnARolesAccountKeepsItsLaterLoginsChatToItself()
		{
			string account;
			string guid;
			using (TestClient role = this.server.Login())
			{
				account = role.Account;
				guid = role.ActorId.UID();
				Assert.Equal(0, WebAdminClient.Api(this.server, "AddBlackChatByRole", new DData("role", guid, "time", 3600, "reason", "test")).QueryInt("code", -1));
			}
			// a ban of no time is refused
			Assert.Equal(4002, WebAdminClient.Api(this.server, "AddBlackChatByRole", new DData("role", guid)).QueryInt("code", -1));

			// the next login carries the login server's ban, so the chat is echoed marked forbidden (1)
			using TestClient again = this.server.Server.Login(account);
			again.Command(1205, new DData("c", new Chat { Channel = ChatChannel.Share, Type = ChatType.ShareDraw, Message = "hi" }));
			Chat echoed = again.Push(508).Query<Chat>("c");
			Assert.Equal(ChatState.Forbidden, echoed.State);
			again.AssertNoError();
		}
	}
}
