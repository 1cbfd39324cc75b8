/*
 * Pairs RallyMatchDayBonusConfig rows with the Theme/RallyMatchDayBonusConfig path under
 * RankBonusConfigCategory. The static Instance is set after base.EndInit returns.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchDayBonusConfigCategory : RankBonusConfigCategory
	{
		public static RallyMatchDayBonusConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchDayBonusConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchDayBonusConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
