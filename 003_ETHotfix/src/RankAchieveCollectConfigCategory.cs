/*
 * Registers RankAchieveCollectConfig rows from Achieve/RankAchieveCollectConfig as a server
 * achievement category for all server types, and exposes the loaded category through the static
 * Instance after EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RankAchieveCollectConfigCategory : ServerAchieveConfigCategory
	{
		public static RankAchieveCollectConfigCategory Instance;
        public override Type ConfigType => typeof(RankAchieveCollectConfig);
		public override string ConfigFile => "Achieve/RankAchieveCollectConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
