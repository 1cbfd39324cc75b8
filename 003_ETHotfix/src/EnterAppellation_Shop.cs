/*
 * On entering the world, recovers the role's appellations synchronously and completes the event
 * handler at once.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class EnterAppellation_Shop: AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            arg.Role.TryRecoveryAppellation();

            await ETTask.CompletedTask;
        }
    }
}
