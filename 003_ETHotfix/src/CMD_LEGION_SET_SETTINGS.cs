/*
 * Message 3514 forwards to LegionSystem.CMD_LEGION_SET_SETTINGS with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SET_SETTINGS : LegionCommand
    {
        public override ushort GetMsgID() => 3514;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SET_SETTINGS(LegionComponent.Instance, role, args);
        }
    }
}
