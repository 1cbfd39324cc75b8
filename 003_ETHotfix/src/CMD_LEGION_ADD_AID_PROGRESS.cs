/*
 * Message 3523 forwards to LegionSystem.CMD_LEGION_ADD_AID_PROGRESS with the shared
 * LegionComponent, role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_ADD_AID_PROGRESS : LegionCommand
    {
        public override ushort GetMsgID() => 3523;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_ADD_AID_PROGRESS(LegionComponent.Instance, role, args);
        }
    }
}
