/*
 * Message 3512 forwards to LegionSystem.CMD_LEGION_IMPEACH with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_IMPEACH : LegionCommand
    {
        public override ushort GetMsgID() => 3512;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_IMPEACH(LegionComponent.Instance, role, args);
        }
    }
}
