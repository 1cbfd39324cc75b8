/*
 * Routes the CMD_MAIL_ATTACHEDALL request to MailComponentSystem on the singleton MailComponent,
 * passing the caller's Role and the request arguments unchanged.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MAIL_ATTACHEDALL : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAIL_ATTACHEDALL;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return MailComponentSystem.CMD_MAIL_ATTACHEDALL(SingleEntity<MailComponent>.Instance, player.Role, args);
        }
    }
}
