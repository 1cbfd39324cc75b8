/*
 * Handles two asynchronous app events. On reload, progress is reported at 0.6. On a game server, a
 * repair action is broadcast to players and the version is notified. Progress is then reported at
 * 0.9. On the open-time event, themes, activities, legions, legion wars and WildRoar data are
 * loaded first. After that, a per-role action is broadcast that refreshes each role's server day
 * and re-enters it into themes and activities.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class App_Reload: AAsyncEvent<AsyncEvent.AppReload>
    {
        protected override async ETTask Run(AsyncEvent.AppReload arg)
        {
            arg.Report.Report(0.6f, "ReloadEvent");
            await ReloadGameServer();
            arg.Report.Report(0.9f, "ReloadModule");
        }

        private async ETTask ReloadGameServer()
        {
            // Other server types skip the repair and version notice, so the 0.9 report follows
            // straight after 0.6.
            if (!App.AppType.Is(AppType.GameServer))
                return;
            
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => r.Repair(), "ReloadGameServer");
            SingleComponent<VersionComponent>.Instance.NotifyVersion();
            // Awaiting an already completed task means the method finishes synchronously.
            await ETTask.CompletedTask;
        }
    }
    
    [AsyncEvent]
    public class App_OpenTime: AAsyncEvent<AsyncEvent.AppOpenTime>
    {
        protected override async ETTask Run(AsyncEvent.AppOpenTime arg)
        {
            SingleComponent<ThemeComponent>.Instance.Load(true);
            SingleComponent<ActivityComponent>.Instance.Load(true);
            SingleComponent<LegionComponent>.Instance.Load();
            SingleComponent<LegionWarComponent>.Instance.Load();
            SingleComponent<WildRoarComponent>.Instance.Load();
            // The broadcast runs only after all the loads above, so the per-role enter calls work
            // on freshly loaded data.
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(OnRoleAction, "App_OpenTime");
        }

        private void OnRoleAction(Role role)
        {
            // DoUnlock is started with Coroutine and not awaited, so the theme and activity calls
            // run without waiting for the unlock.
            role.Daily.ServerDay = App.GetOpenDays();
            // 解锁签到
            SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, 18).Coroutine();
            // 付费主题活动
            SingleComponent<ThemeComponent>.Instance.OnEnterWorld(role);
            SingleComponent<ActivityComponent>.Instance.OnEnterWorld(role);
        }
    }
}
