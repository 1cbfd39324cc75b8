/*
 * Category for WelcomeBackGiftConfig rows from Theme/WelcomeBackGiftConfig. EndInit completes
 * base.EndInit before publishing this category as Instance.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class WelcomeBackGiftConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackGiftConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(WelcomeBackGiftConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/WelcomeBackGiftConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
