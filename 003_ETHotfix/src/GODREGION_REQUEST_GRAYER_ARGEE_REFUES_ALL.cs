/*
 * Handles message 8019 for a role by passing the role and arguments to CastlePeakSystem's
 * CMD_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL handler on the shared CastlePeakComponent
 * instance.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8019)]
    public class GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8019;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
