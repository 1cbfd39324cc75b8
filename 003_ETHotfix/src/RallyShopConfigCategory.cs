/*
 * Registers RallyShopConfig rows from Theme/RallyShopConfig as a theme category for all server
 * types. EndInit runs the base setup first and then stores this object in the static Instance.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RallyShopConfigCategory : ThemeConfigCategory
	{
		public static RallyShopConfigCategory Instance;
        public override Type ConfigType => typeof(RallyShopConfig);
		public override string ConfigFile => "Theme/RallyShopConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
