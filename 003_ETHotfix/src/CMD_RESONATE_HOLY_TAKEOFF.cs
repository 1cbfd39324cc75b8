/*
 * Handles message 2111. After CheckSlotOffHoly passes, it empties a holy-item resonance slot, puts
 * that slot on a one-day cooldown, refreshes the heroes linked to the removed item and logs the
 * change with 0 as the new id.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_HOLY_TAKEOFF : RoleCommand //圣物共鸣取下圣物
    {
        public override ushort GetMsgID()
        {
            return 2111;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceHoly())
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            int slotIndex = args.QueryInt("slot");
			string error = player.Role.ResonanceInfo.CheckSlotOffHoly(slotIndex);
			if (!string.IsNullOrEmpty(error))
			{
				return ResponseUtil.CommonError(error);
			}
            //检测操作
            int oldId = player.Role.ResonanceInfo.GetHolyItem(slotIndex);
            //保存，并刷新
            player.Role.ResonanceInfo.SetHolyItemSlot(slotIndex, 0);
            // The cooldown is 86400 seconds, one day from now. Message 2109 charges diamonds to
            // clear it early.
            player.Role.ResonanceInfo.SetSlotCool(2, slotIndex, DateMgr.Game.Now + 86400);
            player.Role.CacheUnits.GetHeroes(oldId)?.ForEach(v => v?.Unit?.RefreshHoly());
            //日志记录
            TA.LogResonateHolySet(player.Role, 0, oldId);
            return ResponseUtil.Success;
        }
    }
}
