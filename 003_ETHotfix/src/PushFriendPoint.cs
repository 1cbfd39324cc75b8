/*
 * Push handler that passes the role, the sender guid and the time from the args to
 * FriendComponent's point handling.
 */
using ETModel;

namespace ETHotfix
{
    public class PushFriendPoint : IPushHandler
    {
        public override string Name => "PushFriendPoint";

        public override async ETTask Run(Role role, DData args)
        {
            SingleComponent<FriendComponent>.Instance.OnPointReceived(role, args.QueryString("guid"), args.QueryLong("time"));
            await ETTask.CompletedTask;
        }
    }
}
