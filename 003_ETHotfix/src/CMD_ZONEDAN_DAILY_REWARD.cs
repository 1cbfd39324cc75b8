/*
 * Handles message 8203 for a role by passing the role and arguments to CupMatchSystem's dan
 * daily-reward handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8203)]
    public class CMD_ZONEDAN_DAILY_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8203;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONEDAN_DAILY_REWARD(SingleComponent<CupMatchComponent>.Instance, role, args);
        }
    }
}
