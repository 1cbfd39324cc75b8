/*
 * Handles AppUnload by shutting down each server role's subsystems in a fixed order, awaiting each
 * call before the next. Every role step returns at once unless App.AppType matches its role. The
 * battle, proxy, dist and center steps do nothing even when the role matches. Roles that hold
 * database access release the DB proxy after their own components, then the Mongo client. The
 * debug service, which App_Init initializes first, is unloaded last and for every process type.
 */
using ETModel;
using ETModel.AsyncEvent;
using MongoDB.Driver;

namespace ETHotfix
{
    [AsyncEvent]
    public class App_Unload : AAsyncEvent<AppUnload>
    {
        protected override async ETTask Run(AppUnload arg)
        {
            // Game, region and cross components unload before the shared logic components. This
            // reverses App_Init, where logic init came after them.
            await UnloadGameServer();
            await UnloadRegionServer();
            await UnloadCrossServer();
            await UnloadLogicServer();
            await UnloadLoginServer();
            await UnloadBattleServer();
            await UnloadProxyServer();
            await UnloadChargeServer();
            await UnloadAccountServer();
            await UnloadDistServer();
            await UnloadCenterServer();
            await UnloadMongoServer();
            await UnloadManagerServer();
            await UnloadService();
        }

        private async ETTask UnloadService()
        {
            await DebugComponentSystem.Unload(SingleComponent<DebugComponent>.Instance);
        }

        private async ETTask UnloadLogicServer()
        {
            // One Is test over the combined GameServer, CrossServer and RegionServer flags gates
            // both unloads, matching the check in InitLogicServer.
            if (App.AppType.Is(AppType.GameServer | AppType.CrossServer | AppType.RegionServer))
            {
                await GameplaySystem.Unload(SingleComponent<GameplayComponent>.Instance);
                await MessageTrackerSystem.Unload(SingleComponent<MessageTrackerComponent>.Instance);
            }
        }

        private async ETTask UnloadGameServer()
        {
            if (!App.AppType.Is(AppType.GameServer))
            {
                return;
            }
            // Ladder is reached through LadderComponent.Instance. The other game components here
            // use SingleComponent, although App_Init fetched them from Game.Scene.
            await LadderComponentSystem.Unload(LadderComponent.Instance);
            await LegionWarComponentSystem.Unload(SingleComponent<LegionWarComponent>.Instance);
            // Player sessions unload before player data, and both unload before the legion and the
            // other shared game components.
            await PlayerSessionComponentSystem.Unload(SingleComponent<PlayerSessionComponent>.Instance);
            await PlayerComponentSystem.Unload(SingleComponent<PlayerComponent>.Instance);
            await LegionSystem.Unload(SingleComponent<LegionComponent>.Instance);
            await NameComponentSystem.Unload(SingleComponent<NameComponent>.Instance);
            await ServerAchieveSystem.Unload(SingleComponent<ServerAchieveComponent>.Instance);
            await ThemeComponentSystem.Unload(SingleComponent<ThemeComponent>.Instance);
            await BattleRecordSystem.Unload(SingleComponent<BattleRecordComponent>.Instance);
            await ChatComponentSystem.Unload(SingleComponent<ChatComponent>.Instance);
            await BulletChatComponentSystem.Unload(SingleComponent<BulletChatComponent>.Instance);
            await CastlePeakSystem.Unload(SingleComponent<CastlePeakComponent>.Instance);
            await RedPacketComponentSystem.Unload(SingleComponent<RedPacketComponent>.Instance);
            await WildRoarComponentSystem.Unload(SingleComponent<WildRoarComponent>.Instance);
            // The game world unloads after the feature components that App_Init initialized after
            // it.
            await GameWorldSystem.Unload(SingleComponent<GameWorldComponent>.Instance);
            await DA.Unload(SingleComponent<DataPlatformComponent>.Instance);
            await TA.Unload(SingleComponent<ThinkingDataComponent>.Instance);
            await HA.Unload(SingleComponent<HiveDataComponent>.Instance);
            // The DB proxy goes last, so every game component above has finished its Unload before
            // the proxy is released.
            await DBProxyComponentEx.Unload(Mongo.DBProxy);
        }

