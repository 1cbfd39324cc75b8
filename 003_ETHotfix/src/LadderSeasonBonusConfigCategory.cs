/*
 * Registers the LadderSeasonBonusConfig file as a RankBonusConfigCategory whose rows are
 * LadderSeasonBonusConfig, and stores the category in the static Instance once base.EndInit has
 * finished.
 */
using global::System;
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace ETHotfix
{
	[Config(-1073741568)]
   	public class LadderSeasonBonusConfigCategory : RankBonusConfigCategory
   	{
   		public static LadderSeasonBonusConfigCategory Instance;

   		public override Type ConfigType { get { return  typeof(LadderSeasonBonusConfig); } }
   		public override string ConfigFile { get { return  "LadderSeasonBonusConfig"; } }
   		public override void EndInit()
   		{
   			base.EndInit();
   			Instance = this;
   		}
   	}
}
