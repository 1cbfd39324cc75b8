/*
 * Message 1622 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_MATCHBATTLE.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_MATCHBATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 1622;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_MATCHBATTLE(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
