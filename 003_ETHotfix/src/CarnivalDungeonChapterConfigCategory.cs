/*
 * Registers CarnivalDungeonChapterConfig as the row type for Theme/CarnivalDungeonChapterConfig
 * and assigns the static Instance after base.EndInit, so Instance is null until loading finishes.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class CarnivalDungeonChapterConfigCategory : ThemeChapterConfigCategory
	{
		public static CarnivalDungeonChapterConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDungeonChapterConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDungeonChapterConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
