/*
 * Grants the once-per-day tower reward of gold, dust and unit experience. Amounts are based on the
 * player's stored old tower level. A welcome-back player gets each non-zero grant a second time
 * through the extra-argument overload.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Message(TenJunOpcode.CMD_TOWER_DAILY_REWARD)]
	public class CMD_TOWER_DAILY_REWARD:RoleCommand
	{
		public override ushort GetMsgID(){ return TenJunOpcode.CMD_TOWER_DAILY_REWARD; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
			int oldLevel = player.Role.Profile.TowerOldLevel;
			// Old level 0 or 1 is rejected, since the reward lookup below uses oldLevel - 1, and
			// that must be at least 1.
			if(oldLevel == 1 || oldLevel == 0)
            {
				return ResponseUtil.CommonError(ErrorCode.Data_Error);
			}

			// The daily counter limits this to one claim per day; it is only incremented after all
			// grants succeed.
			if(player.Daily.TowerRewardCount > 0)
            {
				return ResponseUtil.CommonError(ErrorCode.Data_Error);
			}

			// Each amount uses the same floor index: oldLevel 8 reads the reward row for floor 7.
			int gold = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleGold, oldLevel - 1);
			int lead = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleDust, oldLevel - 1);
			int exp = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleUnitExp, oldLevel - 1);
			bool isWelcomeBack = player.IsInThemeWelcomeBack();

			if (gold > 0)
			{
				player.AddGold(gold, "黑潮之路");
				if (isWelcomeBack)
				{
					// The repeat grant passes 3 as an extra argument with the same amount and
					// source string.
					player.AddGold(gold, "黑潮之路", 3);
				}
			}

			if (lead > 0)
			{
				player.GiveBonus(CommonConfig.ConvDust, lead, "黑潮之路");
				if (isWelcomeBack)
				{
					player.GiveBonus(CommonConfig.ConvDust, lead, "黑潮之路", 3); 
				}
			}

			if (exp > 0)
			{
				player.AddUnitExp(exp, "黑潮之路");
				if (isWelcomeBack)
				{
					player.AddUnitExp(exp, "黑潮之路", 3);
				}
			}

			// Incrementing last means an early error return never consumes the daily claim.
			player.Daily.TowerRewardCount += 1;

			return await ResponseUtil.SuccessTask();
		}
	}
}
