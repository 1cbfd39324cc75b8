/*
 * Holds one tower reward row: an ItemType, a count, an id and a Seed1 int, read once from named
 * columns on the first getter call. The row's Id sets its tower threshold in
 * TowerRewardConfigCategory.GetReach.
 */
using ETModel;

namespace ETHotfix
{
    public class TowerRewardConfig : IConfig
    {
        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        /// <summary>
        /// Stored as read; nothing shown here uses Seed1.
        /// </summary>
        protected int m_Seed1;
        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set
            {
                m_BonusType1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }
        public int Seed1
        {
            get
            {
                Initialize();
                return m_Seed1;
            }
            protected set
            {
                m_Seed1 = value;
            }
        }

        public TowerRewardConfig()
        {
            // Marks the row as carrying bonuses through the inherited m_HasBonus flag.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Guard: after the first load, calls return false without re-reading.
            if (m_Initialized)
            {
                return false;
            }
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            Seed1 = QueryInt("Seed1");
            return base.Initialize();
        }
    }

}
