/*
 * Message 1620 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_CHECKVERSION.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_CHECKVERSION : RoleCommand
    {
        public override ushort GetMsgID() => 1620;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_CHECKVERSION(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
