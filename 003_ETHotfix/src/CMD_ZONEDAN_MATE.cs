/*
 * Handles message 8201 by passing only the role, and not the arguments, to CupMatchSystem's mate
 * handler on the shared CupMatchComponent.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8201)]
    public class CMD_ZONEDAN_MATE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8201;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return CupMatchSystem.CMD_ZONEDAN_MATE(SingleComponent<CupMatchComponent>.Instance, role);
        }
    }
}
