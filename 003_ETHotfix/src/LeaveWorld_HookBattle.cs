/*
 * When a role leaves the world, finishes every started hook battle it holds.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class LeaveWorld_HookBattle : AAsyncEvent<AsyncEvent.LeaveWorld>
    {
        protected override async ETTask Run(AsyncEvent.LeaveWorld arg)
        {
            // Yields null when Role or HookBattles is null, so the await is skipped.
            ETTask finishTask = arg.Role?.HookBattles?.FinishAllHookBattle();
            if (finishTask != null)
            {
                await finishTask;
            }
            await ETTask.CompletedTask;
        }
    }
}
