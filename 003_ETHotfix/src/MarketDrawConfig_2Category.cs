/*
 * Declares the loader for MarketDrawConfig_2 rows in "Theme/MarketDrawConfig_2". Instance is set
 * only after base.EndInit finishes.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class MarketDrawConfig_2Category : ThemeConfigCategory
    {
		public static MarketDrawConfig_2Category Instance;

		public override Type ConfigType { get { return typeof(MarketDrawConfig_2); } }
		public override string ConfigFile { get { return "Theme/MarketDrawConfig_2"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
