/*
 * Handles message 8255 for a role by passing the role and arguments to CupMatchSystem's
 * update-team handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8255)]
    public class CMD_ZONECUP_UPDATE_TEAM : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8255;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONECUP_UPDATE_TEAM(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
