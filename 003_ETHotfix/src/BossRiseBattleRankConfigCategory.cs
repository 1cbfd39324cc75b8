using System;

namespace ETHotfix
{
    /// <summary>
    /// Loaded only for AppType.GameServer, unlike the other boss tables; clients and robots get no
    /// Instance.
    /// </summary>
    [ETModel.Config(ETModel.AppType.GameServer)]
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
