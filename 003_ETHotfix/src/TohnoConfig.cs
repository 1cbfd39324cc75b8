/*
 * Holds one chapter row: the unlock requirements NeedStar and NeedLevel, a Map value, three typed
 * bonus triples (ItemType, id, count) and a WipeOut int array. Initialize copies all of them from
 * named columns the first time any getter runs. CheckTotalPassLevel and CheckStar are the two
 * tests that TohnoConfigCategory.IsUnlock applies, in that order. CheckStar reaches back into
 * TohnoConfigCategory.Instance, so it needs that category's EndInit to have run first.
 */
using ETModel;

namespace ETHotfix
{
    public class TohnoConfig : IConfig
    {
        protected int m_NeedStar;
        protected int m_NeedLevel;
        protected int m_Map;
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
        /// Filled by QueryIntArrayS. The WipeOut getter returns this array itself, so any change a
        /// caller makes to its elements is seen by every other holder of this row.
        /// </summary>
        protected int[] m_WipeOut;

        /// <summary>
        /// Inclusive test: with NeedLevel 30, a level of 30 passes and 29 fails. The parameter
        /// keeps its spelling as declared.
        /// </summary>
        public bool CheckTotalPassLevel(int levle)
        {
            return levle >= NeedLevel;
        }

        /// <summary>
        /// Looks up the row whose Id is one less than this one and compares the player's star count
        /// in that chapter with this row's NeedStar. For example, row 3 with NeedStar 20 passes for
        /// a player holding 22 stars in chapter 2. When Get returns null for Id-1, the check passes
        /// without reading any stars.
        /// </summary>
        public bool CheckStar(Player player)
        {
            var pConfig = TohnoConfigCategory.Instance.Get(Id - 1);
            // The null test comes first, so pConfig.Id is read only when a previous row exists.
            if (pConfig == null || player.TohnoInfo.GetTohnoStarByChapter(pConfig.Id) >= NeedStar)
                return true;
            return false;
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
        public int NeedLevel
        {
            get
            {
                Initialize();
                return m_NeedLevel;
            }
            protected set
            {
                m_NeedLevel = value;
            }
        }
        public int Map
        {
            get
            {
                Initialize();
                return m_Map;
            }
            protected set
            {
                m_Map = value;
            }
        }
        /// <summary>
        /// Each bonus is a triple: an ItemType read with QueryEnum plus an id and a count, numbered
        /// 1 to 3.
        /// </summary>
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
        public int[] WipeOut
        {
            get
            {
                Initialize();
                return m_WipeOut;
            }
            protected set
            {
                m_WipeOut = value;
            }
        }

        public TohnoConfig()
        {
            // Marks the row as carrying bonuses through the inherited m_HasBonus flag.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Guard: after the first load, calls return false and leave the fields as they are.
            if (m_Initialized)
            {
                return false;
            }
            NeedStar = QueryInt("NeedStar");
            NeedLevel = QueryInt("NeedLevel");
            Map = QueryInt("Map");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusType2 = QueryEnum<ItemType>("BonusType2");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusType3 = QueryEnum<ItemType>("BonusType3");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // WipeOut is the only array column here. It is read last, just before the base
            // Initialize.
            WipeOut = QueryIntArrayS("WipeOut");
            return base.Initialize();
        }
    }
}
