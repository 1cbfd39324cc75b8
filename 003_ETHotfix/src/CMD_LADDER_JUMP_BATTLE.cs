/*
 * Message 1630 passes the shared LadderComponent instance, the player's role and the request to
 * LadderComponentSystem.LADDER_JUMP_BATTLE.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_JUMP_BATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 1630;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.LADDER_JUMP_BATTLE(ETModel.LadderComponent.Instance, player.Role, args);
        }
    }
}
