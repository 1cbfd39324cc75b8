/*
 * Keeps the draw pool in line with the theme's open state. While open, the unit named by
 * Config.RefConfig is excluded from DrawUnitPropConfigCategory. It is included again only when the
 * theme stops.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 将领得
    /// </summary>
    public class Theme_HeroDraw : Theme_Common
    {
        protected override void OnStart(TimeScheduler scheduler)
        {
            SyncState();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            SyncState(true);
        }

        protected override void OnScheduled(bool runInitEvent)
        {
            SyncState();
        }

        private void SyncState(bool stop = false)
        {
            if (IsOpening())
            {
                DrawUnitPropConfigCategory.Instance.Exclude(Config.RefConfig);
            }
            else
            {
                // Only a stop re-includes the unit. Start or schedule calls made while the theme
                // is closed leave the pool untouched.
                if (stop)
                {
                    DrawUnitPropConfigCategory.Instance.Include(Config.RefConfig);
                }
            }
        }
    }
}
