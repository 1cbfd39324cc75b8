/*
 * Binds the CarnivalHeroConfig row class to its Theme data path through its overrides. Once
 * base.EndInit returns, it publishes itself in the static Instance.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalHeroConfigCategory : ThemeConfigCategory
	{
		public static CarnivalHeroConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalHeroConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
