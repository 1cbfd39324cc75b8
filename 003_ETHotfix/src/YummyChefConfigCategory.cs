/*
 * Binds YummyChefConfig rows to Theme/YummyChefConfig through ThemeConfigCategory. EndInit sets
 * the static Instance after the base finishes.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class YummyChefConfigCategory : ThemeConfigCategory
	{
		public static YummyChefConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(YummyChefConfig); } }

		public override string ConfigFile { get { return "Theme/YummyChefConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
