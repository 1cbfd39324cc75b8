/*
 * Handles message 8408. If the player has the DiceBalance unlock, it calls
 * DiceMapInfo.BalanceDice. Success is returned whether or not the call ran.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_BALANCE_DICE : RoleCommand
    {
        public override ushort GetMsgID() => 8408;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.IsUnlock(UnlockKind.DiceBalance))
            {
                player.DiceMapInfo.BalanceDice();
            }

            return ResponseUtil.Success;
        }
    }
}
