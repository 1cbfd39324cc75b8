/*
 * Connects the ChainGiftConfig_3033 row type to "Theme/ChainGiftConfig_3033" and publishes this
 * category in the static Instance only after the base EndInit has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ChainGiftConfig_3033Category : ChainGiftConfigCategory
	{
		public static ChainGiftConfig_3033Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ChainGiftConfig_3033);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ChainGiftConfig_3033";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
