/*
 * Declares the loader whose row type is MarketDrawPropConfig_2, read from
 * "Theme/MarketDrawPropConfig_2". Instance is assigned after base.EndInit returns.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class MarketDrawPropConfig_2Category : ThemeDrawPropConfigCategory
    {
		public static MarketDrawPropConfig_2Category Instance;

		public override Type ConfigType { get { return typeof(MarketDrawPropConfig_2); } }
		public override string ConfigFile { get { return "Theme/MarketDrawPropConfig_2"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
