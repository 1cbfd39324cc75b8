/*
 * Handles message 8014 for a role by passing the role and arguments to CastlePeakSystem's to-guard
 * handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8014)]
    public class GODREGION_TO_GUARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8014;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_TO_GUARD(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
