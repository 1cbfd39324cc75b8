/*
 * Describes the mystical shop table: a category that points the loader at Shop/MysticalShopConfig
 * and exposes itself through a static Instance, and a row type extending PlayShopConfig. Each
 * getter runs Initialize first, so the first property read on a row pulls all seventeen columns at
 * once and later reads return the stored fields. Besides the shop columns shared with
 * PlayShopConfig, rows carry Group and Weight, the MLockType/MLockValue pair, one bonus entry with
 * Seed1, an Icon id, Desc text, and a FlagType/FlagValue pair.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class MysticalShopConfigCategory : PlayShopConfigCategory
    {
        public static MysticalShopConfigCategory Instance;
        public override Type ConfigType => typeof(MysticalShopConfig);
        public override string ConfigFile => "Shop/MysticalShopConfig";
        /// <summary>
        /// base.EndInit runs first and only then is Instance published, so Instance never refers to
        /// this category before its base setup has returned; creating a second category object
        /// would overwrite the field.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class MysticalShopConfig : PlayShopConfig
    {
        protected int m_Group;

        protected int m_Weight;

        protected int m_MLockType;

        protected int m_MLockValue;

        protected int m_Limit;

        protected int m_SaleCount;

        protected int m_Quality;

        protected int m_CostItem;

        protected int m_CostCount;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        protected int m_Seed1;

        protected int m_Icon;

        protected string m_Desc;

        protected int m_FlagType;

        /// <summary>
        /// Kept as Fix64 and read with QueryFix64, unlike the int columns around it.
        /// </summary>
        protected Fix64 m_FlagValue;

        public int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        public int Weight
        {
            get
            {
                Initialize();
                return m_Weight;
            }
            protected set
            {
                m_Weight = value;
            }
        }

        public int MLockType
        {
            get
            {
                Initialize();
                return m_MLockType;
            }
            protected set
            {
                m_MLockType = value;
            }
        }

        public int MLockValue
        {
            get
            {
                Initialize();
                return m_MLockValue;
            }
            protected set
            {
                m_MLockValue = value;
            }
        }

        /// <summary>
        /// Limit through CostCount override PlayShopConfig members, so callers holding the base
        /// type still get lazily loaded values from this row.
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

        public int Icon
        {
            get
            {
                Initialize();
                return m_Icon;
            }
            protected set
            {
                m_Icon = value;
            }
        }

        public string Desc
        {
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set
            {
                m_Desc = value;
            }
        }

        public int FlagType
        {
            get
            {
                Initialize();
                return m_FlagType;
            }
            protected set
            {
                m_FlagType = value;
            }
        }

        public Fix64 FlagValue
        {
            get
            {
                Initialize();
                return m_FlagValue;
            }
            protected set
            {
                m_FlagValue = value;
            }
        }

        /// <summary>
        /// m_HasBonus is true here, in line with the BonusId1 and BonusNum1 columns.
        /// </summary>
        public MysticalShopConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Once m_Initialized is true this returns false and leaves every field as it is. Otherwise
        /// it reads all seventeen columns in declaration order through the protected setters; using
        /// the getters here would re-enter Initialize before any field was filled. The result is
        /// whatever base.Initialize returns, and because this method does not set m_Initialized
        /// itself, the early return relies on the base call.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = this.QueryInt("Group");
            Weight = this.QueryInt("Weight");
            MLockType = this.QueryInt("MLockType");
            MLockValue = this.QueryInt("MLockValue");
            Limit = this.QueryInt("Limit");
            SaleCount = this.QueryInt("SaleCount");
            Quality = this.QueryInt("Quality");
            CostItem = this.QueryInt("CostItem");
            CostCount = this.QueryInt("CostCount");
            // BonusType1 is parsed into ItemType by QueryEnum; the other bonus columns stay plain
            // ints.
            BonusType1 = this.QueryEnum<ItemType>("BonusType1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId1 = this.QueryInt("BonusId1");
            Seed1 = this.QueryInt("Seed1");
            Icon = this.QueryInt("Icon");
            // Desc is the only string column of the row.
            Desc = this.QueryString("Desc");
            FlagType = this.QueryInt("FlagType");
            FlagValue = this.QueryFix64("FlagValue");
            return base.Initialize();
        }
    }
}
