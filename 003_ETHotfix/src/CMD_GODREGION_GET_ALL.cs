/*
 * Handles message 8008 for a role by passing the role and arguments to CastlePeakSystem's get-all
 * handler on the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8008)]
    public class CMD_GODREGION_GET_ALL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8008;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CastlePeakSystem.CMD_GODREGION_GET_ALL(SingleComponent<CastlePeakComponent>.Instance, role, args);
        }
    }
}
