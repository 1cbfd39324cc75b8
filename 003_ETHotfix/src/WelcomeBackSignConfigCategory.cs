/*
 * Binds WelcomeBackSignConfig rows to Theme/WelcomeBackSignConfig. EndInit sets the static
 * Instance after base.EndInit returns, so Instance stays null until then.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class WelcomeBackSignConfigCategory : ThemeConfigCategory
	{
		public static WelcomeBackSignConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WelcomeBackSignConfig); } }

		public override string ConfigFile { get { return "Theme/WelcomeBackSignConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
