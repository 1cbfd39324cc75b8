/*
 * Message 3517 forwards to LegionSystem.CMD_LEGION_LOAD_APPLICANTS with the shared
 * LegionComponent, role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_LOAD_APPLICANTS : LegionCommand
    {
        public override ushort GetMsgID() => 3517;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_LOAD_APPLICANTS(LegionComponent.Instance, role, args);
        }
    }
}
