/*
 * Message 3504 forwards to LegionSystem.CMD_LEGION_APPLY_JOIN with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_APPLY_JOIN : LegionCommand
    {
        public override ushort GetMsgID() => 3504;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_APPLY_JOIN(LegionComponent.Instance, role, args);
        }
    }
}
