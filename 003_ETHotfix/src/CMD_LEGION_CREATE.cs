/*
 * Message 3501 forwards to LegionSystem.CMD_LEGION_CREATE with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_CREATE : LegionCommand
    {
        public override ushort GetMsgID() => 3501;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_CREATE(LegionComponent.Instance, role, args);
        }
    }
}
