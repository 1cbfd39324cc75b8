/*
 * Handles message 8015 for a role by passing the role and arguments to CastlePeakSystem's
 * CMD_GODREGION_REQUEST_GRAYER handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8015)]
    public class GODREGION_REQUEST_GRAYER : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8015;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_REQUEST_GRAYER(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
