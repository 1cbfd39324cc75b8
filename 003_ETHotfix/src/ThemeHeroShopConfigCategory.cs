/*
 * Theme category for ThemeHeroShopConfig rows. EndInit sets the static Instance once the base has
 * finished its own end step.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroShopConfigCategory : ThemeConfigCategory
	{
		public static ThemeHeroShopConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeHeroShopConfig);
		public override string ConfigFile => "Theme/ThemeHeroShopConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
