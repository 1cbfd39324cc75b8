/*
 * Auto-clears tower floors while the common team is strong enough. It climbs one floor at a time,
 * granting per-floor rewards and progress records until a floor lacks config or the power ratio
 * falls short. After the loop it updates the tower rank and unlocks. It then returns the collected
 * bonus together with the floor the climb started from.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Message(TenJunOpcode.CMD_TOWER_JUMP)]
	public class CMD_TOWER_JUMP : RoleCommand
	{
		public override ushort GetMsgID() { return TenJunOpcode.CMD_TOWER_JUMP; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{

			// When VER.Disable is set, plain success is returned and no state changes.
			if (VER.Disable)
			{
				return ResponseUtil.Success;
			}

			// Captured before the loop so the client can tell how many floors were skipped.
			int strat = player.Profile.TowerLevel;

			DData teamData = player.GetTeamDb(TeamType.Common);
			// Team power is computed once, because the team does not change during the climb.
			long myPower = SingleComponent<PowerHelper>.Instance.CalculatePower(teamData, BattleCamp.Player);
			while (true)
			{
				int cur = player.Profile.TowerLevel;
				LevelConfig config = SingleComponent<LevelHelper>.Instance.GetLevel(LevelConfig.TowerTypeVal, cur);
				// A floor with no level config ends the climb, which caps it at the last
				// configured floor.
				if (config == null)
				{
					break;
				}
				long power = TowerPowerConfigCategory.Instance.Get(cur).Power;
				// Needs at least 1.35 times the floor's power. For example, 13500 against 10000
				// gives a ratio of 1.35 and passes, while 13499 fails.
				if (!(((float)myPower / (float)power) >= 1.35f))
				{
					break;
				}
				// The level is advanced before rewards, but the rewards below are looked up with
				// cur, the floor just cleared.
				player.Profile.SetTowerLevel(cur + 1);
                int gold = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleGold, cur);
                int lead = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleDust, cur);
                int exp = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleUnitExp, cur);
                if (gold > 0)
                {
                    player.AddGold(gold, "黑潮之路");
                }

                if (lead > 0)
                {
                    player.GiveBonus(CommonConfig.ConvDust, lead, "黑潮之路");
                }

                if (exp > 0)
                {
                    player.AddUnitExp(exp, "黑潮之路");
                }

				// Any team-type detail on the floor counts the DestoryTower record once; the break
				// stops double counting.
				for (int i = 0; i < config.Detail.Length; i++)
				{
					LevelDetailConfig detail = SingleComponent<LevelHelper>.Instance.GetDetail(LevelConfig.TowerTypeVal, config.Detail[i]);
					if (detail != null && detail.IsTeam)
					{
						player.AddGlobalAttrRecord(GlobalAttrRequire.DestoryTower, 1);
						break;
					}
				}

                player.Role.AddDailyTaskProg(DailyTaskType.GlobalTower, 1);
            }
			

            // Rank stores TowerLevel - 1, the highest floor cleared, matching the milestone logic.
            await Api.Rank.TryInsertAsync(player.Role, RankConfig.Tower, player.Profile.TowerLevel - 1, 0, 0);
			await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int)UnlockType.Tower);
			DData response = new DData();
			// ExportBonus gathers the bonuses granted during the loop for the response.
			DData rewards = player.Role.ExportBonus();
			response.Set("bonus", rewards);
			response.SetInt("start", strat);
			return response;
		}
	}
}
