/*
 * Handles message 8022 for a role by passing the role and arguments to CastlePeakSystem's
 * over-blessing handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8022)]
    public class GODREGION_OVER_BLESSING : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8022;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.GODREGION_OVER_BLESSING(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
