/*
 * Message 3522 forwards to LegionSystem.CMD_LEGION_ADD_AID with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_ADD_AID : LegionCommand
    {
        public override ushort GetMsgID() => 3522;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_ADD_AID(LegionComponent.Instance, role, args);
        }
    }
}
