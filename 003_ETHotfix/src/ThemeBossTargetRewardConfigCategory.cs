/*
 * Registers the theme boss reward table, publishes itself as Instance, and picks a group's reward
 * row for a reached step.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(ETHotfix.ConfigType.ThemeBossTargetReward)]
	public class ThemeBossTargetRewardConfigCategory : ACategory<ThemeBossTargetRewardConfig>
	{
		public static ThemeBossTargetRewardConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
		}

		/// <summary>
		/// Keeps the last visited row of the group whose Step is not above step, or null when none;
		/// the callback returns true at a group row with a higher Step.
		/// </summary>
		public ThemeBossTargetRewardConfig GetConfig(int configId, int step)
        {
			ThemeBossTargetRewardConfig config = null;
			dict.Foreach((key, value) => {
				if (value.Group != configId) return false;
				if (step < value.Step) return true;
				config = value;
				return false; 
			});
			return config;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(ThemeBossTargetRewardConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeBossTargetRewardConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
