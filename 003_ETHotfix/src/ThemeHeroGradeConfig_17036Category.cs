/*
 * Ties ThemeHeroGradeConfig_17036 rows to the Theme/ThemeHeroGradeConfig_17036 file. Instance
 * stays null until EndInit has run base.EndInit and assigned it.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroGradeConfig_17036Category : ThemeConfigCategory
	{
		public static ThemeHeroGradeConfig_17036Category Instance;
		public override Type ConfigType => typeof(ThemeHeroGradeConfig_17036);
		public override string ConfigFile => "Theme/ThemeHeroGradeConfig_17036";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
