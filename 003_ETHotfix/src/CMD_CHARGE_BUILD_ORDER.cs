/*
 * Handles message 1401 by passing the player's role and arguments to the shared ChargeComponent's
 * build order handler and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHARGE_BUILD_ORDER : RoleCommand
    {
        public override ushort GetMsgID() { return 1401; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CMD_CHARGE_BUILD_ORDER(player.Role, args);
        }
    }
}
