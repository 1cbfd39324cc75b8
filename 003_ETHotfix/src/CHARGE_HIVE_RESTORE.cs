/*
 * Handles message 1407 by passing the player's role and arguments to the shared ChargeComponent
 * and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CHARGE_HIVE_RESTORE : RoleCommand
    {
        public override ushort GetMsgID() { return 1407; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CHARGE_HIVE_RESTORE(player.Role, args);
        }
    }
}
