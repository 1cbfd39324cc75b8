/*
 * Message 3518 forwards to LegionSystem.CMD_LEGION_SET_ICON with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SET_ICON : LegionCommand
    {
        public override ushort GetMsgID() => 3518;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SET_ICON(LegionComponent.Instance, role, args);
        }
    }
}
