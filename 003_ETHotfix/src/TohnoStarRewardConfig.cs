/*
 * Holds one star-reward row for a chapter: the star total needed and three ItemType/id/count bonus
 * triples. Initialize copies them from named columns on the first getter call.
 * TohnoStarRewardConfigCategory indexes these rows by Chapter and compares NeedStar with the
 * player's star total for that chapter.
 */
using ETModel;

namespace ETHotfix
{
    public class TohnoStarRewardConfig : IConfig
    {
        /// <summary>
        /// Grouping key for TohnoStarRewardConfigCategory.m_RewardDic.
        /// </summary>
        protected int m_Chapter;
        /// <summary>
        /// Inclusive threshold: IsCanReward passes a row when the chapter's star total is at least
        /// this value.
        /// </summary>
        protected int m_NeedStar;
        /// <summary>
        /// Bonus triples, numbered 1 to 3: an ItemType read with QueryEnum plus an id and a count.
        /// </summary>
        protected ItemType m_BonusType1;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected ItemType m_BonusType2;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected ItemType m_BonusType3;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        /// <summary>
        /// Each getter loads the row before returning. The protected setter only stores the value,
        /// so Initialize can assign through it without recursion.
        /// </summary>
        public int Chapter
        {
            get
            {
                Initialize();
                return m_Chapter;
            }
            protected set
            {
                m_Chapter = value;
            }
        }
        public int NeedStar
        {
            get
            {
                Initialize();
                return m_NeedStar;
            }
            protected set
            {
                m_NeedStar = value;
            }
        }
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
        public ItemType BonusType2
        {
            get
            {
                Initialize();
                return m_BonusType2;
            }
            protected set
            {
                m_BonusType2 = value;
            }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }
        public ItemType BonusType3
        {
            get
            {
                Initialize();
                return m_BonusType3;
            }
            protected set
            {
                m_BonusType3 = value;
            }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }
        public TohnoStarRewardConfig()
        {
            // Marks the row as carrying bonuses through the inherited m_HasBonus flag.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            // Guard: once initialized, calls return false and the fields keep their loaded values.
            if (m_Initialized)
            {
                return false;
            }
            Chapter = QueryInt("Chapter");
            NeedStar = QueryInt("NeedStar");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusType2 = QueryEnum<ItemType>("BonusType2");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusType3 = QueryEnum<ItemType>("BonusType3");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // Column reads finish before the base Initialize runs.
            return base.Initialize();
        }
    }
}
