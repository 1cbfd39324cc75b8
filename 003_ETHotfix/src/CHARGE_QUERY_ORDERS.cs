/*
 * Handles message 1403 by passing the player's role and arguments to the shared ChargeComponent
 * and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CHARGE_QUERY_ORDERS : RoleCommand
    {
        public override ushort GetMsgID() { return 1403; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CHARGE_QUERY_ORDERS(player.Role, args);
        }
    }
}
