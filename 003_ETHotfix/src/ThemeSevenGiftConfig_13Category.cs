/*
 * Registers a category for AppType.ClientH that reports ThemeSevenGiftConfig_13 and
 * Theme/ThemeSevenGiftConfig_13 as its row type and file, and publishes itself in a static
 * Instance once base EndInit has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(AppType.ClientH)]
	public	class ThemeSevenGiftConfig_13Category : ThemeConfigCategory
	{
		public static ThemeSevenGiftConfig_13Category Instance;

		public override Type ConfigType => typeof(ThemeSevenGiftConfig_13);
		public override string ConfigFile => "Theme/ThemeSevenGiftConfig_13";

		// endinit后执行
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}
}
