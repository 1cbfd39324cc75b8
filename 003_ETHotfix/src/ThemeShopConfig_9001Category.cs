/*
 * Registers a category that points at Theme/ThemeShopConfig_9001 for ThemeShopConfig_9001 rows and
 * publishes itself as Instance after EndInit.
 */
namespace ETHotfix
{
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeShopConfig_9001Category : ThemeConfigCategory
	{
		public static ThemeShopConfig_9001Category Instance;

		public override System.Type ConfigType { get { return typeof(ThemeShopConfig_9001); } }
		public override string ConfigFile { get { return "Theme/ThemeShopConfig_9001"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

}
