/*
 * Declares the Shop/PartShopConfig table. A PlayShopConfigCategory subclass records the row type
 * and file path and exposes itself as a static Instance. A PlayShopConfig row holds the shared
 * shop columns plus one bonus entry and a Seed1 value. Nine columns are read in one pass the first
 * time any getter runs Initialize, and later reads return the stored fields.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class PartShopConfigCategory : PlayShopConfigCategory
    {
        public static PartShopConfigCategory Instance;
        public override Type ConfigType => typeof(PartShopConfig);
        public override string ConfigFile => "Shop/PartShopConfig";
        /// <summary>
        /// base.EndInit completes before Instance is set, and a second category object would
        /// overwrite it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class PartShopConfig : PlayShopConfig
    {
        protected int m_Limit;

        protected int m_SaleCount;

        protected int m_Quality;

        protected int m_CostItem;

        protected int m_CostCount;

        /// <summary>
        /// Held as ItemType; QueryEnum converts the column into the enum when the row loads.
        /// </summary>
        protected ItemType m_BonusType1;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_Seed1;

        /// <summary>
        /// Limit through CostCount override PlayShopConfig members, so shop code using the base
        /// type reaches these getters and their lazy load.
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

        /// <summary>
        /// m_HasBonus is true, matching the BonusId1 and BonusNum1 columns.
        /// </summary>
        public PartShopConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// When m_Initialized is already true this returns false and reads nothing. Otherwise it
        /// fills the five shop columns, the bonus type, id and count, and Seed1 through the
        /// protected setters, because a getter here would start Initialize again before the fields
        /// are set. It returns base.Initialize's result.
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
            BonusType1 = this.QueryEnum<ItemType>("BonusType1");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            Seed1 = this.QueryInt("Seed1");
            return base.Initialize();
        }
    }
}
