/*
 * Message 3511 forwards to LegionSystem.CMD_LEGION_TRANSFER with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_TRANSFER : LegionCommand
    {
        public override ushort GetMsgID() => 3511;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_TRANSFER(LegionComponent.Instance, role, args);
        }
    }
}
