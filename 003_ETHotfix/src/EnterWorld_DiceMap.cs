/*
 * On entering the world, settles due dice refills for a role whose unlock 119 check passes.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class EnterWorld_DiceMap : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            if(arg.Role.Player.IsUnlock(119))
                arg.Role.DiceMapInfo.BalanceDice();
            await ETTask.CompletedTask;
        }
    }
}
