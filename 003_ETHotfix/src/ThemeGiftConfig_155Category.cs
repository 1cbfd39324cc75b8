/*
 * Registers a category for ThemeGiftConfig_155 rows from "Theme/ThemeGiftConfig_155", and sets the
 * static Instance only after base.EndInit completes.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute((int)(-1073741568))]
	public class ThemeGiftConfig_155Category : ThemeConfigCategory
	{
		public static ThemeGiftConfig_155Category Instance;
		public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_155); } }
		public override string ConfigFile{ get { return "Theme/ThemeGiftConfig_155"; } }
		public override void EndInit()
      	{
			base.EndInit();
        	Instance = this;
      	}
	}
}
