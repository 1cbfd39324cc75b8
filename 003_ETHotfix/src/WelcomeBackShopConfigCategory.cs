/*
 * Category bound to WelcomeBackShopConfig rows from Theme/WelcomeBackShopConfig. EndInit runs
 * base.EndInit and then stores this category as Instance, which reads null before that.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class WelcomeBackShopConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackShopConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(WelcomeBackShopConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/WelcomeBackShopConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
