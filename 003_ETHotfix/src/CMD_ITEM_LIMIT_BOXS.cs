/*
 * Grants the level-gated rewards of a held item. Each configured level threshold that is above the
 * item's stored last level and that the player has reached pays its bonus and becomes the new
 * stored level. The item is dropped when its final config entry pays out.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取等级钥匙
    /// </summary>
    public class CMD_ITEM_LIMIT_BOXS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4114;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            
            ItemEns item = player.Role.Items.GetItem(args.QueryString("id"));
            if (item == null)
                return ResponseUtil.CommonError("Data_Error");
            
            var configs = SpecialLimitBoxsConfigCategory.Instance.GetConfig(item.ClassId);
            // An item without configs is accepted with no reward.
            if (configs == null || configs.Count <= 0)
                return ResponseUtil.Success;

            int endIndex = 0;
            foreach (var config in configs)
            {
                if (config.LimitType == 0/*0是等级*/)
                {
                    // The stored level is read again on each pass. With ascending thresholds 10,
                    // 20, 30, a stored 10 and player level 25, only 20 pays; at level 30 both 20
                    // and 30 pay, and since 30 is the last entry the item is dropped.
                    int lastLevel = item.GetLevelLimitBox();
                    if (config.LimitValue > lastLevel && player.Level >= config.LimitValue)
                    {
                        item.SetLevelLimitBox(config.LimitValue);
                        player.GiveBonus(config.GetBonusInfos(), "限制宝箱");
                        if (endIndex == configs.Count - 1)
                            player.Role.DropItem(item, "限制宝箱");
                    }
                }
                endIndex++;
            }

            return ResponseUtil.Success;
        }
    }
}
