/*
 * Defines a table whose rows hold two int arrays, BossId and BossLevel, loaded from the Theme
 * folder. The category publishes itself as Instance after EndInit, and each row reads both arrays
 * on first getter access.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class BossRiseBattleConfigCategory : ETModel.ACategory<BossRiseBattleConfig>
    {
        public static BossRiseBattleConfigCategory Instance;

        public override Type ConfigType => typeof(BossRiseBattleConfig);
        public override string ConfigFile => "Theme/BossRiseBattleConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class BossRiseBattleConfig : ETModel.IConfig
    {
        protected int[] m_BossId;
        protected int[] m_BossLevel;

        public int[] BossId { get { Initialize(); return m_BossId; } protected set { m_BossId = value; } }
        public int[] BossLevel { get { Initialize(); return m_BossLevel; } protected set { m_BossLevel = value; } }

        public BossRiseBattleConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            // The two arrays come from separate columns and this class does not link them, so any
            // pairing of BossId and BossLevel by index is left to the caller; the getters hand out
            // the stored arrays themselves.
            BossId = QueryIntArrayS("BossId");
            BossLevel = QueryIntArrayS("BossLevel");

            return base.Initialize();
        }
    }
}
