/*
 * Registers the dan shop category, reading rows of type ZoneDanShopConfig from
 * "Shop/ZoneDanShopConfig" and exposing the category through the static Instance after
 * base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class ZoneDanShopConfigCategory : PlayShopConfigCategory
	{
		public static ZoneDanShopConfigCategory Instance;
		
		public override Type ConfigType { get { return typeof(ZoneDanShopConfig); }}

        public override string ConfigFile { get { return "Shop/ZoneDanShopConfig"; }}
		
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}
}
