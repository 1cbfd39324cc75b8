/*
 * Handles message 8202 for a role by passing the role and arguments to CupMatchSystem's dan
 * worship handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8202)]
    public class CMD_ZONEDAN_WORSHIP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8202;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONEDAN_WORSHIP(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
