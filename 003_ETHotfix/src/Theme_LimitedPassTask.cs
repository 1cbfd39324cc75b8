/*
 * Claims tasks whose rewards are not given directly. The first bonus amount of each claimed task
 * is added to the ProgValue of the sibling ThemeLimitedPass, found as the type-174 config in the
 * same theme group. DoBonusTasks claims every finished, unclaimed, non-free task in one batch.
 * DoBonusTask claims a single task by id.
 */
namespace ETHotfix
{
	public class Theme_LimitedPassTask : Theme_Task
	{
		public override string DoBonusTasks(ETModel.Role role)
		{
			ETModel.Theme theme = role.GetTheme(Index);
			if (theme == null)
				return "Activity_Expired";

			var config = theme.GetConfig();
			if (config == null)
				return "Data_Error";

			// "Data_Error" is returned when the group has no type-174 config; "Activity_Expired"
			// is returned when the role lacks that sibling theme.
			var miniConfig = ThemesConfigCategory.Instance.GetGroups()[config.GroupId].GetConfigByType(174);
			if (miniConfig == null)
				return "Data_Error";

			ETModel.ThemeLimitedPass miniTheme = role.GetTheme<ETModel.ThemeLimitedPass>(miniConfig.Id);
			if (miniTheme == null)
				return "Activity_Expired";

			var tasks = theme.GetTasks();
			if (tasks != null)
			{
				int amount = 0;
				foreach (var rs in tasks)
				{
					if (!rs.Value.IsFree && !theme.IsTaskBonused(rs.Key) && theme.IsTaskFinish(rs.Key))
					{
						theme.SetTaskBonused(rs.Key, true);
						LogTask(role, rs.Key);
						// Only the amount of the first bonus counts; its item class is not used.
						amount += rs.Value.GetFirstBonus().Amount;
					}
				}

				// The sum is added once, and only if some task was claimed.
				if (amount > 0)
					miniTheme.ProgValue += amount;
			}

			return null;
		}

		public override string DoBonusTask(ETModel.Role role, int task)
		{
			ETModel.Theme theme = role.GetTheme(Index);
			if (theme == null)
				return "Activity_Expired";

			var config = theme.GetConfig();
			if (config == null)
				return "Data_Error";

			var miniConfig = ThemesConfigCategory.Instance.GetGroups()[config.GroupId].GetConfigByType(174);
			if (miniConfig == null)
				return "Data_Error";

			ETModel.ThemeLimitedPass miniTheme = role.GetTheme<ETModel.ThemeLimitedPass>(miniConfig.Id);
			if (miniTheme == null)
				return "Activity_Expired";

			// An already claimed or unfinished task returns "Data_Error" without changing any
			// progress.
			if (theme.IsTaskBonused(task) || !theme.IsTaskFinish(task))
				return "Data_Error";

			var taskConfig = theme.GetTaskConfig(task);
			if (taskConfig == null)
				return "Data_Error";

			// Progress goes to the sibling theme first, and then the task is flagged and logged.
			miniTheme.ProgValue += taskConfig.GetFirstBonus().Amount;
			theme.SetTaskBonused(task, true);
			LogTask(role, task);

			return null;
		}

	}

	
}
