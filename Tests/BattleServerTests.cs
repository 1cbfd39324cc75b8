using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The battle server's job: a fight check (inner command 8001) sent over the inner network as
	/// the cross server sends its cup fights, queued by BattleServerComponent, run and answered.
	/// The battle server's components are created as Program creates them for its role; the
	/// asking side is the same process, as in an AllServer start.
	/// </summary>
	[Collection("MainLoop")]
	public class BattleServerTests
	{
		static BattleServerTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Game.EventSystem.Add("ETHotfix", typeof(BattleMgr).Assembly);
			if (App.Options == null)
			{
				App.Prepare(new Options { TempRoot = Path.GetFullPath("BattleServerTestsTemp") });
			}
		}

		/// <summary>
		/// Runs the main loop as Program does until the task ends (30 s at most).
		/// </summary>
		private static T Run<T>(ETTask<T> task)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(30);
			while (!task.IsCompleted && DateTime.UtcNow < end)
			{
				Thread.Sleep(1);
				Game.Update();
				Game.LateUpdate();
				Game.FrameUpdate();
			}
			return task.GetResult();
		}

		[Fact]
		public void ACupFightAskedOfTheBattleServerIsRunThroughItsQueueAndAnsweredWithItsLog()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			AppType appType = App.AppType;
			AServerConfig appConfig = App.Config;
			bool ready = App.IsReady;
			var config = new BattleServerConfig();
			config.Initialize(null, 0, new DData("Id", 1, "Name", "Battle", "InnerIP", "127.0.0.1", "InnerPort", port), 0);
			App.AppType = AppType.BattleServer;
			App.Config = config;
			App.IsReady = true;
			try
			{
				Game.Scene.AddSingleton<TimerComponent>();
				Game.Scene.AddSingleton<ServerStateComponent>().State = ServerState.Open;
				Game.Scene.AddSingleton<OpcodeTypeComponent>();
				Game.Scene.AddSingleton<MessageDispatcherComponent>();
				Game.Scene.AddSingleton<InnerCommandComponent>();
				Game.Scene.AddSingleton<NetInnerComponent, IPEndPoint>(config.InnerBindEP);
				Game.Scene.AddSingleton<ConfigComponent>();
				Game.Scene.AddSingleton<InformationComponent>();

				// Both sides empty: the player's side is beaten at once.
				DData team = new DData("Name", "p", "team", new DData("Shape", 0));
				DData eteam = new DData("Name", "e", "team", new DData("Shape", 0));
				DData answer = Run(BattleHelper.QueryBattle(BattleType.ZoneCup, new DData("seed", 7L, "team", team, "eteam", eteam)));
				Assert.True(ErrType.IsSuccess(answer), answer.ToString());
				DData logDb = answer.QueryData("logDb");
				Assert.False(logDb.QueryBoolean("iswin"));
				Assert.Equal(BattleMgr.FVersion, logDb.QueryLong("sbv"));
				Assert.NotNull(answer.QueryData("resultDb"));
				Assert.Equal(0, SingleEntity<BattleMgr>.Instance.GetBattleCount());

				// Data the battle can't be read from still answers the waiting caller, with an error.
				DData unreadable = new DData("type", (int)BattleType.ZoneCup, "checkKind", (int)BattleCheckKind.Battle);
				Assert.Equal("Battle_Error", ErrType.GetErrorDesc(Run(InnerCommand.Send(App.GetSession(AppType.BattleServer), 8001, unreadable))));
			}
			finally
			{
				Game.Scene.RemoveComponent<InformationComponent>();
				Game.Scene.RemoveComponent<NetInnerComponent>();
				Game.Scene.RemoveComponent<InnerCommandComponent>();
				Game.Scene.RemoveComponent<MessageDispatcherComponent>();
				Game.Scene.RemoveComponent<ServerStateComponent>();
				App.AppType = appType;
				App.Config = appConfig;
				App.IsReady = ready;
			}
		}
	}
}
