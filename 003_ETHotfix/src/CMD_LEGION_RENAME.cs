/*
 * Message 3509 forwards to LegionSystem.CMD_LEGION_RENAME with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_RENAME : LegionCommand
    {
        public override ushort GetMsgID() => 3509;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_RENAME(LegionComponent.Instance, role, args);
        }
    }
}
