/*
 * Handles message 1741 by raising a throne's level by one. After ThroneHelper's check it charges
 * item 1085 and gold for the current level, then increments Level and recomputes attributes. It
 * finishes by calling GiftPackComponent.TryPushThrone and logging.
 */
using System;
using ETModel;
using static System.Int32;

namespace ETHotfix
{
    public class CMD_THRONE_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID() => 1741;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var throneId = args.QueryInt("throne");
            var err = SingleComponent<ThroneHelper>.Instance.CheckThroneUpgrade(player, throneId);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            var throne = player.Thrones.Get(throneId);
            var quality = throne.Config().Quality;
            // Looked up with the level before the increment below, so going from level 5 to 6
            // charges the level-5 row.
            var config = ThroneLevelConfigCategory.Instance.GetConfig(quality, throne.Level);

            player.CostItem(1085, config.CostStone, "契物升级");
            player.UseGold(config.CostGold, "契物升级");
            
            throne.Level++;
            throne.RefreshThroneAttr();

            SingleComponent<GiftPackComponent>.Instance.TryPushThrone(player.Role, throne);
            
            TA.LogThroneUpgrade(throne);

            return await ResponseUtil.SuccessTask();
        }
    }
}
