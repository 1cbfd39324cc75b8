/*
 * Registers the category for Theme/ThemeDailyChargedConfig_04, naming ThemeDailyChargedConfig_04
 * as its row type and publishing itself as Instance after base EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeDailyChargedConfig_04Category : ThemeConfigCategory
	{
		public static ThemeDailyChargedConfig_04Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeDailyChargedConfig_04); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeDailyChargedConfig_04"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned only once base.EndInit has returned, so it is null until then.
			Instance = this;
		}
	}
}
