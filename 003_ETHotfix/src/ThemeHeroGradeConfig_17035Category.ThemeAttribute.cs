/*
 * A theme config category for ThemeHeroGradeConfig_17035 entries, read from the given file path
 * and published through a static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroGradeConfig_17035Category : ThemeConfigCategory
	{
		public static ThemeHeroGradeConfig_17035Category Instance;
		public override Type ConfigType => typeof(ThemeHeroGradeConfig_17035);
		public override string ConfigFile => "Theme/ThemeHeroGradeConfig_17035";

		public override void EndInit()
		{
			base.EndInit();
			// Assigned only after base.EndInit returns.
			Instance = this;
		}
	}
}
