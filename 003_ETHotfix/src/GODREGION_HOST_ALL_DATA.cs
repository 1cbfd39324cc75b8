/*
 * Handles message 8013 for a role by passing the role and arguments to CastlePeakSystem's
 * host-all-data handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8013)]
    public class GODREGION_HOST_ALL_DATA : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8013;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_HOST_ALL_DATA(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
