/*
 * Message 3524 forwards to LegionSystem.CMD_LEGION_REWARD_AID with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_REWARD_AID : LegionCommand
    {
        public override ushort GetMsgID() => 3524;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_REWARD_AID(LegionComponent.Instance, role, args);
        }
    }
}
