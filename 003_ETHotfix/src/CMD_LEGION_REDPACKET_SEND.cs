/*
 * Message 3531 forwards to LegionSystem.CMD_LEGION_REDPACKET_SEND with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_REDPACKET_SEND : LegionCommand
    {
        public override ushort GetMsgID() => 3531;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_REDPACKET_SEND(LegionComponent.Instance, role, args);
        }
    }
}
