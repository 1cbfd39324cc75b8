/*
 * Message 3527 forwards to LegionSystem.CMD_LEGION_VIEW with the shared LegionComponent, role and
 * request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_VIEW : LegionCommand
    {
        public override ushort GetMsgID() => 3527;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_VIEW(LegionComponent.Instance, role, args);
        }
    }
}
