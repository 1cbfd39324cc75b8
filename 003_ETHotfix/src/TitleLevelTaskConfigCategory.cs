/*
 * Answers title level task questions over groups from IntGroupConfigCategory. It checks whether a
 * group holds a given task type, whether a level has a task that reached its goal but is not yet
 * marked bonused, and whether every task of the player's current title level is marked bonused.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class TitleLevelTaskConfigCategory : IntGroupConfigCategory
	{
		public static TitleLevelTaskConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

		/// <summary>
		/// Reads through Instance rather than this. It returns true on the first task in group id
		/// whose TaskType matches.
		/// </summary>
		public bool IsTaskConform(int id, int taskType)
		{
			foreach (TitleLevelTaskConfig taskCfg in Instance.GetGroup(id).Configs)
			{
				if (taskCfg.TaskType == taskType)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true as soon as one task not yet bonused reaches its Cond. The method is static,
		/// so EndInit must have set Instance first.
		/// </summary>
		public static bool HasBonus(Player player, int level)
		{
			foreach (TitleLevelTaskConfig taskCfg in Instance.GetGroup(level).Configs)
			{
				if (player.Profile.CheckTitleTaskBonused(taskCfg.Id))
					continue;
				int progress = player.Role.GetTaskProg(taskCfg.TaskType, taskCfg.Args);
				if (progress >= taskCfg.Cond)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true only if every task in the player's current title level group is bonused. An
		/// empty group gives true.
		/// </summary>
		public static bool HasPromotion(Player player)
		{
			foreach (TitleLevelTaskConfig taskCfg in Instance.GetGroup(player.Figure.TitleLevel).Configs)
			{
				if (player.Profile.CheckTitleTaskBonused(taskCfg.Id))
					continue;
				return false;
			}
			return true;
		}

		public override System.Type ConfigType
		{
			get { return typeof (TitleLevelTaskConfig); }
		}

		public override string ConfigFile
		{
			get { return "TitleLevelTaskConfig"; }
		}
	}
}
