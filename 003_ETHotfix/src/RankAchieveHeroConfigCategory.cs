/*
 * Registers RankAchieveHeroConfig rows from Achieve/RankAchieveHeroConfig as a server achievement
 * category for all server types, and stores the loaded category in the static Instance once
 * EndInit completes.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RankAchieveHeroConfigCategory : ServerAchieveConfigCategory
	{
		public static RankAchieveHeroConfigCategory Instance;
        public override Type ConfigType => typeof(RankAchieveHeroConfig);
		public override string ConfigFile => "Achieve/RankAchieveHeroConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
