/*
 * Handles message 8204 for a role by passing the role and arguments to CupMatchSystem's dan
 * reach-reward handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8204)]
    public class CMD_ZONEDAN_REACH_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8204;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONEDAN_REACH_REWARD(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
