/*
 * Message 3508 forwards to LegionSystem.CMD_LEGION_KICKOUT with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_KICKOUT : LegionCommand
    {
        public override ushort GetMsgID() => 3508;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_KICKOUT(LegionComponent.Instance, role, args);
        }
    }
}
