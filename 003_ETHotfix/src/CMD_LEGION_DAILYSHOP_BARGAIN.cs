/*
 * Message 3534 forwards to LegionSystem.CMD_LEGION_DAILYSHOP_BARGAIN with the shared
 * LegionComponent, role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_DAILYSHOP_BARGAIN : LegionCommand
    {
        public override ushort GetMsgID() => 3534;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_DAILYSHOP_BARGAIN(LegionComponent.Instance, role, args);
        }
    }
}
