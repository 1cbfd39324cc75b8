/*
 * Message 3516 forwards to LegionSystem.CMD_LEGION_QUERY_RECORD with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_QUERY_RECORD : LegionCommand
    {
        public override ushort GetMsgID() => 3516;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_QUERY_RECORD(LegionComponent.Instance, role, args);
        }
    }
}
