/*
 * Runs a HeroPoetry battle chosen by a config id. OnConfig or FillData sets ConfigId.
 * OnEnterBattle then loads the level config, replaces the battle level with the config's BattleId
 * under chapter 280000, and logs both.
 */
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [BattleField(typeof(HeroPoetryBattleField), BattleType.HeroPoetry)]
    public class HeroPoetryBattleField : PlayerBattleField
    {
        public int ConfigId;

        protected HeroPoetryLevelConfig m_Config;

        protected bool m_PlayPlot;

        public override BattleType BattleType => BattleType.HeroPoetry;
        public override TeamType TeamType => (TeamType)111;

        // 战前结算处理
        public override bool BeforeBattleResult => true;

        // 战前跳转处理
        public override bool PreJumpBeforeFight => true;

        public bool PlayPlot
        {
            get
            {
                return m_PlayPlot;
            }
        }

        public HeroPoetryLevelConfig Config
        {
            get
            {
                return m_Config;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();

            BattleTime = 3 * 60;
            // Get is called with ConfigId, which must already be set, since m_Config.BattleId is
            // read right after it.
            m_Config = HeroPoetryLevelConfigCategory.Instance.Get(ConfigId);
            // This runs after base.OnEnterBattle, so the base entry logic still sees the level set
            // by FillData.
            this.BattleInfo.Level = m_Config.BattleId;
            this.BattleInfo.Chapter = 280000;

            FillLogDb.SetInt("level", BattleInfo.Level);
            FillLogDb.SetInt("cid", ConfigId);
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            this.BattleInfo.Chapter = 280000;
            this.BattleInfo.Level = data.QueryInt("level");
            ConfigId = data.QueryInt("cid");
        }

        /// <summary>
        /// Clears the plot flag on every call; a non-null args must be a boxed int, which becomes
        /// ConfigId.
        /// </summary>
        protected override void OnConfig(object args)
        {
            m_PlayPlot = false;
            if (args == null)
                return;
            ConfigId = (int)args;
        }
    }
}
