/*
 * Holds one stage row within a chapter. SubId and Chapter place it, Battles is an int array and
 * Pos a raw string. Two star conditions each pair an int type with an int-array value, and three
 * ItemType/id/count triples hold bonuses. Every getter calls Initialize, which reads all seventeen
 * columns once and then calls the base. TohnoLevelConfigCategory groups rows by Chapter and chains
 * unlocking through SubId; the other columns are only stored and returned.
 */
using ETModel;

namespace ETHotfix
{
    public class TohnoLevelConfig : IConfig
    {
        /// <summary>
        /// A stage links to its predecessor in TohnoLevelConfigCategory.IsUnlock only when their
        /// SubIds differ by exactly one.
        /// </summary>
        protected int m_SubId;
        /// <summary>
        /// Grouping key for TohnoLevelConfigCategory's per-chapter lists.
        /// </summary>
        protected int m_Chapter;
        /// <summary>
        /// Array-typed fields are handed out by their getters as the stored array itself, not as
        /// copies.
        /// </summary>
        protected int[] m_Battles;
        /// <summary>
        /// Kept exactly as the column string; nothing here parses it.
        /// </summary>
        protected string m_Pos;
        /// <summary>
        /// Stars 2 and 3 each come with a condition type and an int-array value. This row has no
        /// star-1 columns.
        /// </summary>
        protected int m_StarType2;
        protected int[] m_StarValue2;
        protected int m_StarType3;
        protected int[] m_StarValue3;
        /// <summary>
        /// Bonus triples, numbered 1 to 3: an ItemType from QueryEnum, an id and a count.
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
        /// As with every property here, the getter loads the row before returning. The protected
        /// setter only stores, so Initialize can assign through it without recursion.
        /// </summary>
        public int SubId
        {
            get
            {
                Initialize();
                return m_SubId;
            }
            protected set
            {
                m_SubId = value;
            }
        }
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
        public int[] Battles
        {
            get
            {
                Initialize();
                return m_Battles;
            }
            protected set
            {
                m_Battles = value;
            }
        }
        public string Pos
        {
            get
            {
                Initialize();
                return m_Pos;
            }
            protected set
            {
                m_Pos = value;
            }
        }
        public int StarType2
        {
            get
            {
                Initialize();
                return m_StarType2;
            }
            protected set
            {
                m_StarType2 = value;
            }
        }
        public int[] StarValue2
        {
            get
            {
                Initialize();
                return m_StarValue2;
            }
            protected set
            {
                m_StarValue2 = value;
            }
        }
        public int StarType3
        {
            get
            {
                Initialize();
                return m_StarType3;
            }
            protected set
            {
                m_StarType3 = value;
            }
        }
        public int[] StarValue3
        {
            get
            {
                Initialize();
                return m_StarValue3;
            }
            protected set
            {
                m_StarValue3 = value;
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

        public TohnoLevelConfig()
        {
            // Marks the row as carrying bonuses through the inherited m_HasBonus flag.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Guard: after the first load, calls return false without re-reading any column.
            if (m_Initialized)
            {
                return false;
            }
            SubId = QueryInt("SubId");
            Chapter = QueryInt("Chapter");
            Battles = QueryIntArrayS("Battles");
            // Pos is the only string column and is read with QueryString. The other columns use
            // the int, int-array and enum readers.
            Pos = QueryString("Pos");
            StarType2 = QueryInt("StarType2");
            StarValue2 = QueryIntArrayS("StarValue2");
            StarType3 = QueryInt("StarType3");
            StarValue3 = QueryIntArrayS("StarValue3");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusType2 = QueryEnum<ItemType>("BonusType2");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusType3 = QueryEnum<ItemType>("BonusType3");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // The base Initialize runs after every column has been copied.
            return base.Initialize();
        }
    }
}
