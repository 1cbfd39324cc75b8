/*
 * Message 3535 forwards to LegionSystem.CMD_LEGION_DAILYSHOP_BUY with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_DAILYSHOP_BUY : LegionCommand
    {
        public override ushort GetMsgID() => 3535;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_DAILYSHOP_BUY(LegionComponent.Instance, role, args);
        }
    }
}
