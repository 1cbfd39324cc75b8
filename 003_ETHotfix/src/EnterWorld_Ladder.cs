/*
 * Joins the entering role to the ladder through LadderComponentSystem.Join when the EnterWorld
 * async event fires.
 */
using ETModel;

namespace ETHotfix {
    [AsyncEventAttribute]
    public class EnterWorld_Ladder : AAsyncEvent<AsyncEvent.EnterWorld> {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg) {
            await LadderComponentSystem.Join(LadderComponent.Instance, arg.Role);
        }
    }
}
