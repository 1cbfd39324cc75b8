/*
 * Theme category for ThemeNationalDayDrawConfig rows from Theme/ThemeNationalDayDrawConfig. The
 * static Instance points to it once EndInit has run base.EndInit.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeNationalDayDrawConfigCategory : ThemeConfigCategory
	{
		public static ThemeNationalDayDrawConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeNationalDayDrawConfig);
		public override string ConfigFile => "Theme/ThemeNationalDayDrawConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
