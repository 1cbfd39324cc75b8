/*
 * Pairs RallyRushRankConfig rows with the Theme/RallyRushRankConfig path under
 * RankGroupBonusConfigCategory. Its ConfigAttribute value differs from the other rally categories,
 * and Instance is set after base.EndInit.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(1073742080)]
	public class RallyRushRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static RallyRushRankConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyRushRankConfig); } }
		public override string ConfigFile { get { return "Theme/RallyRushRankConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
