/*
 * Handles message 8405. It draws a random score shop list only when none exists, so repeated calls
 * keep the same offer until a purchase clears it.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_GET_SCORE_SHOP : RoleCommand
    {
        public override ushort GetMsgID() => 8405;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.DiceMapInfo.ScoreShopList != null)
            {
                return ResponseUtil.Success;
            }

            player.DiceMapInfo.ScoreShopList = DiceMapScoreShopConfigCategory.Instance.GetRandomScoreShop();
            return ResponseUtil.Success;
        }
    }
}
