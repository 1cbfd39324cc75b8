/*
 * Declares the category for ThemeDailyChargedConfig_13 rows at "Theme/ThemeDailyChargedConfig_13",
 * and publishes it through the static Instance once base.EndInit has returned.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeDailyChargedConfig_13Category : ThemeConfigCategory
	{
		public static ThemeDailyChargedConfig_13Category Instance;
		public override System.Type ConfigType
        {
            get { return typeof(ThemeDailyChargedConfig_13); }
        }
        public override string ConfigFile
        {
        	get{return "Theme/ThemeDailyChargedConfig_13";}
        }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
