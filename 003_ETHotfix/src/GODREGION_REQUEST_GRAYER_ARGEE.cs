/*
 * Handles message 8017 for a role by passing the role and arguments to CastlePeakSystem's
 * CMD_GODREGION_REQUEST_GRAYER_ARGEE handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8017)]
    public class GODREGION_REQUEST_GRAYER_ARGEE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8017;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_REQUEST_GRAYER_ARGEE(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
