/*
 * Message 3502 forwards to LegionSystem.CMD_LEGION_DISMISS with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_DISMISS : LegionCommand
    {
        public override ushort GetMsgID() => 3502;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_DISMISS(LegionComponent.Instance, role, args);
        }
    }
}
