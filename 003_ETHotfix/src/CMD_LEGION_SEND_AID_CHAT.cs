/*
 * Message 3526 forwards to LegionSystem.CMD_LEGION_SEND_AID_CHAT with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SEND_AID_CHAT : LegionCommand
    {
        public override ushort GetMsgID() => 3526;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SEND_AID_CHAT(LegionComponent.Instance, role, args);
        }
    }
}
