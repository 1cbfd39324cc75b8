/*
 * Theme category whose rows are ThemeNationalDayScoreConfig objects read from
 * Theme/ThemeNationalDayScoreConfig. EndInit stores this category in Instance after the base step.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeNationalDayScoreConfigCategory : ThemeConfigCategory
	{
		public static ThemeNationalDayScoreConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeNationalDayScoreConfig);
		public override string ConfigFile => "Theme/ThemeNationalDayScoreConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
