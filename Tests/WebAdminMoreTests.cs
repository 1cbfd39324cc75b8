using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More of the operator's tools over HTTP on the shared test server: setting a role's item
	/// with SetItem, where diamonds are a profile field rather than a bag item.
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

			DData profile;
			do
			{
				profile = role.Push(6).QueryData("_update").QueryData("profile");
			}
			while (profile == null || profile.QueryLong("diamond") != 30);
			Assert.Equal(30, WebAdminClient.Api(this.server, "QueryItem", new DData("role", guid, "item", 1002)).QueryData("data").QueryLong("num"));
			// a type other than give (1) or take (2) is refused and changes nothing
			Assert.Equal(1001, WebAdminClient.Api(this.server, "SetItem", new DData("role", guid, "item", 1002, "type", 3, "num", 5)).QueryInt("code", -1));
			role.AssertNoError();
		}
	}
}
