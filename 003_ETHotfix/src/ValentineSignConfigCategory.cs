/*
 * Loads ValentineSignConfig entries from Theme/ValentineSignConfig on top of ThemeConfigCategory.
 * The category is exposed through Instance once base EndInit has run.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ValentineSignConfigCategory : ThemeConfigCategory
	{
		public static ValentineSignConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ValentineSignConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ValentineSignConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
