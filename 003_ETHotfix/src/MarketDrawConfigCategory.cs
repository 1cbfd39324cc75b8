/*
 * Declares the loader for MarketDrawConfig rows from "Theme/MarketDrawConfig". EndInit runs base
 * setup, then publishes the static Instance.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class MarketDrawConfigCategory : ThemeConfigCategory
    {
		public static MarketDrawConfigCategory Instance;

		public override Type ConfigType { get { return typeof(MarketDrawConfig); } }
		public override string ConfigFile { get { return "Theme/MarketDrawConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
