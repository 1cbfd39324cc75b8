using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using ETModel;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The roles as separate processes (SeparateServers), each talking to the others over the inner
	/// network: a client registers at the account server, logs in at the login server and plays on
	/// the game server, whose DB requests go to the MongoServer process; and the work that runs on
	/// the clock, reached by the GM clock shift. Each test starts its own processes, so that no
	/// role an earlier test left offline is unloaded by a clock shift while an action waits for it.
	/// </summary>
	public class SeparateServersTests
	{

		/// <summary>
		/// The login's action log (Log_Action "Login") is inserted through the MongoServer process
		/// (its DBInsertRequest handler), and the role's command is answered; no role logs an error.
		/// </summary>
		[Fact]
		public void AClientLogsInThroughTheRolesAndItsLoginReachesTheDB()
		{
			using SeparateServers servers = new SeparateServers();
			using SeparateClient role = servers.Login();
			string name = role.Entry.QueryData("role").QueryData("fi").QueryString("n");
			Assert.Equal(name, role.Command(1201).QueryData("Basic").QueryData("figure").QueryString("n"));

			var logs = new MongoClient("mongodb://127.0.0.1:27017").GetDatabase("Log_100001").GetCollection<BsonDocument>("Log_Action");
			var filter = Builders<BsonDocument>.Filter.Eq("Name", name) & Builders<BsonDocument>.Filter.Eq("Kind", "Login");
			long found = 0;
			TestSetup.RunMainLoop(() => (found = logs.CountDocuments(filter)) > 0);
			Assert.Equal(1, found);
			foreach (string server in SeparateServers.Roles)
			{
				servers.AssertNoError(server);
			}
		}

		/// <summary>
		/// The zone clock moved past midnight (GM shift_time 999: the CrossServer and, through it,
		/// the game servers) runs the day change on both: the role's next command resets its daily
		/// data (a new day, one more login day), and each role's "Daily" event runs clean (the game's
		/// daily boss roll ran on the CrossServer, where its component does not exist).
		/// </summary>
		[Fact]
		public void AZoneClockShiftPastMidnightResetsTheRolesDay()
		{
			using SeparateServers servers = new SeparateServers();
			using SeparateClient role = servers.Login();
			int day = role.Entry.QueryData("role").QueryData("daily").QueryInt("day");
			int days = role.Entry.QueryData("role").QueryData("profile").QueryInt("days");
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			try
			{
				role.Gm("shift_time", new DData("type", 999, "value", 86400 - now % 86400 + 60));
				// The game servers hear of the shift from the CrossServer after the GM answer; the
				// reset comes with the next command's answer or with an update push.
				TestSetup.RunMainLoop(() => role.Command(1201) != null && role.Updated("daily").QueryInt("day") != day);
				Assert.Equal(day + 1, role.Updated("daily").QueryInt("day"));
				Assert.Equal(days + 1, role.Updated("profile").QueryInt("days"));
			}
			finally
			{
				role.Gm("shift_time", new DData("type", 999, "value", 0));
			}
			servers.AssertNoError("Cross");
			servers.AssertNoError("Game");
		}
	
		/// <summary>
		/// The zone dan's weekly season (Monday to Saturday 23:50) on the CrossServer: two roles join
		/// it on a Monday (the zone clock moved there), and when the clock reaches the season's end
		/// its settlement balances the dan board with both entrants, on the CrossServer and on their
		/// game server.
		/// </summary>
		[Fact]
		public void AZoneDanSeasonWithTwoEntrantsSettlesAtItsEnd()
		{
			using SeparateServers servers = new SeparateServers();
			using SeparateClient first = servers.Login();
			using SeparateClient second = servers.Login();
			long now = DateMgr.Game.Now;
			long monday = DateMgr.Game.GetWeekStartTime(now) + 7 * 86400 + 3600;
			try
			{
				first.Gm("shift_time", new DData("type", 999, "value", monday - now));
				TestSetup.RunMainLoop(() => servers.Log("Cross").Contains($"[ZoneDan({DateMgr.Game.GetTimeDesc(monday - 3600, "yyyyMMddHHmmss")})] 开始新赛季"));
				DData joined = null;
				// The game server hears of the shift from the CrossServer after the GM answer.
				TestSetup.RunMainLoop(() => (joined = first.Command(8200)).QueryBoolean("sign"));
				Assert.Equal(1, joined.QueryInt("rank"));
				Assert.Equal(2, second.Command(8200).QueryInt("rank"));

				first.Gm("shift_time", new DData("type", 999, "value", 5 * 86400 + 22 * 3600 + 51 * 60));
				TestSetup.RunMainLoop(() => servers.Log("Cross").Contains("完成游戏服排行结算"));
				Assert.Matches(@"执行排行\(1003/0/0\)结算\[\d+-\d+\]，总人数：2", servers.Log("Cross"));
				Assert.Matches(@"区服\(100001\)进行排行\(1003/0/0\)结算\[\d+-\d+\]成功", servers.Log("Cross"));
			}
			finally
			{
				first.Gm("shift_time", new DData("type", 999, "value", 0));
			}
			servers.AssertNoError("Cross");
			servers.AssertNoError("Game");
		}

		/// <summary>
		/// The jobs that cross processes work as in AllServer: an operator's mail (the ManagerServer's
		/// web admin), a gift code (CenterServer), an order (ChargeServer), a ladder match, fight
		/// check and board (CrossServer, BattleServer), a god fall and a train camp join (RegionServer).
		/// </summary>
		[Fact]
		public void TheJobsThatCrossProcessesReachTheirRoles()
		{
			using SeparateServers servers = new SeparateServers();
			using SeparateClient a = servers.Login();
			using SeparateClient b = servers.Login();
			using HttpClient http = new HttpClient();
			string sent = http.PostAsync($"http://127.0.0.1:{20013 + servers.Offset}/admin/api/SendMailRoleMessage",
				new StringContent(new DData("role", a.ActorId.UID(), "title", "Welcome", "content", "Hello").ToString())).Result.Content.ReadAsStringAsync().Result;
			Assert.Contains("\"code\":0", sent);
			string mails = null;
			TestSetup.RunMainLoop(() => (mails = a.Command(2202).ToString()).Contains("Welcome"));
			Assert.Contains("Welcome", mails);

			string code = Guid.NewGuid().ToString("N").Substring(0, 12);
			// Put into the CenterServer's code list as the load of an operator's code file puts it.
			ProcessStartInfo save = new ProcessStartInfo("redis-cli") { ArgumentList = { "-n", "14", "hset", "gift_code", code, DData.SaveJson(new DData("t", "1")) } };
			Process.Start(save).WaitForExit();
			Assert.Equal(100, a.Command(1009, new DData("code", code)).QueryData("_update").QueryData("profile").QueryLong("diamond"));
			Assert.False(string.IsNullOrEmpty(a.Command(1401, new DData("s", "ys", "p", "diamond_6", "c", "CNY")).QueryString("billNo")));

			foreach (SeparateClient role in new[] { a, b })
			{
				role.Gm("role_oper", new DData("type", "unlock_system", "id", 16));
				role.Gm("ladder_oper", new DData("type", "set_score", "value", 3000));
			}
			Thread.Sleep(3100);
			Assert.Contains(b.Command(1622).QueryDataList("players"), p => p.QueryLong("actorId") == a.ActorId);
			Assert.True(b.Command(1624, new DData("actorId", a.ActorId)).QueryLong("seed") != 0);
			Assert.Equal(100, b.Command(1626, new DData("isWin", true)).QueryData("bonus").QueryData("g9").QueryLong("Num"));
			RankMember[] board = b.Command(1601, new DData("type", 9, "from", 1, "count", 50)).Query<RankMember[]>("list");
			Assert.Equal(3030, board.Single(m => m.Guid == b.ActorId.UID()).Score);

			int[] guards = { 12301, 14005, 12005, 12424, 12025, 12026, 12027, 12028, 12525, 12526, 12527, 13324, 13424, 13524, 13624 };
			a.Gm("item_oper", new DData("type", "get", "items", guards.Select(g => new DData("id", g, "count", 1)).ToArray()));
			Assert.Equal(51, a.Command(9401).QueryData("_update").QueryData("godfall").QueryInt("p1"));
			Assert.Equal(11, b.Command(8101).QueryData("_update").QueryData("traincamp").QueryInt("p1"));
			foreach (string server in SeparateServers.Roles)
			{
				servers.AssertNoError(server);
			}
		}
	}
}
