/*
 * Loads ValentineQuestionRankConfig entries from Theme/ValentineQuestionRankConfig, building on
 * RankGroupBonusConfigCategory. Instance is set only after that base class's EndInit completes.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(1073742080)]
	public class ValentineQuestionRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static ValentineQuestionRankConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ValentineQuestionRankConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ValentineQuestionRankConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
