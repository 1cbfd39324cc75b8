/*
 * Registers RelicHammerConfig rows from the RelicHammerConfig file as a plain ACategory for all
 * server types, and exposes the category through the static Instance after EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RelicHammerConfigCategory : ACategory<RelicHammerConfig>
	{
		public static RelicHammerConfigCategory Instance;
        public override Type ConfigType => typeof(RelicHammerConfig);
		public override string ConfigFile => "RelicHammerConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
