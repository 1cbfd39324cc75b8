/*
 * Message 3503 forwards to LegionSystem.CMD_LEGION_SEARCH with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SEARCH : LegionCommand
    {
        public override ushort GetMsgID() => 3503;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SEARCH(LegionComponent.Instance, role, args);
        }
    }
}
