/*
 * Handles message 8250 for a role by passing the role and arguments to CupMatchSystem's vote
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8250)]
    public class CMD_ZONECUP_VOTE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8250;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_VOTE(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
