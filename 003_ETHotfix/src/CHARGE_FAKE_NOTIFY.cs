/*
 * Handles message 1405 by passing the player's role and arguments to the shared ChargeComponent
 * and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CHARGE_FAKE_NOTIFY : RoleCommand
    {
        public override ushort GetMsgID() { return 1405; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CHARGE_FAKE_NOTIFY(player.Role, args);
        }
    }
}
