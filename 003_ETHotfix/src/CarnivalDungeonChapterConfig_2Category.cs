/*
 * Ties CarnivalDungeonChapterConfig_2 rows to the Theme/CarnivalDungeonChapterConfig_2 file and
 * publishes the static Instance only once base.EndInit returns, so it stays null before then.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDungeonChapterConfig_2Category : ThemeChapterConfigCategory
	{
		public static CarnivalDungeonChapterConfig_2Category Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDungeonChapterConfig_2);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonChapterConfig_2";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
