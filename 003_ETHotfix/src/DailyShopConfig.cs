/*
 * Defines the daily shop table on top of the play shop base types. After the base initialization,
 * the category collects the ids of rows with a positive Chapter into DailyEquips. Each
 * DailyShopConfig reads its row lazily, overriding the base shop fields and adding display, bonus
 * and flag columns. GetDiscount derives a value from FlagValue scaled to a given price.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using ETModel;

/// <summary>
/// <para>每日珍</para>
/// <para>1.配置了Chapter的商品加入每日装备列表</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 每日珍表
    /// </summary>
    [Config(-1073741568)]
    public class DailyShopConfigCategory : PlayShopConfigCategory
    {
        #region 单例和初始化
        public static DailyShopConfigCategory Instance;
        /// <summary>
        /// Ids of rows whose Chapter is above 0; the list is rebuilt on each OnInitialized, after
        /// base.OnInitialized.
        /// </summary>
        public List<int> DailyEquips { get; private set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            DailyEquips = new List<int>();
            // Each row is cast to DailyShopConfig so that Chapter can be read; the order of
            // DailyEquips follows dict enumeration.
            dict.Foreach((key, value) => {
                if ((value as DailyShopConfig).Chapter > 0)  //特别加入
                {
                    DailyEquips.Add(value.Id);
                }
            });
        }
        #endregion 

        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailyShopConfig); }
        }

        public override string ConfigFile
        {
            get { return "Shop/DailyShopConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
        #endregion
    }

    /// <summary>
    /// 每日珍
    /// </summary>
    public class DailyShopConfig : PlayShopConfig
    {
        /// <summary>
        /// 折扣
        /// </summary>
        public Fix64 GetDiscount(int price)
        {
            // At or above CostCount, FlagValue is returned unchanged; below it, the two steps
            // reduce to FlagValue * price / CostCount. Example: CostCount 100, FlagValue 8 and
            // price 50 give discount 1000 / 8 = 125, and then 500 / 125 = 4.
            Fix64 ret = FlagValue;
            if (price < CostCount)
            {
                Fix64 discount = 10 * CostCount / ret;
                ret = 10 * price / discount;
            }
            return ret;
        }

        /// <summary>
        /// 是否自行购买
        /// </summary>
        public bool IsSelfPurchase
        {
            get
            {
                Initialize();
                return m_IsSelfPurchase;
            }
            protected set { m_IsSelfPurchase = value; }
        }

        /// <summary>
        /// These overrides replace the base shop members with values read by this class's own
        /// Initialize.
        /// </summary>
        public override int Limit
        {
            get
            {
                Initialize();
                return m_Limit;
            }
            protected set { m_Limit = value; }
        }
        public override int SaleCount
        {
            get
            {
                Initialize();
                return m_SaleCount;
            }
            protected set { m_SaleCount = value; }
        }
        public override int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set { m_Quality = value; }
        }
        public override int CostItem
        {
            get
            {
                Initialize();
                return m_CostItem;
            }
            protected set { m_CostItem = value; }
        }
        public override int CostCount
        {
            get
            {
                Initialize();
                return m_CostCount;
            }
            protected set { m_CostCount = value; }
        }
        public override string Attr
        {
            get
            {
                Initialize();
                return m_Attr;
            }
            protected set { m_Attr = value; }
        }
        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set { m_BonusType1 = value; }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }
        public int Icon
        {
            get
            {
                Initialize();
                return m_Icon;
            }
            protected set { m_Icon = value; }
        }
        /// <summary>
        /// A Chapter above 0 is what puts a row into DailyEquips.
        /// </summary>
        public int Chapter
        {
            get
            {
                Initialize();
                return m_Chapter;
            }
            protected set { m_Chapter = value; }
        }
        public string Desc
        {
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set { m_Desc = value; }
        }
        public int FlagType
        {
            get
            {
                Initialize();
                return m_FlagType;
            }
            protected set { m_FlagType = value; }
        }
        /// <summary>
        /// FlagValue is the value GetDiscount scales; a price at or above CostCount returns it as
        /// is.
        /// </summary>
        public Fix64 FlagValue
        {
            get
            {
                Initialize();
                return m_FlagValue;
            }
            protected set { m_FlagValue = value; }
        }
        public override int Sort
        {
            get
            {
                Initialize();
                return m_Sort;
            }
            protected set { m_Sort = value; }
        }
        /// <summary>
        /// Backing fields for the lazy properties; they keep their default values until Initialize
        /// has run.
        /// </summary>
        protected int m_Limit, m_SaleCount, m_Quality, m_CostItem, m_CostCount, m_BonusNum1, m_BonusId1, m_Icon, m_Chapter, m_FlagType, m_Sort;
        protected string m_Attr, m_Desc;
        protected ItemType m_BonusType1;
        protected Fix64 m_FlagValue;
        protected bool m_IsSelfPurchase;

        /// <summary>
        /// m_HasBonus is set to true here, unlike in the boss and hero tables.
        /// </summary>
        public DailyShopConfig() { m_HasBonus = true; }

        #region IConfig
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Every column is read once, on first access, including the base-class fields
            // overridden above.
            Limit = QueryInt("Limit");
            SaleCount = QueryInt("SaleCount");
            Quality = QueryInt("Quality");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            Attr = QueryString("Attr");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            Icon = QueryInt("Icon");
            Chapter = QueryInt("Chapter");
            Desc = QueryString("Desc");
            FlagType = QueryInt("FlagType");
            FlagValue = QueryFix64("FlagValue");
            Sort = QueryInt("Sort");
            // IsSelfPurchase is read last with QueryBoolean; like the other getters, its getter
            // triggers this method.
            IsSelfPurchase = QueryBoolean("IsSelfPurchase");
            return base.Initialize();
        }
        #endregion
    }
}
