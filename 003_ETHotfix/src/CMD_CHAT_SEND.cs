/*
 * Handles message 1205 by passing the role and arguments to the shared ChatComponent's send
 * handler.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHAT_SEND : RoleCommand
    {
        public override ushort GetMsgID() { return 1205; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return SingleComponent<ChatComponent>.Instance.CMD_CHAT_SEND(role, args);
        }
    }
}
