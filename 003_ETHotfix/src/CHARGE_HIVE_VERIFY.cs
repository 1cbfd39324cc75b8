/*
 * Handles message 1406 by passing the player's role and arguments to the shared ChargeComponent
 * and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CHARGE_HIVE_VERIFY : RoleCommand
    {
        public override ushort GetMsgID() { return 1406; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<ChargeComponent>.Instance.CHARGE_HIVE_VERIFY(player.Role, args);
        }
    }
}
