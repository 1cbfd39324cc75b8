/*
 * Handles AppReady, which App_Init publishes once every Init step has finished. Run sets
 * App.IsReady, starts the TimerComponent, then awaits each role's Ready step in order; each step
 * returns at once unless App.AppType matches its role. The steps push notices to peer servers
 * through InnerCommand or Api.Zone, sync remote lists, and call Ready on feature components.
 * Progress is then reported at 0.9.
 */
using System.Linq;
using ETModel;
using ETModel.AsyncEvent;

namespace ETHotfix
{
	[AsyncEvent]
	public class App_Ready : AAsyncEvent<AppReady>
	{
		protected override async ETTask Run(AppReady arg)
		{
			App.IsReady = true;
			// Timers are started only here, after every Init step in App_Init has completed.
			Game.Scene.GetComponent<TimerComponent>().Start();
			await ReadyManagerServer();
			await ReadyDistServer();
			await ReadyLoginServer();
			await ReadyChargeServer();
			await ReadyCrossServer();
			await ReadyRegionServer();
			await ReadyGameServer();
			arg.Report.Report(0.9, "Ready");
			await ETTask.CompletedTask;
		}

		private async ETTask ReadyManagerServer()
		{
			if (!App.AppType.Is(AppType.ManagerServer))
			{
				return;
			}
			// Posts command 1004 with empty data to the manager servers listed in config.
			InnerCommand.Post(App.Config.ManagerServer.AsEnumerable(true), 1004, DData.Empty);
			await ETTask.CompletedTask;
		}

		private async ETTask ReadyDistServer()
		{
			if (!App.AppType.Is(AppType.DistServer))
			{
				return;
			}
			await WhiteListSystem.SyncRemote(SingleComponent<WhiteListComponent>.Instance);
		}

		private async ETTask ReadyLoginServer()
		{
			if (!App.AppType.Is(AppType.LoginServer))
			{
				return;
			}
			await WhiteListSystem.SyncRemote(SingleComponent<WhiteListComponent>.Instance);
			// The white list sync is awaited before the login server posts 4009 to every dist
			// enumerated from its config.
			InnerCommand.Post(App.Config.LoginServer.EnumerateDists(), 4009, DData.Empty);
		}

		private async ETTask ReadyChargeServer()
		{
			if (!App.AppType.Is(AppType.ChargeServer))
			{
				return;
			}
			await ETTask.CompletedTask;
		}

		private async ETTask ReadyGameServer()
		{
			if (!App.AppType.Is(AppType.GameServer))
			{
				return;
			}
			LegionWarComponentSystem.Ready(SingleComponent<LegionWarComponent>.Instance);
			CastlePeakSystem.Ready(SingleComponent<CastlePeakComponent>.Instance);
			WildRoarComponentSystem.Ready(SingleComponent<WildRoarComponent>.Instance);
			// The word filter sync is awaited before the zones and the charge server are sent this
			// server's dist id.
			await WordFilterSystem.SyncRemote(SingleComponent<WordFilterComponent>.Instance);
			Api.Zone.PostZones(9001, new DData("dist", App.DistId));
			InnerCommand.Post(AppType.ChargeServer, 5004, new DData("dist", App.DistId));
			// These sessions are requested only for the call's effect; the returned values are not
			// kept.
			App.GetSession(AppType.CenterServer);
			App.GetSession(AppType.BattleServer);
			App.GetSession(AppType.MongoServer);
			ServerStateComponentSystem.SyncOpenTime(SingleComponent<ServerStateComponent>.Instance);
		}

		private async ETTask ReadyCrossServer()
		{
			if (!App.AppType.Is(AppType.CrossServer))
			{
				return;
			}
			ZoneDanComponentSystem.Ready(SingleComponent<ZoneDanComponent>.Instance);
			ZoneCupComponentSystem.Ready(SingleComponent<ZoneCupComponent>.Instance);
			ZoneGodRegionComponentSystem.Ready(SingleComponent<ZoneGodRegionComponent>.Instance);
			ZoneLegionWarComponentSystem.Ready(SingleComponent<ZoneLegionWarComponent>.Instance);
			ZoneWildRoarComponentSystem.Ready(SingleComponent<ZoneWildRoarComponent>.Instance);
			ZoneLegionCupComponentSystem.Ready(SingleComponent<ZoneLegionCupComponent>.Instance);
			// Sends this cross server's AppId to the dists after its zone components have been
			// marked ready.
			Api.Zone.PostDists(7012, new DData("id", App.AppId));
			await ETTask.CompletedTask;
		}

		private async ETTask ReadyRegionServer()
		{
			if (!App.AppType.Is(AppType.RegionServer))
			{
				return;
			}
			PlayServiceSystem.Ready(SingleComponent<AreaPlayServiceComponent>.Instance);
			await ETTask.CompletedTask;
		}
	}
}
