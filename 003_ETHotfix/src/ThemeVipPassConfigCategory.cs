/*
 * Registers the Theme/ThemeVipPassConfig table, built as ThemeVipPassConfig rows, and exposes the
 * category through a static Instance after EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeVipPassConfigCategory : ThemeConfigCategory
	{
		public static ThemeVipPassConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(ThemeVipPassConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeVipPassConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}

	}
}
