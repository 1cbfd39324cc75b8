/*
 * Binds WildPoarLegionDailyRankConfig rows to the WildPoarLegionDailyRankConfig file through
 * RankBonusConfigCategory. EndInit exposes this category as the static Instance once base.EndInit
 * has run.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class WildPoarLegionDailyRankConfigCategory : RankBonusConfigCategory
	{
		public static WildPoarLegionDailyRankConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WildPoarLegionDailyRankConfig); } }

		public override string ConfigFile { get { return "WildPoarLegionDailyRankConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
