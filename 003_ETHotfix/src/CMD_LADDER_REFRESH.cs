/*
 * Message 1621 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_REFRESH.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_REFRESH : RoleCommand
    {
        public override ushort GetMsgID() => 1621;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_REFRESH(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
