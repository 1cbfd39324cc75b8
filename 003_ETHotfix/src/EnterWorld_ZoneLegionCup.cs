/*
 * On the EnterWorld async event, brings the role's legion cup info in line with the match
 * component, without awaiting anything.
 */
using ETModel;

namespace ETHotfix {
    [AsyncEventAttribute]
    public class EnterWorld_ZoneLegionCup : AAsyncEvent<AsyncEvent.EnterWorld> {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg) {
            SingleComponent<LegionCupMatchComponent>.Instance.Sync(arg.Role);

            await ETTask.CompletedTask;
        }
    }
}
