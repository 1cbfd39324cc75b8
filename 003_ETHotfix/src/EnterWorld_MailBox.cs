/*
 * Handles the enter-world event by loading the role's mailbox, then calling SendMailDeleted for
 * that same role.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class EnterWorld_MailBox : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            await SingleEntity<MailComponent>.Instance.LoadMailBoxAsync(arg.Role);
            RoleExtension.SendMailDeleted(arg.Role);
        }
    }
}
