/*
 * Handles message 8254 for a role by passing the role and arguments to CupMatchSystem's my-match
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8254)]
    public class CMD_ZONECUP_MY_MATCH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8254;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_MY_MATCH(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
