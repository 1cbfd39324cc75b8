/*
 * Registers RelicDrawAccuConfig rows from the RelicDrawAccuConfig file as a plain ACategory for
 * all server types, then stores the loaded category in the static Instance at the end of EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RelicDrawAccuConfigCategory : ACategory<RelicDrawAccuConfig>
	{
		public static RelicDrawAccuConfigCategory Instance;
        public override Type ConfigType => typeof(RelicDrawAccuConfig);
		public override string ConfigFile => "RelicDrawAccuConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
