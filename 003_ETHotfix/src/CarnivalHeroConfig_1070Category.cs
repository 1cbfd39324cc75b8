/*
 * Registers the ClientH theme category whose rows are CarnivalHeroConfig_1070, read from
 * Theme/CarnivalHeroConfig_1070, and publishes it as Instance after base EndInit finishes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.ClientH)]
	public class CarnivalHeroConfig_1070Category : ThemeConfigCategory
	{
		public static CarnivalHeroConfig_1070Category Instance;
		
		public override Type ConfigType
		{
			get
			{
				return typeof (CarnivalHeroConfig_1070);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig_1070";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
