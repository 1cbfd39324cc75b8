/*
 * Whenever a role enters the world, pushes the server achievement levels and version to that role
 * through ServerAchieveComponent.Notify, passing no type.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class EnterWorld_ServerAchieve : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            SingleComponent<ServerAchieveComponent>.Instance.Notify(arg.Role);
            await ETTask.CompletedTask;
        }
    }
}
