/*
 * Registers the theme boss target table, publishes itself as Instance, and selects a group's
 * target row for a server day.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(ETHotfix.ConfigType.ThemeBossTarget)]
	public class ThemeBossTargetConfigCategory : ACategory<ThemeBossTargetConfig>
	{
		public static ThemeBossTargetConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
		}

        /// <summary>
        /// Negative days count as 0; config ends as the last visited row of the group whose Day is
        /// not above serverDay, or null if none, and the callback returns true at a group row with
        /// a later Day.
        /// </summary>
        public ThemeBossTargetConfig GetConfig(int configId, int serverDay)
        {
			if (serverDay < 0) serverDay = 0;
			ThemeBossTargetConfig config = null;
			dict.Foreach((key, value) => {
				if (value.Group != configId) return false;
				if (serverDay < value.Day) return true;
				config = value;
				return false; 
			});
			return config;
        }

        public override Type ConfigType
		{
			get
			{
				return typeof(ThemeBossTargetConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeBossTargetConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
