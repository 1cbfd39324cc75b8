/*
 * Handles message 2110. After CheckSlotOnHoly accepts the slot and item id, it places the item in
 * the slot, refreshes heroes linked to both the new and the replaced item, and logs the swap.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_HOLY_TAKEON : RoleCommand //圣物共鸣放入圣物
    {
        public override ushort GetMsgID()
        {
            return 2110;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceHoly()) {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            int slotIndex = args.QueryInt("slot");
            int itemID = args.QueryInt("id");
			string error = player.Role.ResonanceInfo.CheckSlotOnHoly(slotIndex, itemID);
			if (!string.IsNullOrEmpty(error))
			{
				return ResponseUtil.CommonError(error);
			}
            //检测操作
            int oldId = player.Role.ResonanceInfo.GetHolyItem(slotIndex);
            //保存，并刷新
            player.Role.ResonanceInfo.SetHolyItemSlot(slotIndex, itemID);
            // The old id is read before the slot is overwritten so that heroes linked to it can
            // also be refreshed. An empty slot gives 0.
            player.Role.CacheUnits.GetHeroes(itemID)?.ForEach(v => v?.Unit?.RefreshHoly());
            player.Role.CacheUnits.GetHeroes(oldId)?.ForEach(v => v?.Unit?.RefreshHoly());
            //日志记录
            TA.LogResonateHolySet(player.Role, itemID, oldId);
            return ResponseUtil.Success;
        }
    }
}
