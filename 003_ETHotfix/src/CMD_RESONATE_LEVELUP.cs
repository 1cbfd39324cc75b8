/*
 * Handles message 2106, raising the shared resonance level by "lv" grow-factor steps. It finds the
 * current UnitGrowFactorConfig from level and step and refuses at the resonance limit or the last
 * config. It computes exp, gold and item-1239 costs through UnitHelper and stores the config
 * reached as the new level and step. Afterwards it refreshes the limit, notifies the client,
 * refreshes resonance on every slotted unit, and updates records and the daily task.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_LEVELUP : RoleCommand //共鸣等级升级
    {
        public override ushort GetMsgID()
        {
            return 2106;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlockResonanceMax())
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            DData response = new DData();
            int lv = args.QueryInt("lv");
            // Zero or negative step counts are rejected as Data_Error.
            if (lv <= 0) {
				return ResponseUtil.CommonError("Data_Error");
            }
			//升级消耗
			int curLevel = player.ResonanceInfo.UnitLevel;
            int curStep = player.Role.ResonanceInfo.UnitResLevelStep;
			UnitGrowFactorConfig curConfig = UnitGrowFactorConfigCategory.Instance.GetConfig(curLevel, curStep);
			UnitGrowFactorConfig maxConfig = UnitGrowFactorConfigCategory.Instance.GetMax();
			if (curConfig.Level >= player.Role.ResonanceInfo.UnitLimitLevel || curConfig.Id >= maxConfig.Id)
			{
				return ResponseUtil.CommonError("Unit_Resonate_Max_Level");
			}
			int cost = SingleComponent<UnitHelper>.Instance.GetUpgradeCostExp(player, (int)UnitType.Hero, curConfig.Id, lv);
			int costGold = SingleComponent<UnitHelper>.Instance.GetUpgradeCostGold(player, (int)UnitType.Hero, curConfig.Id, lv);
			int costDust = SingleComponent<UnitHelper>.Instance.GetUpgradeCostDust(player, (int)UnitType.Hero, curConfig.Id, lv);
			// All three costs are checked before any is spent, so a failed check leaves gold, unit
			// exp and items untouched.
			if (!player.CheckGold(costGold)) {
                return ResponseUtil.CommonError("NotEnough_Gold");
            }
            if (!player.CheckUnitExp(cost)) {
                return ResponseUtil.CommonError("NotEnough_UnitExp");
            }
            if (costDust > 0 && player.GetItemNum(1239) < costDust) {
                return ResponseUtil.CommonError("NotEnough_HeroDust");
            }
            player.UseGold(costGold, "单位升级");
			player.UseUnitExp(cost, "单位升级");
			player.CostItem(1239, costDust, "单位升级");
			//消耗结束
			UnitGrowFactorConfig config = UnitGrowFactorConfigCategory.Instance.Get(curConfig.Id + lv);
            player.Role.SetResonateMaxLevel(config.Level, config.LevelStep);
            player.Role.ResonanceInfo.RefreshLevelLimit();
            int lvNew = player.ResonanceInfo.UnitLevel;
            player.AddExtraMessage(ExtraMessageType.UpdateUnitResLevel, lvNew);
            int nowCount = player.ResonanceInfo.GetUnitSlotCount();
            for (int idx = 0; idx < nowCount; idx++) {
                long unitId = player.ResonanceInfo.GetUnit(idx);
                // Slots holding an id of zero or less are empty. Units that can't be found are
                // skipped.
                if (unitId > 0) {
                    UnitEns ens = player.Role.GetUnit(unitId);
					if (ens == null)
                    {
                        continue;
                    }
                    ens.RefreshResonance();
                }
            }
			player.AddRecord(RecordType.PhotoCollect, 1);
			player.SetMaxRecord(RecordType.ResonancePhotoCollect, lvNew);
			player.Role.AddDailyTaskProg(DailyTaskType.CommonTask, CommonTask.ResonanceUpgradeCount);
			return response;
        }
    }
}
