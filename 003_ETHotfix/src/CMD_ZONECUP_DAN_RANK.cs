/*
 * Handles message 8257 for a role by passing the role and arguments to CupMatchSystem's dan-rank
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8257)]
    public class CMD_ZONECUP_DAN_RANK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8257;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_DAN_RANK(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