        private async ETTask UnloadCrossServer()
        {
            if (!App.AppType.Is(AppType.CrossServer))
            {
                return;
            }
            await ZoneThemeComponentSystem.Unload(SingleComponent<ZoneThemeComponent>.Instance);
            await ZoneDanComponentSystem.Unload(SingleComponent<ZoneDanComponent>.Instance);
            await ZoneLegionWarComponentSystem.Unload(SingleComponent<ZoneLegionWarComponent>.Instance);
            await ZoneGodRegionComponentSystem.Unload(SingleComponent<ZoneGodRegionComponent>.Instance);
            await ZoneRedPacketComponentSystem.Unload(SingleComponent<ZoneRedPacketComponent>.Instance);
            await ZoneDiceMapMatchComponentSystem.Unload(SingleComponent<ZoneDiceMapMatchComponent>.Instance);
            await ZoneWildRoarComponentSystem.Unload(SingleComponent<ZoneWildRoarComponent>.Instance);
            await ZoneWorldSystem.Unload(SingleComponent<ZoneWorldComponent>.Instance);
        }

        private async ETTask UnloadRegionServer()
        {
            if (!App.AppType.Is(AppType.RegionServer))
            {
                return;
            }
            // Mirrors InitRegionServer: PlayServiceSystem with the AreaPlayServiceComponent.
            await PlayServiceSystem.Unload(SingleComponent<AreaPlayServiceComponent>.Instance);
        }

        private async ETTask UnloadBattleServer()
        {
            if (!App.AppType.Is(AppType.BattleServer))
            {
                return;
            }
            await ETTask.CompletedTask;
        }

        private async ETTask UnloadLoginServer()
        {
            if (!App.AppType.Is(AppType.LoginServer))
            {
                return;
            }
            await LoginServerComponentSystem.Unload(SingleComponent<LoginServerComponent>.Instance);
        }

        private async ETTask UnloadChargeServer()
        {
            if (!App.AppType.Is(AppType.ChargeServer))
            {
                return;
            }
            // The charge role releases the DB proxy first, then the Mongo client.
            await DBProxyComponentEx.Unload(Mongo.DBProxy);
            await DBComponentSystem.Unload(Mongo.Client);
        }

        private async ETTask UnloadProxyServer()
        {
            if (!App.AppType.Is(AppType.ProxyServer))
            {
                return;
            }
            await ETTask.CompletedTask;
        }

        private async ETTask UnloadDistServer()
        {
            if (!App.AppType.Is(AppType.DistServer))
            {
                return;
            }
            await ETTask.CompletedTask;
        }

        private async ETTask UnloadAccountServer()
        {
            if (!App.AppType.Is(AppType.AccountServer))
            {
                return;
            }
            // The account role's user component is unloaded here, although App_Init has no account
            // init step.
            await AccountUserComponentSystem.Unload(SingleComponent<AccountUserComponent>.Instance);
        }

        private async ETTask UnloadCenterServer()
        {
            if (!App.AppType.Is(AppType.CenterServer))
            {
                return;
            }
            await ETTask.CompletedTask;
        }

        private async ETTask UnloadMongoServer()
        {
            if (!App.AppType.Is(AppType.MongoServer))
            {
                return;
            }
            // The Mongo role holds only the client, so there is no DB proxy to release first.
            await DBComponentSystem.Unload(Mongo.Client);
        }

        private async ETTask UnloadManagerServer()
        {
            if (!App.AppType.Is(AppType.ManagerServer))
            {
                return;
            }
            // The manager's four systems unload in the same order App_Init started them, followed
            // by the DB proxy and then the Mongo client.
            await ManagerServerSystem.Unload(SingleComponent<ManagerServerComponent>.Instance);
            await WordFilterSystem.Unload(SingleComponent<WordFilterComponent>.Instance);
            await WhiteListSystem.Unload(SingleComponent<WhiteListComponent>.Instance);
            await WebAdminSystem.Unload(SingleComponent<WebAdminComponent>.Instance);
            await DBProxyComponentEx.Unload(Mongo.DBProxy);
            await DBComponentSystem.Unload(Mongo.Client);
        }
    }
}
