/*
 * Message 3507 forwards to LegionSystem.CMD_LEGION_QUIT with the shared LegionComponent, role and
 * request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_QUIT : LegionCommand
    {
        public override ushort GetMsgID() => 3507;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_QUIT(LegionComponent.Instance, role, args);
        }
    }
}
