/*
 * Handles message 8010 for a role by passing the role and its arguments to CastlePeakSystem's
 * battle-settle handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8010)]
    public class CMD_GODREGION_BATTLE_SETTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8010;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_BATTLE_SETTLE(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
