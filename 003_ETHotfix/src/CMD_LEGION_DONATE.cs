/*
 * Message 3519 forwards to LegionSystem.CMD_LEGION_DONATE with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_DONATE : LegionCommand
    {
        public override ushort GetMsgID() => 3519;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_DONATE(LegionComponent.Instance, role, args);
        }
    }
}
