/*
 * Message 3525 forwards to LegionSystem.CMD_LEGION_AID_ACHIEVE with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_AID_ACHIEVE : LegionCommand
    {
        public override ushort GetMsgID() => 3525;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_AID_ACHIEVE(LegionComponent.Instance, role, args);
        }
    }
}
