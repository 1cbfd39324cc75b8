/*
 * Holds one row of the maze shop table as read-only values that load themselves on first use.
 * Every public getter calls Initialize before returning its backing field. Initialize fills all
 * nine fields by column name through the Query helpers and then hands off to the base class. The
 * setters are protected, so inside this class only Initialize writes them.
 */
using ETModel;
namespace ETHotfix
{
    public class MazeShopConfig : PlayShopConfig
    {
        protected int m_Limit;

        protected int m_SaleCount;

        protected int m_Quality;

        protected int m_CostItem;

        protected int m_CostCount;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        protected bool m_IsRandom;

        /// <summary>
        /// Limit and the four overrides after it replace PlayShopConfig members, so code holding a
        /// base PlayShopConfig reference still reaches these getters and triggers the lazy load.
        /// </summary>
        public override int Limit
        {
            get
            {
                Initialize();
                return m_Limit;
            }
            protected set
            {
                m_Limit = value;
            }
        }

        public override int SaleCount
        {
            get
            {
                Initialize();
                return m_SaleCount;
            }
            protected set
            {
                m_SaleCount = value;
            }
        }

        public override int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }

        public override int CostItem
        {
            get
            {
                Initialize();
                return m_CostItem;
            }
            protected set
            {
                m_CostItem = value;
            }
        }

        public override int CostCount
        {
            get
            {
                Initialize();
                return m_CostCount;
            }
            protected set
            {
                m_CostCount = value;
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

        public bool IsRandom
        {
            get
            {
                Initialize();
                return m_IsRandom;
            }
            protected set
            {
                m_IsRandom = value;
            }
        }

        /// <summary>
        /// Sets the inherited m_HasBonus to true; across these config rows the flag is true exactly
        /// where BonusId1 and BonusNum1 columns exist.
        /// </summary>
        public MazeShopConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false with no reads once m_Initialized is set; this override never sets that
        /// flag, so whether later calls skip the reads depends on base.Initialize. Values are
        /// assigned through the setters rather than read through the getters, because a getter
        /// would call Initialize again before any field was filled.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Limit = this.QueryInt("Limit");
            SaleCount = this.QueryInt("SaleCount");
            Quality = this.QueryInt("Quality");
            CostItem = this.QueryInt("CostItem");
            CostCount = this.QueryInt("CostCount");
            // QueryEnum turns the column into an ItemType value here rather than keeping it as an
            // int.
            BonusType1 = this.QueryEnum<ItemType>("BonusType1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId1 = this.QueryInt("BonusId1");
            IsRandom = this.QueryBoolean("IsRandom");
            return base.Initialize();
        }
    }
}
