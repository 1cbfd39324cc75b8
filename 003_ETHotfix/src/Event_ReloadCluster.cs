/*
 * Reloads cluster data when the "ReloadCluster" event fires. Run calls four helpers in a fixed
 * order: manager, login, region, game. Each helper returns at once unless the current app type is
 * that server role. As a result, only the components matching this process's roles are reloaded.
 */
using ETModel;

namespace ETHotfix
{
    [EventAttribute("ReloadCluster")]
    public class Event_ReloadCluster : AEvent
    {
        public override void Run()
        {
            ReloadManager();
            ReloadLogin();
            ReloadRegion();
            ReloadGame();
        }

        private void ReloadManager()
        {
            if (!App.AppType.Is(AppType.ManagerServer))
                return;
            
            SingleComponent<ManagerServerComponent>.Instance.Load();
        }

        private void ReloadLogin()
        {
            if (!App.AppType.Is(AppType.LoginServer))
                return;
            
            // Login is the only load here that takes an argument, and it passes false.
            SingleComponent<LoginServerComponent>.Instance.Load(false);
        }

        private void ReloadGame()
        {
            if (!App.AppType.Is(AppType.GameServer))
                return;
            
            SingleComponent<PlayServiceComponent>.Instance.Load();
        }

        private void ReloadRegion()
        {
            if (!App.AppType.Is(AppType.RegionServer))
                return;
            
            SingleComponent<AreaPlayServiceComponent>.Instance.Load();
        }
    }
}
