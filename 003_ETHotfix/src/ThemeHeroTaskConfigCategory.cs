/*
 * Derives from ThemeTaskConfigCategory rather than ThemeConfigCategory and serves
 * ThemeHeroTaskConfig rows. EndInit assigns Instance after base.EndInit.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static ThemeHeroTaskConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeHeroTaskConfig);
		public override string ConfigFile => "Theme/ThemeHeroTaskConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
