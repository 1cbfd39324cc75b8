/*
 * Handles message 2108, raising the holy-item resonance core level by one once CheckHolyUpgrade
 * passes. It charges the two item costs from the next level's config and increments HolyCoreLevel.
 * It then calls RefreshHoly on heroes linked to each slotted holy item and to each id in
 * HolyItems.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_HOLY_CORE : RoleCommand //升级圣物共鸣核心
    {
        public override ushort GetMsgID()
        {
            return 2108;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceHoly())
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            string error = player.ResonanceInfo.CheckHolyUpgrade();
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            // The config is looked up at current level plus one, so the costs are those of the
            // level being reached.
            HolyItemResonanceLvConfig config = HolyItemResonanceLvConfigCategory.Instance.Get(player.ResonanceInfo.HolyCoreLevel + 1);
            player.CostItem(config.CostItem1, config.CostNum1, "圣物共鸣核心");
            player.CostItem(config.CostItem2, config.CostNum2, "圣物共鸣核心");
            player.ResonanceInfo.HolyCoreLevel += 1;
            int nowCount = player.ResonanceInfo.GetHolySlotCount();
            // Slots whose item id is zero or less are treated as empty and skipped.
            for (int idx = 0; idx < nowCount; idx++) {
                int itemId = player.ResonanceInfo.GetHolyItem(idx);
                if (itemId > 0) {
                    player.Role.CacheUnits.GetHeroes(itemId)?.ForEach(v => v?.Unit?.RefreshHoly());
                }
            }
            foreach (int itemId in player.ResonanceInfo.HolyItems) {
                player.Role.CacheUnits.GetHeroes(itemId)?.ForEach(v => v?.Unit?.RefreshHoly());
            }
            return ResponseUtil.Success;
        }
    }
}
