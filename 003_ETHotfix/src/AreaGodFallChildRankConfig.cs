/*
 * Defines a table whose rows each hold Max and Min values, overriding RankBonusConfig, plus three
 * bonus id and count pairs. The category loads from a path with no folder prefix and exposes
 * itself as Instance after EndInit. Rows fill on first getter access, and the bonus pairs are
 * reachable only through the concrete type.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class AreaGodFallChildRankConfigCategory : RankBonusConfigCategory
    {
        public static AreaGodFallChildRankConfigCategory Instance;

        public override Type ConfigType => typeof(AreaGodFallChildRankConfig);
        public override string ConfigFile => "AreaGodFallChildRankConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class AreaGodFallChildRankConfig : RankBonusConfig
    {
        protected int m_Max;
        protected int m_Min;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Max and Min are independent column reads; any relation between them comes from the data,
        /// not from this class.
        /// </summary>
        public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }
        public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public AreaGodFallChildRankConfig()
        {
            // Set before any column is read, so the flag is available even on a row that has not
            // yet been initialized.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            if (m_Initialized == true)
                return false;

            Max = QueryInt("Max");
            Min = QueryInt("Min");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            return base.Initialize();
        }
    }
}
