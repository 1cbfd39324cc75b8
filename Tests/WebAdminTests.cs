/*
 * Drives the web admin, the dist server and the audit endpoint over HTTP against the shared test
 * server, then checks each effect through a logged-in TestClient. Admin calls go through
 * WebAdminClient.Api and pass when the answer's "code" is 0; QueryInt's default of -1 makes a
 * missing code fail. Game-side effects are read back with client commands, such as 2202 for the
 * mail list, or by waiting for pushes. Tests share one server, so titles, names and accounts are
 * derived from each role's ActorId or a new Guid so they don't collide with other tests' data.
 */
using System;
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The operator's tools over HTTP on the shared test server: the web admin's operations, its
	/// users and their grants, and the signed audit requests.
	/// </summary>
	[Collection("Server")]
	public class WebAdminTests
	{
		/// <summary>
		/// xUnit injects the "Server" collection's fixture through the constructor, so every test
		/// in this class talks to the same running server.
		/// </summary>
		private readonly ServerFixture server;

		public WebAdminTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AnOperatorMailsALoggedInRoleThatReadsItAndBlacklistsItSoItCannotLogIn()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();

			// Role mail lands in the online role's mail list as soon as the call returns.
			Assert.Equal(0, WebAdminClient.Api(this.server, "SendMailRoleMessage", new DData("role", guid, "title", "Welcome", "content", "Hello")).QueryInt("code", -1));
			Assert.Contains("\"title\":\"Welcome\"", role.Command(2202).QueryData("data").ToString());

			// The role file's "sp" section holds the game account, which GameLogin needs (it takes
			// the login account from the part before '@').
			string account = WebAdminClient.Api(this.server, "GetRoleFile", new DData("role", guid)).QueryData("data").QueryData("sp").QueryString("account");
			// Before the ban, a second login up to the game server enters the role and returns
			// null.
			Assert.Null(WebAdminClient.GameLogin(this.server, account));
			Assert.Equal(0, WebAdminClient.Api(this.server, "AddBlackRole", new DData("role", guid, "time", -1, "reason", "test")).QueryInt("code", -1));
			// After AddBlackRole, the game login is refused with that message.
			Assert.Equal("User_Role_Blocked", WebAdminClient.GameLogin(this.server, account));
			role.AssertNoError();
		}

		[Fact]
		public void ABannedAddressKeepsItsReasonWhenSentToTheOtherServers()
		{
			// The ban is round-tripped through the byte form sent between servers, and time,
			// reason and address must all come back unchanged.
			BlackIp ip = BlackIp.FromBytes(BlackIp.ToBytes(new BlackIp { Time = -1, Reason = "spam", Address = System.Net.IPAddress.Parse("10.0.0.5") }));
			Assert.Equal((-1, "spam", "10.0.0.5"), (ip.Time, ip.Reason, ip.Address.ToString()));
		}

		[Fact]
		public void ADistrictMailReachesALoggedInRolesNextMailRefreshAndALaterRoleOnce()
		{
			using TestClient role = this.server.Login();
			// ActorId % 100000000 makes the title unique to this role, so other tests' district
			// mails don't affect the count.
			string title = "Dist" + role.ActorId % 100000000;
			// Splitting on the quoted title gives one more piece than there are matches, so
			// subtracting 1 counts how often the mail appears.
			int Listed(TestClient one) => one.Command(2202).QueryData("data").ToString().Split($"\"title\":\"{title}\"").Length - 1;

			Assert.Equal(0, WebAdminClient.Api(this.server, "SendMailDistMessage", new DData("dist", 100001, "title", title, "content", "Hello")).QueryInt("code", -1));
			Assert.Equal(1, Listed(role));
			// A second refresh still lists it once, so the district mail is not added again for
			// the same role.
			Assert.Equal(1, Listed(role));
			using TestClient later = this.server.Login();
			// A role that logs in after the send also receives the mail, exactly once.
			Assert.Equal(1, Listed(later));
			role.AssertNoError();
		}

		[Fact]
		public void AMadeAdminUserLogsInWithItsPasswordAndItsGrantsLimitWhatItsSessionMayCall()
		{
			// A random six-character suffix keeps repeated runs on the shared server from clashing
			// with accounts already made.
			string account = "op" + Guid.NewGuid().ToString("N").Substring(0, 6);
			// UserAdd takes the password Base64-encoded, the same encoding WebAdminClient.Login
			// applies before sending.
			string password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("mail1234"));
			// bit 4: role mail only
			Assert.Equal(0, WebAdminClient.Api(this.server, "UserAdd", new DData("account", account, "password", password, "privilege", 10, "permission", 1L << AdminPermission.RoleMailMessage)).QueryInt("code", -1));

			// A wrong password is answered with code 2003 and no token.
			Assert.Equal(2003, WebAdminClient.Login(this.server, account, "wrong123").QueryInt("code", -1));
			string token = WebAdminClient.Login(this.server, account, "mail1234").QueryData("data").QueryString("token");

			// Operations outside the grant, including making users, are refused with 1003 before
			// they run.
			Assert.Equal(1003, WebAdminClient.Api(this.server, "SendHornRole", new DData("role", "x", "content", "hi"), token).QueryInt("code", -1));
			Assert.Equal(1003, WebAdminClient.Api(this.server, "UserAdd", new DData("account", "abc123", "password", password), token).QueryInt("code", -1));
			// granted: the operation runs and answers its own check of the empty title
			Assert.Equal(2102, WebAdminClient.Api(this.server, "SendMailRoleMessage", new DData("role", "x", "title", ""), token).QueryInt("code", -1));
		}

		[Fact]
		public void FakeMoneyForARoleOfThatNameReachesItThroughItsPushHandler()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();
			// The last five characters of the UID give a name unique to this role.
			string name = "Fake" + guid.Substring(guid.Length - 5);
			Assert.Equal(0, WebAdminClient.Api(this.server, "SetRoleName", new DData("role", guid, "name", name)).QueryInt("code", -1));

			// SendFakeMoney checks the given name against the role's name; a mismatch gives 5006
			// and nothing is sent.
			Assert.Equal(5006, WebAdminClient.Api(this.server, "SendFakeMoney", new DData("role", guid, "name", name + "x", "num", 100)).QueryInt("code", -1));
			Assert.Equal(0, WebAdminClient.Api(this.server, "SendFakeMoney", new DData("role", guid, "name", name, "num", 100)).QueryInt("code", -1));
			// Waits for a push with opcode 6 whose _update carries "charge"; its "p2" holds the
			// amount sent.
			DData update = role.Push(6, push => push.QueryData("_update").ContainsKey("charge")).QueryData("_update");
			Assert.Equal(100, update.QueryData("charge").QueryLong("p2"));
			role.AssertNoError();
		}

		[Fact]
		public void TheDistServerListsAnAccountsDistrictAndRoleAndSendsItToTheOpenDistrictsLoginServer()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();
			string account = WebAdminClient.Api(this.server, "GetRoleFile", new DData("role", guid)).QueryData("data").QueryData("sp").QueryString("account");

			// Port 20053 is the dist server; its history for the account must include district
			// 100001, where TestClient logs in.
			Assert.True(WebAdminClient.Get(this.server, 20053, $"Dist/LoadHistory?account={account}").QueryData("history").ContainsKey("100001"));
			Assert.Equal(guid, WebAdminClient.Get(this.server, 20053, $"Dist/LoadRoles?account={account}").QueryData("100001").QueryString("id"));
			// the login server keeps the district's opening where the dist server reads it within 5 s
			DData check = null;
			// CheckLogin is polled with a limit of 15 until the answer has an address, because the
			// login server's record of the district opening is read on a delay.
			TestSetup.RunMainLoop(() => (check = WebAdminClient.Get(this.server, 20053, $"Dist/CheckLogin?account={account}&dist=100001")).ContainsKey("address"), 15);
			Assert.False(string.IsNullOrEmpty(check.QueryString("address")), check.ToString());
			Assert.False(string.IsNullOrEmpty(WebAdminClient.Get(this.server, 20053, "Version/Check").QueryString("account")));
		}

		[Fact]
		public void AnOperatorRenamesALegionARoleMadeSetsItsSloganAndBansItsNotice()
		{
			using TestClient role = this.server.Login();
			// The GM commands unlock systems and give items before command 3501 creates the
			// legion; the legion's id is read from the answer's _update.
			role.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64, 101 }));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 100) }));
			string legion = role.Command(3501, new DData("name", "L" + role.ActorId % 100000000, "icon", 1)).QueryData("_update").QueryData("leg").QueryString("id");
			string name = "P" + role.ActorId % 100000000;

			Assert.Equal(0, WebAdminClient.Api(this.server, "SetPartyName", new DData("party", legion, "name", name)).QueryInt("code", -1));
			Assert.Equal(0, WebAdminClient.Api(this.server, "SetPartySlogan", new DData("party", legion, "slogan", "Be kind")).QueryInt("code", -1));
			// Command 3527 reads the legion back, showing that the admin rename and slogan reached
			// the game server.
			LegionFigure figure = role.Command(3527, new DData("id", legion)).Query<LegionFigure>("legion");
			Assert.Equal(name, figure.Name);
			Assert.Equal("Be kind", figure.Slogan);
			// a ban (seconds from now) keeps the leader from writing the notice
			Assert.Equal(0, WebAdminClient.Api(this.server, "SetPartyBanTime", new DData("party", legion, "time", 3600)).QueryInt("code", -1));
			// Command 3513 writes the notice; while the ban lasts it is refused with
			// Legion_Ban_Time.
			Assert.Equal("Legion_Ban_Time", role.Refused(3513, new DData("text", "hello")));
			// the game server of district 100001 knows no such legion
			Assert.Equal(2307, WebAdminClient.Api(this.server, "SetPartyNotice", new DData("party", legion + "x", "notice", "Hi", "dist", 100001)).QueryInt("code", -1));
			role.AssertNoError();
		}

		[Fact]
		public void AnAuditRequestTakesEffectOnlySignedAndFresh()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();
			// The server clock is taken from the role's "fi.ct" time, and its offset from the
			// local clock shifts every timestamp, so the freshness check is not upset by clock
			// drift.
			long skew = role.Entry.QueryData("role").QueryData("fi").QueryLong("ct") - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Dictionary<string, string> Mail(long timestamp) => new Dictionary<string, string>
			{
				{ "serverId", "100001" }, { "playerId", guid }, { "mailTitle", "Audit" }, { "mailContent", "Checked" }, { "timestamp", timestamp.ToString() },
			};
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + skew;

			// The rejections come in order: missing fields, then a signature leaving out the
			// timestamp, then a timestamp 60 s old.
			Assert.Equal("参数不匹配", WebAdminClient.Audit(this.server, "mail", new Dictionary<string, string> { { "playerId", guid } }).QueryString("msg"));
			Assert.Equal("签名不匹配", WebAdminClient.Audit(this.server, "mail", Mail(now), "playerId").QueryString("msg"));
			Assert.Equal("请求已过期", WebAdminClient.Audit(this.server, "mail", Mail(now - 60), "playerId", "timestamp").QueryString("msg"));
			// None of the rejected requests delivered mail; the ?? covers a role with no mail data
			// at all.
			Assert.DoesNotContain("\"title\":\"Audit\"", (role.Command(2202).QueryData("data") ?? new DData()).ToString());

			// Signed over playerId and timestamp with the current server time, the request
			// succeeds and the mail appears.
			Assert.True(WebAdminClient.Audit(this.server, "mail", Mail(now), "playerId", "timestamp").QueryBoolean("success"));
			Assert.Contains("\"title\":\"Audit\"", role.Command(2202).QueryData("data").ToString());
		}
	}
}
