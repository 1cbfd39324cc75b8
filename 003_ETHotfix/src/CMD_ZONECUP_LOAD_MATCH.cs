/*
 * Handles message 8256 for a role by passing the role and arguments to CupMatchSystem's load-match
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8256)]
    public class CMD_ZONECUP_LOAD_MATCH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8256;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_LOAD_MATCH(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
