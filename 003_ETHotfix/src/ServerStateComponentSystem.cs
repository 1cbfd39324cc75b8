/*
 * Tracks this process's server state and drives its lifecycle. Awake sets the initial state.
 * Reload waits for running battles on a battle server, reloads resources and the hotfix assembly,
 * and publishes AppReload. Shutdown marks the app not ready, sets the stopping state, waits for
 * battles, publishes AppUnload and exits after a delay. State and open time are pushed to the
 * manager and, on game servers, to the login server, and the ready handlers answer peers by
 * resending state or syncing cross-server data.
 */
using ETModel;
using System;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    [ObjectSystem]
    public class ServerStateAwakeSystem : AwakeSystem<ServerStateComponent>
    {
        /// <summary>
        /// The framework's awake hook for ServerStateComponent; it forwards to the extension Awake
        /// below.
        /// </summary>
        public override void Awake(ServerStateComponent self) { self.Awake(); }
    }

    public static class ServerStateComponentSystem
    {
        public static void Awake(this ServerStateComponent self)
        {
            // The component starts in state 0; Shutdown later sets 3, and SetOpenTime sets 1 when
            // open is true.
            self.SetState(0);
        }

        public static string GetMaintainTips(this ServerStateComponent self)
        {
            // A configured maintenance text takes priority; otherwise the fixed key
            // Server_Maintain is returned.
            if (!string.IsNullOrEmpty(App.MaintainTips))
                return App.MaintainTips;
            return "Server_Maintain";
        }

        public static async ETTask<DData> CMD_QUERY_STATE(this ServerStateComponent self)
        {
            await ETTask.CompletedTask;
            return new DData("state", (int)self.State);
        }

        public static async ETTask Reload(this ServerStateComponent self)
        {
            var report = new ProgressReport("AppReload", 0, 100);
            report.Report(0.0D, "Begin");

            // On a battle server, reload first calls RefreshTask(0, true) and then awaits
            // WaitBattleEnd before any resources or code are reloaded.
            if (App.AppType.Is(AppType.BattleServer))
            {
                SingleComponent<BattleServerComponent>.Instance?.RefreshTask(0, true);
                if (SingleEntity<BattleMgr>.Instance != null)
                {
                    int maxCount = SingleEntity<BattleMgr>.Instance.GetBattleCount();
                    await SingleEntity<BattleMgr>.Instance.BattleProcess.WaitBattleEnd();
                    // ProcessorCount - 2 is only logged as the thread count; maxCount is the
                    // battle count taken before the wait.
                    string msg = $"Battle Reload {Environment.ProcessorCount - 2}线程数 v{BattleMgr.FVersion}  共{maxCount}场战斗";
                    Log.Warning(msg);
                    report.Report(0.3D, msg);
                }
            }

            ServerResources.Initialize();
            report.Report(0.4D, "ServerResources");
            // The new hotfix assembly is registered before AppReload is published, so its handlers
            // run against the reloaded types; the assembly is unloaded only after they finish.
            Game.EventSystem.Add("ETHotfix", DllHelper.LoadHotfixAssembly());
            report.Report(0.5D, "EventSystem");

            await AsyncEvent.AppReload.Publish(report);
            DllHelper.UnloadHotfixAssembly();

            report.Report(1.0D, "Finish");
        }

        public static async ETTask Shutdown(this ServerStateComponent self)
        {
            // Cleared first, so the app reports itself not ready while its services stop.
            App.IsReady = false;

            // State 3 is set, and awaited, before any service is stopped.
            await self.SetState(3);
            Log.Event("********* 正在停止相关服务 *********");

            if (App.AppType.Is(AppType.BattleServer))
            {
                SingleComponent<BattleServerComponent>.Instance?.RefreshTask(0, true);
                if (SingleEntity<BattleMgr>.Instance != null)
                {
                    int maxCount = SingleEntity<BattleMgr>.Instance.GetBattleCount();
                    await SingleEntity<BattleMgr>.Instance.BattleProcess.WaitBattleEnd();
                    string msg = $"Battle Shutdown {Environment.ProcessorCount - 2}线程数 v{BattleMgr.FVersion}  共{maxCount}场战斗";
                    Log.Warning(msg);
                }
            }

            await AsyncEvent.AppUnload.Publish();

            Log.Event("********* 所有服务均已停止 *********");

            // Teardown is deferred 1000 ms on the timer, so Shutdown itself returns first; the
            // callback then closes the game, cleans up the app, shuts down NLog and exits with
            // code 0.
            TimerComponent.Instance.Delay(1000, () =>
            {
                Game.Close();
                App.Cleanup();
                Log.Event("********* 服务器关闭成功 *********");
                NLog.LogManager.Shutdown();
                Environment.Exit(0);
            });
        }

        public static async ETTask SetOpenTime(this ServerStateComponent self, long time, bool open = false)
        {
            // Only game servers handle an open time; other app types return without any change.
            if (!App.AppType.Is(AppType.GameServer)) return;
            GameWorldSystem.SetOpenTime(GameWorld.I, time);
            await AsyncEvent.AppOpenTime.Publish();

            // The login server learns the new open time through command 4001, the same command
            // NotifyStateToLogin uses.
            InnerCommand.Post(AppType.LoginServer, 4001, new DData("dist", App.DistId, "time", App.OpenTime));

            self.SyncOpenTime();

            // With open set, the server moves to state 1 only after the open time has been
            // distributed.
            if (open) await self.SetState(1);
        }

        public static void SyncOpenTime(this ServerStateComponent self)
        {
            // The zone post of the open day time happens only in test mode.
            if (!App.Options.IsTestMode) return;
            Api.Zone.PostZones(9027, new DData("dist", App.DistId, "time", App.OpenDayTime));
        }

        public static void NotifyState(this ServerStateComponent self, int state)
        {
            // Game servers also report to the login server; every app type reports to the manager.
            if (App.AppType.Is(AppType.GameServer))
                self.NotifyStateToLogin(state);

            self.NotifyStateToManager(state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void NotifyStateToManager(this ServerStateComponent self, int state)
        {
            InnerCommand.Post(AppType.ManagerServer, 1001,
                new DData("id", App.Config.AppId, "state", state));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void NotifyStateToLogin(this ServerStateComponent self, int state)
        {
            InnerCommand.Post(AppType.LoginServer, 4001,
                new DData("dist", App.DistId, "state", state, "time", App.OpenTime));
        }

        public static async ETTask MSG_A2M_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;
        }

        public static async ETTask MSG_M2A_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;
            // A ready message from the manager triggers a fresh state report, so the manager gets
            // the current state without waiting for the next change.
            self.NotifyStateToManager(self.State);
        }

        public static async ETTask MSG_L2G_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;
            self.NotifyStateToLogin(self.State);
        }

        public static async ETTask MSG_G2CS_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;

            // The dist id comes from the message and is 0 when missing. Figure and legion data
            // start listening to that dist, world and cup data are synced, and only then is event
            // 10008 raised with the dist.
            int dist = args.QueryInt("dist", 0);
            SingleComponent<ZoneFigureComponent>.Instance.ListenDist(dist);
            SingleComponent<ZoneLegionComponent>.Instance.ListenDist(dist);
            SingleComponent<ZoneWorldComponent>.Instance.SyncRemote(dist);
            SingleComponent<ZoneCupComponent>.Instance.SyncRemote(dist);
            SingleComponent<ZoneLegionCupComponent>.Instance.SyncRemote(dist);

            Game.EventSystem.Publish(10008, dist);
        }

        public static async ETTask MSG_CS2G_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;

            int id = args.QueryInt("id", 0);
            // Zone figure and legion data are reset and world and cup data re-synced before event
            // 10007 is raised with the sender's id.
            FigureComponentSystem.ResetZoneData(SingleComponent<FigureComponent>.Instance);
            LegionSystem.ResetZoneData(SingleComponent<LegionComponent>.Instance);
            GameWorldSystem.SyncZone(SingleComponent<GameWorldComponent>.Instance);
            CupMatchSystem.SyncRemote(SingleComponent<CupMatchComponent>.Instance);
            Game.EventSystem.Publish(10007, id);
        }

        public static async ETTask MSG_G2C_SERVER_READY(this ServerStateComponent self, DData args)
        {
            await ETTask.CompletedTask;

            int dist = args.QueryInt("dist", 0);
            var serverConfig = GameServerConfigCategory.Instance.GetDist(dist);
            // Opens a session to the dist's inner address when the dist is known; an unknown dist
            // is ignored.
            if (serverConfig != null) App.GetSession(serverConfig.InnerIPPort);
        }
    }
}
