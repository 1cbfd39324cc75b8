/*
 * Category for VoidClashBattleRankConfig rows from Theme/VoidClashBattleRankConfig, carrying the
 * same Config attribute argument as the main-rank category. EndInit publishes Instance only after
 * base.EndInit returns.
 */
using ETModel;

namespace ETHotfix
{
	[Config(1073742592)]
	public class VoidClashBattleRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static VoidClashBattleRankConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(VoidClashBattleRankConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashBattleRankConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
