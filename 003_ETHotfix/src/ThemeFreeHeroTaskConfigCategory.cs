/*
 * Registers the category for the Theme/ThemeFreeHeroTaskConfig table, whose rows are
 * ThemeFreeHeroTaskConfig objects, and exposes it through Instance after EndInit finishes.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class ThemeFreeHeroTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static ThemeFreeHeroTaskConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(ThemeFreeHeroTaskConfig); } }

		public override string ConfigFile { get { return "Theme/ThemeFreeHeroTaskConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
