/*
 * Message 1629 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_CHALLENGE_BUY.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_CHALLENGE_BUY : RoleCommand
    {
        public override ushort GetMsgID() => 1629;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_CHALLENGE_BUY(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
