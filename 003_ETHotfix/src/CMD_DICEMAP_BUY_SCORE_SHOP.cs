/*
 * Handles message 8406. It buys one entry from the score shop list drawn by message 8405, for a
 * flat 100 DiceScore whatever the entry is. It grants that entry's configured bonus and clears the
 * list.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_BUY_SCORE_SHOP : RoleCommand
    {
        public override ushort GetMsgID() => 8406;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("id", 0);
            if (player.DiceMapInfo.ScoreShopList == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!player.DiceMapInfo.ScoreShopList.Contains(id))
            {
                return ResponseUtil.CommonError("DiceMap_Shop_Expired");
            }

            if (!player.Role.CheckCost(Item.DiceScore, 100))
            {
                return ResponseUtil.CommonError("DiceMap_Score_NotEnough");
            }

            player.Role.CostItem(Item.DiceScore, 100, "骰子积分商店");
            var config = DiceMapScoreShopConfigCategory.Instance.Get(id);
            player.Role.GiveBonus(config.GetBonusInfos(), "骰子积分商店");
            // Clearing the list ends the offer after a single purchase. The next 8405 call then
            // draws a fresh list.
            player.DiceMapInfo.ScoreShopList = null;
            player.AddRecord(RecordType.DiceMapScoreShop);
            return ResponseUtil.Success;
        }
    }
}
