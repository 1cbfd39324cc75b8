/*
 * Handles message 8403. It buys the ShopList entry at index, which is a random event id; that
 * event's config sets the price as item SubArgs[0] and amount Arg. The config's first bonus is
 * granted and the index is marked sold.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_SHOP_BUY : RoleCommand
    {
        public override ushort GetMsgID() => 8403;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var index = args.QueryInt("index", 0);
            // The index must lie in 0..Count-1, so 3 entries allow 0, 1 and 2.
            if (index < 0 || index >= player.DiceMapInfo.ShopList.Count)
            {
                return ResponseUtil.CommonError("DiceMap_Shop_Expired");
            }

            // An index already marked sold cannot be bought again.
            if (player.DiceMapInfo.CheckShopSaled(index))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var eventId = player.DiceMapInfo.ShopList[index];
            var config = DiceMapRandomEventConfigCategory.Instance.Get(eventId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!player.Role.CheckCost(config.SubArgs[0], config.Arg))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }

            player.Role.Cost(config.SubArgs[0], config.Arg, "骰子玩法商店事件消耗");
            player.Role.GiveBonus(config.GetFirstBonus(), "骰子玩法商店事件消耗");
            player.DiceMapInfo.SetShopSaled(index, true);

            return ResponseUtil.Success;
        }
    }
}
