/*
 * Pays rewards for a VIP pass theme. Config key 0 is the free track; other keys are VIP groups
 * that pay only when the role holds that group. DoBonus pays claimable tasks at once, and
 * DoExpiredBonus collects every unclaimed finished task into one sent batch. DoBuyScore spends
 * diamonds to raise progress, then calls DoBonus so newly finished tasks pay out. Bonused flags on
 * the theme stop repeat payouts.
 */
namespace ETHotfix
{
	public class Theme_LevelVip : Theme_Expired
	{
		public override string DoBonus(ETModel.Role role, int no)
		{
			ETModel.ThemeLevelVip theme = role.GetTheme(Index) as ETModel.ThemeLevelVip;
			if (theme == null)
				return "Activity_Expired";
			
			var taskNos = theme.GetConfigs().Keys;
			var vipGroup = theme.GetConfig().GetCategory2<ThemeVipPassGroupConfigCategory>();
			foreach (var taskGroup in vipGroup.GetConfigs(0))
			{
				int taskNo = taskGroup.Value.No;
				foreach(var i in taskNos)
				{
					ThemeConfig bonus = theme.GetConfig(i);
					ThemeConfig taskBonus = vipGroup.GetConfig(taskNo, i);
					// vipIndex merges the group key and task number into one flag index for VIP
					// claims.
					int vipIndex = theme.GetLevelVipNo(i, taskNo);
					// Keys of zero or below are the free track, guarded by the task's own bonused
					// flag.
					if (i <= 0)
					{
						if (!theme.IsBonused(taskNo) && theme.IsFinish(taskNo)) //taskvip0等于level
						{
							theme.SetBonused(taskNo, true);
							role.GiveBonus(taskBonus.GetBonusInfos(), Name, 0);
							LogToDB(role, taskNo, false);
						}
					}
					else
					{
						if (theme.IsGroupVip(i) && !theme.IsVipBonused(vipIndex) && theme.IsFinish(taskNo))
						{
							theme.SetBonused(taskNo, true);
							theme.SetVipBonused(vipIndex, true);
							role.GiveBonus(taskBonus.GetBonusInfos(), Name, 0);
							// A VIP claim also builds and grants the group's extra bonus right
							// away.
							DoExtraBonus(role, theme, BuildExtraBonus(role, theme, bonus));
							LogToDB(role, taskNo, false, true);
						}
					}
				}
			}

			return null;
		}

		protected override void DoExpiredBonus(ETModel.Role role, ETModel.Theme theme, bool expired = true)
		{
			ETModel.ThemeLevelVip levelVip = theme as ETModel.ThemeLevelVip;
			var Vipdic = theme.GetConfigs();
			if (Vipdic != null)
			{
				ETModel.BonusInfos extraBonus = null;
				ETModel.BonusInfos bonus = ETModel.BonusInfos.Create();
				var groupConfig = theme.GetConfig();
				var vipGroup = groupConfig.GetCategory2<ThemeVipPassGroupConfigCategory>();
				foreach (var i in Vipdic)
				{
					// Looks up the tasks that belong to the group under this config key.
					var taskGroup = vipGroup.GetConfigs(i.Key);
					if (i.Key == 0)
					{
						foreach (var task in taskGroup.Values)
						{
							if (!theme.IsBonused(task.No) && theme.IsFinish(task.No))
							{
								theme.SetBonused(task.No, true);
								bonus.Add(task.GetBonusInfos());
								LogToDB(role, task.No, expired);
							}
						}
					}
					else
					{
						if (theme.IsGroupVip(i.Key))
						{
							foreach (var task in taskGroup.Values)
							{
								int vipIndex = levelVip.GetLevelVipNo(i.Key, task.No);
								if (!theme.IsVipBonused(vipIndex) && theme.IsFinish(task.No))
								{
									theme.SetVipBonused(vipIndex, true);
									bonus.Add(task.GetBonusInfos());
									// extraBonus is fed back into BuildExtraBonus, so it builds up
									// across claims and is granted once after sending.
									extraBonus = BuildExtraBonus(role, levelVip, levelVip.GetConfig(i.Key), extraBonus);
									LogToDB(role, vipIndex, expired, true);
								}
							}
						}
					}
				}

				// If no task qualified, nothing is sent and no extra bonus is granted.
				if (!bonus.IsEmpty)
				{
					SendBonus(role, theme, bonus.Export(), expired);
					DoExtraBonus(role, theme, extraBonus);

				}

			}
		}

		public override string DoBuyScore(ETModel.Role role, int num)
		{
			ETModel.Theme theme = role.GetTheme(Index);
			if (theme == null)
				return string.Empty;

			int no = 0;
			int lastCount = theme.ProgValue;
			var vipGroup = theme.GetConfig().GetCategory2<ThemeVipPassGroupConfigCategory>();
			// Finds the first unfinished free-track task; no stays 0 if every task is finished.
			foreach (var bonus in vipGroup.GetConfigs(0))
			{
				if (!theme.IsFinish(bonus.Value.No))
				{
					no = bonus.Value.No;
					break;
				}
			}

			// The target task lies num tasks on from the first unfinished one. For example, no 5
			// and num 3 give task 7.
			var progressTasks = vipGroup.GetConfig(no + num - 1, 0);
			int needCount = progressTasks.Cond - lastCount;
			// Integer division charges one diamond per two points, rounded down: a gap of 9 costs
			// 4.
			int diamond = needCount / 2;
			role.UseDiamond(diamond, Name);
			// Progress goes in as the theme's score item when one is configured, otherwise
			// straight into theme progress.
			if (Config.ScoreItem > 0)
				role.AddThemeItem(Config.ScoreItem, needCount, Name, 0);
			else
				theme.AddProgressValue(needCount);

			DoBonus(role, 0);

			return null;
		}
	}

	
}
