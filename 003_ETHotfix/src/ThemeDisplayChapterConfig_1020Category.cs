/*
 * Registers a chapter-display category for the ThemeDisplayChapterConfig_1020 table, reporting its
 * row Type and resource path and publishing itself as the static Instance once base.EndInit
 * returns.
 */
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDisplayChapterConfig_1020)]
	public class ThemeDisplayChapterConfig_1020Category : ThemeDisplayBaseChapterConfigCategory
	{
		public static ThemeDisplayChapterConfig_1020Category Instance;
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDisplayChapterConfig_1020);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDisplayChapterConfig_1020";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
