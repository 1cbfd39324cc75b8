/*
 * Handles message 8252 for a role by passing the role and arguments to CupMatchSystem's vote-match
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8252)]
    public class CMD_ZONECUP_VOTE_MATCH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8252;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_VOTE_MATCH(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
