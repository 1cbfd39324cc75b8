/*
 * Binds the "Theme/ThemeTaskPoolConfig" table to ThemeTaskPoolConfig rows and publishes the
 * category through Instance once EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeTaskPoolConfigCategory : ACategory<ThemeTaskPoolConfig>
	{
		public static ThemeTaskPoolConfigCategory Instance;

		public override Type ConfigType { get => typeof (ThemeTaskPoolConfig); }
		public override string ConfigFile { get => "Theme/ThemeTaskPoolConfig";  }

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so Instance stays null until loading finishes.
			Instance = this;
		}
	}
}
