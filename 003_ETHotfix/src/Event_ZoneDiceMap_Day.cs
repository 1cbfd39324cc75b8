/*
 * Runs on the daily event and clears the dice-map match counts, but only in a cross server
 * process; other app types return at once.
 */
using ETModel;

namespace ETHotfix
{
    [Event("Daily")]
    public class Event_ZoneDiceMap_Day : AEvent
    {
        public override void Run()
        {
            if (!App.AppType.Is(AppType.CrossServer))
            {
                return;
            }

            ZoneDiceMapMatchComponent comp = SingleComponent<ZoneDiceMapMatchComponent>.Instance;
            comp.OnDailyEvent();
        }
    }
}
