/*
 * Category for VoidClashBattleMainRankConfig rows from Theme/VoidClashBattleMainRankConfig, built
 * on RankGroupBonusConfigCategory. EndInit finishes the base step, then stores this category as
 * Instance, which is null before that.
 */
using ETModel;

namespace ETHotfix
{
	[Config(1073742592)]
	public class VoidClashBattleMainRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static VoidClashBattleMainRankConfigCategory Instance;
		public override System.Type ConfigType
		{
			get
			{
				return typeof(VoidClashBattleMainRankConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashBattleMainRankConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
