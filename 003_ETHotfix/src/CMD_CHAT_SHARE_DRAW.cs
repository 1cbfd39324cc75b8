/*
 * Handles message 1220 by passing the role and arguments to the shared ChatComponent's share draw
 * handler.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHAT_SHARE_DRAW: RoleCommand
    {
        public override ushort GetMsgID() { return 1220; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return SingleComponent<ChatComponent>.Instance.CMD_CHAT_SHARE_DRAW(role, args);
        }
    }
}
