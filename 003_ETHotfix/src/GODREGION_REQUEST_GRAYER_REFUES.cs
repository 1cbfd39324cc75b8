/*
 * Handles message 8018 for a role by passing the role and arguments to CastlePeakSystem's
 * CMD_GODREGION_REQUEST_GRAYER_REFUES handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8018)]
    public class GODREGION_REQUEST_GRAYER_REFUES : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8018;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_REQUEST_GRAYER_REFUES(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
