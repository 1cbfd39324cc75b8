/*
 * Declares a theme config category of WelcomeBackShopConfig entries from
 * "Theme/WelcomeBackShopConfig", reachable through the static Instance.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class WelcomeBackShopConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackShopConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WelcomeBackShopConfig); } }

		public override string ConfigFile { get { return "Theme/WelcomeBackShopConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so Instance points here only once base initialization has
			// run.
			Instance = this;
		}
	}
}
