/*
 * Message 1626 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_BALANCEBATTLE.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_BALANCEBATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 1626;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_BALANCEBATTLE(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
