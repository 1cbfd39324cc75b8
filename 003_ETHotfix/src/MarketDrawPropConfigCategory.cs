/*
 * Declares the loader for MarketDrawPropConfig rows from "Theme/MarketDrawPropConfig". EndInit
 * completes the base setup, then publishes this object as the static Instance.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class MarketDrawPropConfigCategory : ThemeDrawPropConfigCategory
    {
		public static MarketDrawPropConfigCategory Instance;

		public override Type ConfigType { get { return typeof(MarketDrawPropConfig); } }
		public override string ConfigFile { get { return "Theme/MarketDrawPropConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
