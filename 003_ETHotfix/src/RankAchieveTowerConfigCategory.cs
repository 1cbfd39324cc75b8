/*
 * Registers RankAchieveTowerConfig rows from Achieve/RankAchieveTowerConfig as a server
 * achievement category for all server types, then sets the static Instance to this category at the
 * end of EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RankAchieveTowerConfigCategory : ServerAchieveConfigCategory
	{
		public static RankAchieveTowerConfigCategory Instance;
        public override Type ConfigType => typeof(RankAchieveTowerConfig);
		public override string ConfigFile => "Achieve/RankAchieveTowerConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
