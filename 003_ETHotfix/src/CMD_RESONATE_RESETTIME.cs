/*
 * Handles message 2104, letting a player spend diamonds to clear the cooldown on a hero resonance
 * slot once CheckSlotCoolTime allows it.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_RESETTIME : RoleCommand //共鸣槽位冷却
    {
        public override ushort GetMsgID()
        {
            return 2104;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonance()) {
                return ResponseUtil.CommonError("Unlock_Function");
            }
			int slotIndex = args.QueryInt("slot");
			string error = player.Role.ResonanceInfo.CheckSlotCoolTime(slotIndex);
			if (!string.IsNullOrEmpty(error))
			{
				return ResponseUtil.CommonError(error);
			}
            int cooltime = player.Role.ResonanceInfo.GetUnitSlotCool(slotIndex);
            //计算需要的钻石，向上取整
            int hour = (cooltime - DateMgr.Game.Now) / 3600 + ((cooltime - DateMgr.Game.Now) % 3600 > 0 ? 1 : 0);
            // The cost is 10 diamonds per started hour left. For example, exactly 7,200 seconds
            // remaining is 2 hours and costs 20.
            player.UseDiamond(10 * hour, "英雄共鸣槽位冷却");
            // Setting the time to 0 clears the cooldown.
            player.ResonanceInfo.SetSlotCool(1, slotIndex, 0);
            return ResponseUtil.Success;
        }
    }
}
