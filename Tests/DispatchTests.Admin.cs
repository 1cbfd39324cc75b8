/*
 * Tests two admin paths: a GM command looked up by name in DebugComponent, and the web admin API
 * served over HTTP by WebAdminComponent and HttpComponent. Each test adds its components as scene
 * singletons and removes them in finally. App.Options is prepared only if no earlier test has done
 * so.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	public partial class DispatchTests
	{
		[Fact]
		public void GmCommandIsFoundByItsNameInAnyCaseAndAnswersFromItsHandler()
		{
			if (App.Options == null)
			{
				App.Prepare(new Options { TempRoot = System.IO.Path.GetFullPath("DispatchTestsTemp") });
			}
			DebugComponent debug = Game.Scene.AddSingleton<DebugComponent>();
			try
			{
				Assert.True(debug.TryGetValue("GMA_OPER", out IGMCommand command));
				Assert.Equal(1, command.Level);
				ETTask<DData> task = command.ProcessDist(new DData("type", "x"));
				// An unknown type makes the handler answer with a message in _msg that quotes x.
				Assert.Equal("未支持的操作类型(x)", task.GetResult().QueryString("_msg"));
				Assert.False(debug.TryGetValue("no_oper", out _));
			}
			finally
			{
				Game.Scene.RemoveComponent<DebugComponent>();
			}
		}

		[Fact]
		public async Task WebAdminApiRequestIsRefusedWithoutItsPermissionAndRunsWithIt()
		{
			// Binding port 0 picks a free port, which is released at once for the HTTP listener to
			// take.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/admin/api/";
			free.Stop();
			AppType appType = App.AppType;
			App.AppType = AppType.ManagerServer;
			if (App.Options == null)
			{
				App.Prepare(new Options { TempRoot = System.IO.Path.GetFullPath("DispatchTestsTemp") });
			}
			App.HttpUrls.Add(url);
			if (TimerComponent.Instance == null)
			{
				Game.Scene.AddSingleton<TimerComponent>();
			}
			WebAdminComponent admin = Game.Scene.AddSingleton<WebAdminComponent>();
			Game.Scene.AddSingleton<HttpComponent>();
			try
			{
				// the requests of /admin/api/ run as the agent; make it a user without permissions
				admin.Agent.Privilege = 0;
				admin.Agent.Permission = 0;
				using HttpClient client = new HttpClient();
				async Task<int> Code(string api) => DData.RestoreJson(await client.GetStringAsync(url + api)).QueryInt("code", -1);

				// 1003 is the answer while the agent lacks RoleHorn; once the permission is
				// granted, the same request answers 2308, and an unknown API answers 1002.
				Assert.Equal(1003, await Code("send-horn-role?role=x&content="));
				admin.Agent.SetPermission(AdminPermission.RoleHorn);
				// now the api runs and refuses the empty content
				Assert.Equal(2308, await Code("send-horn-role?role=x&content="));
				Assert.Equal(1002, await Code("no-such-api"));
			}
			finally
			{
				Game.Scene.RemoveComponent<HttpComponent>();
				Game.Scene.RemoveComponent<WebAdminComponent>();
				App.HttpUrls.Remove(url);
				App.AppType = appType;
			}
		}
	}
}
