/*
 * Registers a category for the CarnivalHeroConfig_1150 row type and its table path, and publishes
 * itself through the static Instance once base.EndInit has completed.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class CarnivalHeroConfig_1150Category: ThemeConfigCategory
	{
		public static CarnivalHeroConfig_1150Category Instance;

		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalHeroConfig_1150);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig_1150";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
