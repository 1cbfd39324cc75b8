using System;

namespace ETHotfix
{
    /// <summary>
    /// Loaded only for AppType.Server, unlike the other boss tables; clients and robots get no
    /// Instance.
    /// </summary>
    [ETModel.Config(ETModel.AppType.Server)]
    public class BossRiseBattleRankConfigCategory : RankGroupBonusConfigCategory
    {
        public static BossRiseBattleRankConfigCategory Instance;

        public override Type ConfigType => typeof(BossRiseBattleRankConfig);
        public override string ConfigFile => "Theme/BossRiseBattleRankConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
