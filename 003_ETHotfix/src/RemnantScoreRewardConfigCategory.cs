/*
 * Registers RemnantScoreRewardConfig rows from the RemnantScoreRewardConfig file as a plain
 * ACategory for all server types, and publishes the category through the static Instance after
 * EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RemnantScoreRewardConfigCategory : ACategory<RemnantScoreRewardConfig>
	{
		public static RemnantScoreRewardConfigCategory Instance;
        public override Type ConfigType => typeof(RemnantScoreRewardConfig);
		public override string ConfigFile => "RemnantScoreRewardConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
