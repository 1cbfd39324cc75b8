/*
 * Message 1625 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_CHECKBATTLE.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_CHECKBATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 1625;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_CHECKBATTLE(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
