/*
 * Registers RemnantShopConfig rows from Shop/RemnantShopConfig as a play shop category for all
 * server types, and stores the loaded category in the static Instance after base.EndInit returns.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RemnantShopConfigCategory : PlayShopConfigCategory
	{
		public static RemnantShopConfigCategory Instance;
        public override Type ConfigType => typeof(RemnantShopConfig);
		public override string ConfigFile => "Shop/RemnantShopConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
