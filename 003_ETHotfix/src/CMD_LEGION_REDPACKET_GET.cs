/*
 * Message 3532 forwards to LegionSystem.CMD_LEGION_REDPACKET_GET with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_REDPACKET_GET : LegionCommand
    {
        public override ushort GetMsgID() => 3532;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_REDPACKET_GET(LegionComponent.Instance, role, args);
        }
    }
}
