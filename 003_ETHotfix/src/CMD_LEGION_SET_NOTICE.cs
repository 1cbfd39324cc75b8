/*
 * Message 3513 forwards to LegionSystem.CMD_LEGION_SET_NOTICE with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SET_NOTICE : LegionCommand
    {
        public override ushort GetMsgID() => 3513;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SET_NOTICE(LegionComponent.Instance, role, args);
        }
    }
}
