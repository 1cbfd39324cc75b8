/*
 * Handles message 8021 for a role by passing the role and arguments to CastlePeakSystem's
 * host-request-setting handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8021)]
    public class GODREGION_HOST_REQUEST_SETTING : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8021;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_HOST_REQUEST_SETTING(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
