/*
 * Message 3510 forwards to LegionSystem.CMD_LEGION_SET_POST with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SET_POST : LegionCommand
    {
        public override ushort GetMsgID() => 3510;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SET_POST(LegionComponent.Instance, role, args);
        }
    }
}
