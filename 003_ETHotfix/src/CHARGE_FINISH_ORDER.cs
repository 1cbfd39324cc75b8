/*
 * Handles message 1404 by passing the player's role and arguments to the shared ChargeComponent
 * and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CHARGE_FINISH_ORDER : RoleCommand
    {
        public override ushort GetMsgID() { return 1404; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CHARGE_FINISH_ORDER(player.Role, args);
        }
    }
}
