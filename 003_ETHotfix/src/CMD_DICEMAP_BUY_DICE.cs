/*
 * Handles message 8409, which buys dice points with diamonds. The count in p1 is checked against
 * the level's remaining purchase allowance and charged at 20 diamonds each. That many points are
 * then granted and added to DiceBuyTimes.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_BUY_DICE : RoleCommand
    {
        public override ushort GetMsgID() => 8409;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("p1", 0);
            if (id < 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var config = DiceMapLevelConfigCategory.Instance.Get(player.DiceMapInfo.Level);
            // The remaining allowance is BuyCount minus DiceBuyTimes. For example, BuyCount 10
            // with 7 already bought allows up to 3, costing 60 diamonds.
            if (id > (config.BuyCount - player.DiceMapInfo.DiceBuyTimes))
            {
                return ResponseUtil.CommonError("DiceMap_Buy_Times_NotEnough");
            }

            if (!player.Role.CheckCost(Item.Budiam, id * 20))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }

            player.Role.Cost(Item.Budiam, id * 20, "骰子玩法消耗");

            player.Role.GiveBonus(Item.DicePoint, id, "骰子玩法");
            player.DiceMapInfo.DiceBuyTimes += id;
            return ResponseUtil.Success;
        }
    }
}
