/*
 * Pairs the RallyMatchBonusConfig row type with the Theme/RallyMatchBonusConfig path under
 * RankBonusConfigCategory. It stores itself in the static Instance only after base.EndInit
 * returns.
 */
using ETModel;
using System;


namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class RallyMatchBonusConfigCategory : RankBonusConfigCategory
	{
		public static RallyMatchBonusConfigCategory Instance;
		public override Type ConfigType { get { return typeof(RallyMatchBonusConfig); } }
		public override string ConfigFile { get { return "Theme/RallyMatchBonusConfig"; } }
        public override void EndInit()
        {
            base.EndInit();

			Instance = this;
        }
	}

}
