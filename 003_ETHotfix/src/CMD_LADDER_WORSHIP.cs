/*
 * Message 1632 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.LADDER_WORSHIP.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_WORSHIP : RoleCommand
    {
        public override ushort GetMsgID() => 1632;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.LADDER_WORSHIP(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
