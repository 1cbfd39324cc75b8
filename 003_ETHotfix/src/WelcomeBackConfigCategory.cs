/*
 * Category for WelcomeBackConfig rows from Theme/WelcomeBackConfig. EndInit runs the base step,
 * then stores this category as Instance, which is null before that.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class WelcomeBackConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(WelcomeBackConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/WelcomeBackConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
