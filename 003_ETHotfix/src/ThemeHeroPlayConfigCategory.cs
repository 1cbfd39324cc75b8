/*
 * Theme category that maps ThemeHeroPlayConfig rows to their file. Instance is assigned only after
 * base.EndInit returns.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroPlayConfigCategory : ThemeConfigCategory
	{
		public static ThemeHeroPlayConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeHeroPlayConfig);
		public override string ConfigFile => "Theme/ThemeHeroPlayConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
