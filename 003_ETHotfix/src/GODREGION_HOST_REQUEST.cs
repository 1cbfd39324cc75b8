/*
 * Handles message 8016 for a role by passing the role and arguments to CastlePeakSystem's
 * host-request handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8016)]
    public class GODREGION_HOST_REQUEST : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8016;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_HOST_REQUEST(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
