/*
 * Handles message 8012 for a role by passing the role and arguments to CastlePeakSystem's
 * host-data handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8012)]
    public class GODREGION_HOST_DATA : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8012;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_HOST_DATA(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
