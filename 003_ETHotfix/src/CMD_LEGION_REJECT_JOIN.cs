/*
 * Message 3506 forwards to LegionSystem.CMD_LEGION_REJECT_JOIN with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_REJECT_JOIN : LegionCommand
    {
        public override ushort GetMsgID() => 3506;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_REJECT_JOIN(LegionComponent.Instance, role, args);
        }
    }
}
