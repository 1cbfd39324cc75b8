/*
 * Handles message 8251 for a role by passing the role and arguments to CupMatchSystem's vote-list
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8251)]
    public class CMD_ZONECUP_VOTE_LIST : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8251;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_VOTE_LIST(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
