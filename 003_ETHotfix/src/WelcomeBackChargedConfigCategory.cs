/*
 * Category for WelcomeBackChargedConfig rows from Theme/WelcomeBackChargedConfig. EndInit finishes
 * base.EndInit first, then stores this category as Instance.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class WelcomeBackChargedConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackChargedConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(WelcomeBackChargedConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/WelcomeBackChargedConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
