/*
 * Handles message 8253 for a role by passing the role and arguments to CupMatchSystem's
 * load-groups handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8253)]
    public class CMD_ZONECUP_LOAD_GROUPS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8253;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_LOAD_GROUPS(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
