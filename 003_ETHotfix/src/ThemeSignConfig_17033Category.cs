/*
 * Declares the category that builds ThemeSignConfig_17033 rows from "Theme/ThemeSignConfig_17033"
 * and stores itself in Instance after base.EndInit returns.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute((int)ETModel.IConfigDecoration.Unique)]
	public class ThemeSignConfig_17033Category : ThemeConfigCategory
	{
		public static ThemeSignConfig_17033Category Instance;

		public override Type ConfigType { get => typeof(ThemeSignConfig_17033); }

		public override string ConfigFile { get => "Theme/ThemeSignConfig_17033"; }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
