/*
 * Registers the weekly task reward table, publishes itself as Instance after the base EndInit, and
 * answers whether any tier holds a given append-bonus condition and value.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(ETHotfix.ConfigType.TaskWeeklyReward)]
	public class TaskWeeklyRewardConfigCategory : ACategory<TaskWeeklyRewardConfig>
	{
		public static TaskWeeklyRewardConfigCategory Instance;

		/// <summary>
		/// True as soon as one tier matches; an empty table gives false.
		/// </summary>
		public bool CheckConditonAndValue(int condition, int value)
		{
			foreach (var config in Values)
			{
				if (config.CheckConditonAndValue(condition, value)) return true;
			}
			return false;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(TaskWeeklyRewardConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "TaskWeeklyRewardConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
