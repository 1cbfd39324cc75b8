/*
 * Troops category for ThemeHeroMonsterConfig rows read from Theme/ThemeHeroMonsterConfig. EndInit
 * completes the base setup before exposing this object as Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.Theme)]	
	public class ThemeHeroMonsterConfigCategory : TroopsConfigCategory
	{
		public static ThemeHeroMonsterConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeHeroMonsterConfig);
		public override string ConfigFile => "Theme/ThemeHeroMonsterConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
