/*
 * Registers RankAchievePowerConfig rows from Achieve/RankAchievePowerConfig as a server
 * achievement category for all server types, and publishes the loaded category through the static
 * Instance after base.EndInit returns.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RankAchievePowerConfigCategory : ServerAchieveConfigCategory
	{
		public static RankAchievePowerConfigCategory Instance;
        public override Type ConfigType => typeof(RankAchievePowerConfig);
		public override string ConfigFile => "Achieve/RankAchievePowerConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
