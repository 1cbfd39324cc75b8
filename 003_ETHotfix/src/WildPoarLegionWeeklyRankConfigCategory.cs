/*
 * Binds WildPoarLegionWeeklyRankConfig rows to the WildPoarLegionWeeklyRankConfig file. EndInit
 * runs the base step first and then assigns this category to the static Instance.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class WildPoarLegionWeeklyRankConfigCategory : RankBonusConfigCategory
	{
		public static WildPoarLegionWeeklyRankConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WildPoarLegionWeeklyRankConfig); } }

		public override string ConfigFile { get { return "WildPoarLegionWeeklyRankConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
