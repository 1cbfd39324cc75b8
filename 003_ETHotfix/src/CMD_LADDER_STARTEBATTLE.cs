/*
 * Message 1628 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.CMD_LADDER_STARTBATTLE.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_STARTEBATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 1628;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.CMD_LADDER_STARTBATTLE(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
