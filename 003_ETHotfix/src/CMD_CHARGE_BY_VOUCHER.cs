/*
 * Handles message 1402 by passing the player's role and arguments to the shared ChargeComponent's
 * voucher handler and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHARGE_BY_VOUCHER : RoleCommand
    {
        public override ushort GetMsgID() { return 1402; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CMD_CHARGE_BY_VOUCHER(player.Role, args);
        }
    }
}
