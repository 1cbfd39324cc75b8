/*
 * Holds one scoring row for player comparison, parsed on demand. Every public getter calls
 * Initialize first, and Initialize fills all fields from named columns with QueryInt,
 * QueryIntArrayS and QueryFloat. Once m_Initialized is set, later calls return false at once, so
 * reads after the first cost only that check. The base Initialize runs last and supplies the
 * return value. The score formulas in PlayerCompareConfigCategory index the array columns by fixed
 * slot, so a row must hold enough elements for the slots its type uses.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 玩家属性配置
    /// </summary>
    public class PlayerCompareConfig: IConfig
    {
        protected int m_Type;
        protected int m_Quality;
        /// <summary>
        /// Slot 0 is the base value for every type. Hero rows also use slot 1 for Demigod and
        /// Darkin units.
        /// </summary>
        protected int[] m_UpScore;
        protected int[] m_LevelScore;
        protected int[] m_StarScore;
        protected int[] m_AwakonScore;
        protected int m_AtlasScore;
        protected int m_SuitScore;
        /// <summary>
        /// Inject is the only float column; every other column is an int or an int array.
        /// </summary>
        protected float m_Inject;
        protected int m_PassiveScore;
        /// <summary>
        /// GoldScore is indexed directly by an equipment piece's star value, so it needs an entry
        /// for each star count starting at 0.
        /// </summary>
        protected int[] m_GoldScore;
        protected int m_RefineScore;
        protected int m_SoulScore;
        protected int[] m_GoldSuitScore;

        public int Type
        {
            get
            {
                // Every getter follows this pattern, so reading any property can trigger the full
                // parse of the row.
                Initialize();
                return m_Type;
            }
            protected set => m_Type = value;
        }
        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set => m_Quality = value;
        }
        public int[] UpScore
        {
            get
            {
                Initialize();
                return m_UpScore;
            }
            protected set => m_UpScore = value;
        }
        public int[] LevelScore
        {
            get
            {
                Initialize();
                return m_LevelScore;
            }
            protected set => m_LevelScore = value;
        }
        public int[] StarScore
        {
            get
            {
                Initialize();
                return m_StarScore;
            }
            protected set => m_StarScore = value;
        }
        public int[] AwakonScore
        {
            get
            {
                Initialize();
                return m_AwakonScore;
            }
            protected set => m_AwakonScore = value;
        }
        public int AtlasScore
        {
            get
            {
                Initialize();
                return m_AtlasScore;
            }
            protected set => m_AtlasScore = value;
        }
        public int SuitScore
        {
            get
            {
                Initialize();
                return m_SuitScore;
            }
            protected set => m_SuitScore = value;
        }
        public float Inject
        {
            get
            {
                Initialize();
                return m_Inject;
            }
            protected set => m_Inject = value;
        }
        public int PassiveScore
        {
            get
            {
                Initialize();
                return m_PassiveScore;
            }
            protected set => m_PassiveScore = value;
        }
        public int[] GoldScore
        {
            get
            {
                Initialize();
                return m_GoldScore;
            }
            protected set => m_GoldScore = value;
        }
        public int RefineScore
        {
            get
            {
                Initialize();
                return m_RefineScore;
            }
            protected set => m_RefineScore = value;
        }
        public int SoulScore
        {
            get
            {
                Initialize();
                return m_SoulScore;
            }
            protected set => m_SoulScore = value;
        }
        public int[] GoldSuitScore
        {
            get
            {
                Initialize();
                return m_GoldSuitScore;
            }
            protected set => m_GoldSuitScore = value;
        }

        public PlayerCompareConfig()
        {
            // Cleared before any column is parsed.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized) return false;
            // Values are assigned through the setters, which do not call Initialize, so parsing
            // never recurses into itself.
            Type = QueryInt("Type");
            Quality = QueryInt("Quality");
            UpScore = QueryIntArrayS("UpScore");
            LevelScore = QueryIntArrayS("LevelScore");
            StarScore = QueryIntArrayS("StarScore");
            AwakonScore = QueryIntArrayS("AwakonScore");
            AtlasScore = QueryInt("AtlasScore");
            SuitScore = QueryInt("SuitScore");
            Inject = QueryFloat("Inject");
            PassiveScore = QueryInt("PassiveScore");
            GoldScore = QueryIntArrayS("GoldScore");
            RefineScore = QueryInt("RefineScore");
            SoulScore = QueryInt("SoulScore");
            GoldSuitScore = QueryIntArrayS("GoldSuitScore");

            // The base call comes after every column has been read.
            return base.Initialize();
        }        
    }
}
