/*
 * Category for WelcomeBackOnlyGiftConfig rows from Theme/WelcomeBackOnlyGiftConfig. EndInit runs
 * base.EndInit first, then sets Instance, which is null until then.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class WelcomeBackOnlyGiftConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackOnlyGiftConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(WelcomeBackOnlyGiftConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/WelcomeBackOnlyGiftConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
