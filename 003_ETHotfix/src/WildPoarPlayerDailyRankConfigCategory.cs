/*
 * Binds WildPoarPlayerDailyRankConfig rows to the WildPoarPlayerDailyRankConfig file. The static
 * Instance is set only after base.EndInit finishes.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class WildPoarPlayerDailyRankConfigCategory : RankBonusConfigCategory
	{
		public static WildPoarPlayerDailyRankConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WildPoarPlayerDailyRankConfig); } }

		public override string ConfigFile { get { return "WildPoarPlayerDailyRankConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
