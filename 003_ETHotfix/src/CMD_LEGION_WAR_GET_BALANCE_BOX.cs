/*
 * Message 3529 forwards to LegionSystem.CMD_LEGION_WAR_GET_BALANCE_BOX with the shared
 * LegionComponent, role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_WAR_GET_BALANCE_BOX : LegionCommand
    {
        public override ushort GetMsgID() => 3529;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_WAR_GET_BALANCE_BOX(LegionComponent.Instance, role, args);
        }
    }
}
