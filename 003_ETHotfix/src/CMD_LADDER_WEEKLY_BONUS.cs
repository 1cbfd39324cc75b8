/*
 * Message 1631 calls LadderComponentSystem.LADDER_WEEKLY_BONUS with the shared LadderComponent and
 * the player's role; the request args are not passed.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LADDER_WEEKLY_BONUS : RoleCommand
    {
        public override ushort GetMsgID() => 1631;

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return LadderComponentSystem.LADDER_WEEKLY_BONUS(ETModel.LadderComponent.Instance, player.Role);
        }
    }
}
