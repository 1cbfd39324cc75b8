/*
 * Declares the loader for MarketDisplayConfig rows in "Theme/MarketDisplayConfig". Instance is
 * assigned only after base.EndInit completes.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class MarketDisplayConfigCategory : ThemeAssignConfigCategory
    {
		public static MarketDisplayConfigCategory Instance;

		public override Type ConfigType { get { return typeof(MarketDisplayConfig); } }
		public override string ConfigFile { get { return "Theme/MarketDisplayConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
