/*
 * Defines a second table with the same row shape as the child rank table: Max and Min overriding
 * RankBonusConfig, plus three bonus id and count pairs. Only the category, resource path and
 * Instance slot differ, so each table loads and publishes independently.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH | ETModel.AppType.GameServer | ETModel.AppType.Robot)]
    public class AreaGodFallRankConfigCategory : RankBonusConfigCategory
    {
        public static AreaGodFallRankConfigCategory Instance;

        public override Type ConfigType => typeof(AreaGodFallRankConfig);
        public override string ConfigFile => "AreaGodFallRankConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Each category class has its own static Instance, so this one and
            // AreaGodFallChildRankConfigCategory.Instance never alias each other even though their
            // rows look alike.
            Instance = this;
        }
    }

    public class AreaGodFallRankConfig : RankBonusConfig
    {
        protected int m_Max;
        protected int m_Min;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }
        public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public AreaGodFallRankConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Once m_Initialized is true every getter returns through here, so later reads of Max,
            // Min or any bonus field just return the stored value.
            if (m_Initialized == true)
                return false;

            Max = QueryInt("Max");
            Min = QueryInt("Min");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            // All three bonus slots are read unconditionally; an unused slot still gets whatever
            // QueryInt returns for its column.
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            return base.Initialize();
        }
    }
}
