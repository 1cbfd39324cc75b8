/*
 * Registers RemnantRankConfig rows from the RemnantRankConfig file as a rank bonus category for
 * all server types, and sets the static Instance once base.EndInit returns.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RemnantRankConfigCategory : RankBonusConfigCategory
	{
		public static RemnantRankConfigCategory Instance;
        public override Type ConfigType => typeof(RemnantRankConfig);
		public override string ConfigFile => "RemnantRankConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
