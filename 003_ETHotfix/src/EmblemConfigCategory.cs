/*
 * Client-and-server emblem table that publishes itself through Instance once loading ends.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.ClientAndServer)]
	public class EmblemConfigCategory : ACategory<EmblemConfig>
    {
        public static EmblemConfigCategory Instance;

        public EmblemConfig GetConfig(int itemId)
        {
            // Ids of 100000 and above are reduced with GetMainKey before the lookup; smaller ids
            // are looked up as given.
            if (itemId >= 100000)
            {
                return Get(itemId.GetMainKey());
            }
            
            return Get(itemId);
        }

        public override Type ConfigType => typeof (EmblemConfig);
        public override string ConfigFile => "Emblem/EmblemConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
