/*
 * Message 1624 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_LOAD_OPPONENT.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_LOAD_OPPONENT : RoleCommand
    {
        public override ushort GetMsgID() => 1624;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_LOAD_OPPONENT(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
