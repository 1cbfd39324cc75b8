/*
 * Handles the AppInit event by bringing up the subsystems of this process's server roles, then
 * drives the rest of startup. Run reports progress 0.35, awaits the shared debug service, then
 * awaits each role's Init step in a fixed order. Every step except InitService returns at once
 * unless App.AppType matches its role. After reporting 0.8 it publishes AppReady, which App_Ready
 * handles, logs the server time, and publishes AppStart, which App_Start handles. Each Init call
 * is awaited, so one subsystem finishes before the next begins.
 */
using ETModel;
using ETModel.AsyncEvent;

namespace ETHotfix
{
    [AsyncEvent]
    public class App_Init : AAsyncEvent<AppInit>
    {
        protected override async ETTask Run(AppInit arg)
        {
            arg.Report.Report(0.35, "InitEvent");
            // Runs for every process type, before any role check, so the debug component is
            // initialized first on all servers.
            await InitService();
            await InitManagerServer(arg);
            await InitChargeServer(arg);
            await InitLoginServer(arg);
            await InitRegionServer(arg); // 先Region，再Cross
            await InitCrossServer(arg);
            // Game init runs before logic init, so game components are already initialized when
            // GameplaySystem and MessageTrackerSystem start.
            await InitGameServer(arg);
            await InitLogicServer(arg);
            arg.Report.Report(0.8, "Inited");
            // Awaited, so the ready steps (App.IsReady, timer start, peer notices) finish before
            // the time log and before AppStart below.
            await AppReady.Publish(arg.Report);

            Log.EventRed($"****** 当前服务器时间为 {DateMgr.Game.NowStdFormat} ******");
            Log.Event("********* 服务器初始化完毕 *********");
            await AppStart.Publish(arg.Report);
        }

        private async ETTask InitService()
        {
            await DebugComponentSystem.Init(SingleComponent<DebugComponent>.Instance);
        }

        private async ETTask InitLogicServer(AppInit arg)
        {
            // One Is test over the combined GameServer, CrossServer and RegionServer flags gates
            // both calls. These use SingleComponent instances rather than scene components.
            if (App.AppType.Is(AppType.GameServer | AppType.CrossServer | AppType.RegionServer))
            {
                await GameplaySystem.Init(SingleComponent<GameplayComponent>.Instance);
                await MessageTrackerSystem.Init(SingleComponent<MessageTrackerComponent>.Instance);
            }
        }

        private async ETTask InitGameServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.GameServer))
            {
                return;
            }
            // Components here come from Game.Scene, so each must already be on the scene. They are
            // initialized one at a time in this order, starting with the game world.
            await GameWorldSystem.Init(Game.Scene.GetComponent<GameWorldComponent>());
            await ActivityComponentSystem.Init(Game.Scene.GetComponent<ActivityComponent>());
            await ThemeComponentSystem.Init(Game.Scene.GetComponent<ThemeComponent>());
            await NameComponentSystem.Init(Game.Scene.GetComponent<NameComponent>());
            await LegionSystem.Init(Game.Scene.GetComponent<LegionComponent>());
            await ServerAchieveSystem.Init(Game.Scene.GetComponent<ServerAchieveComponent>());
            await MathTeamSystem.Init(Game.Scene.GetComponent<MatchTeamComponent>());
            await BattleLogDataSystem.Init(Game.Scene.GetComponent<BattleLogDataComponent>());
            await BattleRecordSystem.Init(Game.Scene.GetComponent<BattleRecordComponent>());
            await ChatComponentSystem.Init(Game.Scene.GetComponent<ChatComponent>());
            await BulletChatComponentSystem.Init(Game.Scene.GetComponent<BulletChatComponent>());
            await PlayServiceSystem.Init(Game.Scene.GetComponent<PlayServiceComponent>());
            await LadderComponentSystem.Init(Game.Scene.GetComponent<LadderComponent>());
            await LegionWarComponentSystem.Init(Game.Scene.GetComponent<LegionWarComponent>());
            await CastlePeakSystem.Init(Game.Scene.GetComponent<CastlePeakComponent>());
            await RedPacketComponentSystem.Init(Game.Scene.GetComponent<RedPacketComponent>());
            await WildRoarComponentSystem.Init(Game.Scene.GetComponent<WildRoarComponent>());
        }

        private async ETTask InitCrossServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.CrossServer))
            {
                return;
            }
            // Cross-server components also come from Game.Scene and start in this order, beginning
            // with ZoneWorldSystem.
            await ZoneWorldSystem.Init(Game.Scene.GetComponent<ZoneWorldComponent>());
            await ZoneThemeComponentSystem.Init(Game.Scene.GetComponent<ZoneThemeComponent>());
            await ZoneDanComponentSystem.Init(Game.Scene.GetComponent<ZoneDanComponent>());
            await ZoneCupComponentSystem.Init(Game.Scene.GetComponent<ZoneCupComponent>());
            await ZoneLegionWarComponentSystem.Init(Game.Scene.GetComponent<ZoneLegionWarComponent>());
            await ZoneLegionCupComponentSystem.Init(Game.Scene.GetComponent<ZoneLegionCupComponent>());
            await ZoneGodRegionComponentSystem.Init(Game.Scene.GetComponent<ZoneGodRegionComponent>());
            await ZoneRedPacketComponentSystem.Init(Game.Scene.GetComponent<ZoneRedPacketComponent>());
            await ZoneDiceMapMatchComponentSystem.Init(Game.Scene.GetComponent<ZoneDiceMapMatchComponent>());
            await ZoneWildRoarComponentSystem.Init(Game.Scene.GetComponent<ZoneWildRoarComponent>());
            await ZoneDailyBossComponentSystem.Init(Game.Scene.GetComponent<ZoneDailyBossComponent>());
        }

        private async ETTask InitRegionServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.RegionServer))
            {
                return;
            }
            // The region role reuses PlayServiceSystem.Init, but passes the
            // AreaPlayServiceComponent instead of the game server's PlayServiceComponent.
            await PlayServiceSystem.Init(Game.Scene.GetComponent<AreaPlayServiceComponent>());
        }

        private async ETTask InitLoginServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.LoginServer))
            {
                return;
            }
            await LoginServerComponentSystem.Init(Game.Scene.GetComponent<LoginServerComponent>());
        }

        private async ETTask InitManagerServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.ManagerServer))
            {
                return;
            }
            // The manager role uses SingleComponent singletons rather than scene components, and
            // its four systems start in this order.
            await ManagerServerSystem.Init(SingleComponent<ManagerServerComponent>.Instance);
            await WordFilterSystem.Init(SingleComponent<WordFilterComponent>.Instance);
            await WhiteListSystem.Init(SingleComponent<WhiteListComponent>.Instance);
            await WebAdminSystem.Init(SingleComponent<WebAdminComponent>.Instance);
        }

        private async ETTask InitChargeServer(AppInit arg)
        {
            if (!App.AppType.Is(AppType.ChargeServer))
            {
                return;
            }
            await ChargeServerComponentSystem.Init(SingleComponent<ChargeServerComponent>.Instance);
        }
    }
}
