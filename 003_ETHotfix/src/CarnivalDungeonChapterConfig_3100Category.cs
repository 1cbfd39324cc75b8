/*
 * Binds the CarnivalDungeonChapterConfig_3100 row class to its Theme data path through its
 * overrides. Once base.EndInit returns, it stores itself in the static Instance for other code to
 * reach.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class CarnivalDungeonChapterConfig_3100Category : ThemeChapterConfigCategory
	{
		public static CarnivalDungeonChapterConfig_3100Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(CarnivalDungeonChapterConfig_3100);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonChapterConfig_3100";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
