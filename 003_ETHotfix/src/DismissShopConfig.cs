/*
 * Describes dismiss-shop rows and the category that loads them from Shop/DismissShopConfig. The
 * category is a PlayShopConfigCategory and publishes itself through Instance once base.EndInit
 * returns. Each row overrides the shared shop properties Limit, SaleCount, Quality, CostItem and
 * CostCount, and adds one typed bonus slot plus layout and self-purchase columns. Any getter fills
 * all ten columns on first use.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DismissShopConfigCategory : PlayShopConfigCategory
    {
        /// <summary>
        /// Null until EndInit has run. It then refers to the category whose EndInit ran last.
        /// </summary>
        public static DismissShopConfigCategory Instance;
        public override System.Type ConfigType => typeof(DismissShopConfig);
        public override string ConfigFile => "Shop/DismissShopConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Assigned after base.EndInit, so Instance never refers to this category before its
            // base setup has returned.
            Instance = this;
        }
    }

    public class DismissShopConfig : PlayShopConfig
    {
        protected int m_Limit;
        protected int m_SaleCount;
        protected int m_Quality;
        protected int m_CostItem;
        protected int m_CostCount;
        /// <summary>
        /// Filled through QueryEnum&lt;ItemType&gt;, so this column is stored as an ItemType rather
        /// than as an int.
        /// </summary>
        protected ItemType m_BonusType1;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_LayoutWeight;
        protected bool m_IsSelfPurchase;

        /// <summary>
        /// The override lets PlayShopConfig callers reach this value, and reading it still runs
        /// Initialize first.
        /// </summary>
        public override int Limit { get { Initialize(); return m_Limit; } protected set => m_Limit = value; }
        public override int SaleCount { get { Initialize(); return m_SaleCount; } protected set => m_SaleCount = value; }
        public override int Quality { get { Initialize(); return m_Quality; } protected set => m_Quality = value; }
        public override int CostItem { get { Initialize(); return m_CostItem; } protected set => m_CostItem = value; }
        public override int CostCount { get { Initialize(); return m_CostCount; } protected set => m_CostCount = value; }
        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set => m_BonusType1 = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int LayoutWeight { get { Initialize(); return m_LayoutWeight; } protected set => m_LayoutWeight = value; }
        public bool IsSelfPurchase { get { Initialize(); return m_IsSelfPurchase; } protected set => m_IsSelfPurchase = value; }

        /// <summary>
        /// Marks the row as carrying bonus data.
        /// </summary>
        public DismissShopConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // Once the row counts as loaded, this returns false without re-reading any column.
            if (m_Initialized)
                return false;
            Limit = QueryInt("Limit");
            SaleCount = QueryInt("SaleCount");
            Quality = QueryInt("Quality");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            LayoutWeight = QueryInt("LayoutWeight");
            IsSelfPurchase = QueryBoolean("IsSelfPurchase");
            return base.Initialize();
        }
    }
}
