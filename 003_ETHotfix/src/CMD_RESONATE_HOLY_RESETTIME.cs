/*
 * Handles message 2109, letting a player spend diamonds to clear the cooldown on a holy-item
 * resonance slot once CheckHolySlotCoolTime allows it.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_HOLY_RESETTIME : RoleCommand //重置圣物共鸣槽位000
    {
        public override ushort GetMsgID()
        {
            return 2109;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceHoly())
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
			int slotIndex = args.QueryInt("slot");
			string error = player.Role.ResonanceInfo.CheckHolySlotCoolTime(slotIndex);
			if (!string.IsNullOrEmpty(error))
			{
				return ResponseUtil.CommonError(error);
			}
            int cooltime = player.Role.ResonanceInfo.GetHolySlotCool(slotIndex);
            //计算需要的钻石，向上取整
            int hour = (cooltime - DateMgr.Game.Now) / 3600 + ((cooltime - DateMgr.Game.Now) % 3600 > 0 ? 1 : 0);
            // Remaining seconds are rounded up to whole hours at 10 diamonds each. For example,
            // 3,601 seconds left gives 1 + 1 = 2 hours and a cost of 20.
            player.UseDiamond(10 * hour, "圣物共鸣槽位冷却");
            // Writing 0 as the time clears the cooldown.
            player.ResonanceInfo.SetSlotCool(2, slotIndex, 0);
            return ResponseUtil.Success;
        }
    }
}
