/*
 * Handles message 1206 by passing the role and arguments to the shared ChatComponent's report
 * handler.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHAT_REPORT: RoleCommand
    {
        public override ushort GetMsgID() { return 1206; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return SingleComponent<ChatComponent>.Instance.CMD_CHAT_REPORT(role, args);
        }
    }
}
