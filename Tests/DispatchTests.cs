/*
 * Checks that handlers are dispatched by their attributes. An HTTP handler class at /dispatch/ and
 * a message handler, both bound to ManagerServer, are found once the static constructor registers
 * the model, the hotfix and this test assembly with Game.EventSystem. Each test switches the
 * global App.AppType and restores it in finally, because it is shared by the "Game" collection.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace Tests
{
	[HttpHandler(AppType.ManagerServer, "/dispatch/")]
	public class DispatchHttpProbe : AHttpHandler
	{
		[Get("echo/")]
		public DData Echo(string rest, HttpListenerRequest request, CpuProfiler profiler)
		{
			DData data = GetRequestData(request);
			data.Set("rest", rest);
			return data;
		}
	}

	public class DispatchProbeMessage
	{
	}

	[MessageHandler(AppType.ManagerServer)]
	public class DispatchMessageProbe : AMHandler<DispatchProbeMessage>
	{
		/// <summary>
		/// Static, so the test can read what the dispatcher passed to the handler instance it
		/// created.
		/// </summary>
		public static Session Session;
		public static DispatchProbeMessage Message;

		protected override ETTask Run(Session session, DispatchProbeMessage message)
		{
			Session = session;
			Message = message;
			return ETTask.CompletedTask;
		}
	}

	[Collection("Game")]
	public partial class DispatchTests
	{
		static DispatchTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Game.EventSystem.Add("ETHotfix", DllHelper.LoadHotfixAssembly());
			Game.EventSystem.Add("Tests", typeof(DispatchTests).Assembly);
		}

		[Fact]
		public async Task HttpRequestReachesTheMethodOfItsPathPrefixAndOtherPathsAnswer404()
		{
			// Binding port 0 makes the system choose a free port, which is released again so that
			// HttpComponent can listen on the URL built from it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
			free.Stop();
			AppType appType = App.AppType;
			App.AppType = AppType.ManagerServer;
			App.HttpUrls.Add(url);
			Game.Scene.AddSingleton<HttpComponent>();
			try
			{
				using HttpClient client = new HttpClient();
				// the server's own admin handler (HttpAdminServer), without a token to log out
				Assert.Equal(0, DData.RestoreJson(await client.GetStringAsync(url + "admin/logout")).QueryInt("code", -1));
				DData data = DData.RestoreJson(await client.GetStringAsync(url + "dispatch/echo/abc?x=1"));
				Assert.Equal("abc", data.QueryString("rest"));
				Assert.Equal("1", data.QueryString("x"));
				// A path under a known prefix with no matching method answers 404.
				Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(url + "admin/none")).StatusCode);
			}
			finally
			{
				Game.Scene.RemoveComponent<HttpComponent>();
				App.HttpUrls.Remove(url);
				App.AppType = appType;
			}
		}

		[Fact]
		public void AMessageReachesTheHandlerOfItsTypeOnlyWhereTheHandlersAppTypeRuns()
		{
			AppType appType = App.AppType;
			MessageDispatcherComponent dispatcher = new MessageDispatcherComponent();
			try
			{
				// Loaded as GameServer, the dispatcher leaves out the ManagerServer handler;
				// loaded again as ManagerServer, it routes the message to that handler by the
				// message's type.
				App.AppType = AppType.GameServer;
				MessageDispatcherComponentHelper.Load(dispatcher);
				Assert.False(dispatcher.Handlers.ContainsKey(typeof(DispatchProbeMessage)));

				App.AppType = AppType.ManagerServer;
				MessageDispatcherComponentHelper.Load(dispatcher);
				Session session = new Session();
				DispatchProbeMessage message = new DispatchProbeMessage();
				MessageDispatcherComponentHelper.Handle(dispatcher, session, new MessageInfo(1, message));
				Assert.Same(session, DispatchMessageProbe.Session);
				Assert.Same(message, DispatchMessageProbe.Message);
			}
			finally
			{
				App.AppType = appType;
			}
		}
	}
}
