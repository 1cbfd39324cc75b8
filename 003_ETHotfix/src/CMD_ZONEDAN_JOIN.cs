/*
 * Handles message 8200 for a role by passing the role and arguments to CupMatchSystem's dan join
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8200)]
    public class CMD_ZONEDAN_JOIN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8200;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONEDAN_JOIN(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
