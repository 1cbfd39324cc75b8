/*
 * Subscribes to the hourly event, whose hour-1 branch on a game server is empty. DoAction passes
 * DoHourlyLogin to PlayerComponent.BroadcastAction, and calls to it are kept only when
 * ENABLE_DASYSTEM is defined.
 */
using ETModel;
using System.Diagnostics;

namespace ETHotfix
{
    [Event(EventIdType.Hourly)]
    public class DA_HourlyEvent : AEvent<long, int>
    {
        public override void Run(long now, int hour)
        {
            if (hour == 1 && AppTypeHelper.Is(App.AppType, AppType.GameServer))
            {
            }
        }

        [Conditional("ENABLE_DASYSTEM")]
        void DoAction(long now)
        {
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(r =>
            {
                DoHourlyLogin(r);
            }, nameof(DA_HourlyEvent));
        }

        // ReSharper disable once UnusedParameter.Local
        void DoHourlyLogin(Role role)
        {
            
        }
    }
}
