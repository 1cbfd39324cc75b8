/*
 * Describes dice-shop rows and the category that loads them from Shop/DiceShopConfig. The category
 * extends PlayShopConfigCategory and publishes itself through Instance after base.EndInit. The row
 * type overrides Limit, SaleCount, Quality, CostItem and CostCount from PlayShopConfig with lazy
 * getters, so code that reads a row through the base type still triggers the one-time column load.
 * The remaining fields, such as the lock pair and the single bonus slot, are reachable only
 * through DiceShopConfig itself.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DiceShopConfigCategory : PlayShopConfigCategory
    {
        /// <summary>
        /// Null until EndInit has run. It then holds the category whose EndInit completed last.
        /// </summary>
        public static DiceShopConfigCategory Instance;
        public override System.Type ConfigType => typeof(DiceShopConfig);
        public override string ConfigFile => "Shop/DiceShopConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class DiceShopConfig : PlayShopConfig
    {
        protected int m_Limit;
        protected int m_SaleCount;
        protected int m_MLockType;
        protected int m_MLockValue;
        protected int m_Quality;
        protected int m_CostItem;
        protected int m_CostCount;
        /// <summary>
        /// Typed as ItemType rather than int because its column is parsed with
        /// QueryEnum&lt;ItemType&gt;.
        /// </summary>
        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        protected int m_LayoutWeight;
        protected bool m_IsSelfPurchase;

        /// <summary>
        /// These overrides replace the base shop properties, and their protected setters are what
        /// Initialize uses to store values without triggering another load.
        /// </summary>
        public override int Limit { get { Initialize(); return m_Limit; } protected set => m_Limit = value; }
        public override int SaleCount { get { Initialize(); return m_SaleCount; } protected set => m_SaleCount = value; }
        public int MLockType { get { Initialize(); return m_MLockType; } protected set => m_MLockType = value; }
        public int MLockValue { get { Initialize(); return m_MLockValue; } protected set => m_MLockValue = value; }
        public override int Quality { get { Initialize(); return m_Quality; } protected set => m_Quality = value; }
        public override int CostItem { get { Initialize(); return m_CostItem; } protected set => m_CostItem = value; }
        public override int CostCount { get { Initialize(); return m_CostCount; } protected set => m_CostCount = value; }
        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set => m_BonusType1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int LayoutWeight { get { Initialize(); return m_LayoutWeight; } protected set => m_LayoutWeight = value; }
        public bool IsSelfPurchase { get { Initialize(); return m_IsSelfPurchase; } protected set => m_IsSelfPurchase = value; }

        /// <summary>
        /// Flags the row as carrying bonus data before any property is read.
        /// </summary>
        public DiceShopConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // A second call returns false and leaves all twelve fields as they were.
            if (m_Initialized)
                return false;
            Limit = QueryInt("Limit");
            SaleCount = QueryInt("SaleCount");
            MLockType = QueryInt("MLockType");
            MLockValue = QueryInt("MLockValue");
            Quality = QueryInt("Quality");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            // The only column in this row read as an enum. The rest are ints and one boolean.
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            LayoutWeight = QueryInt("LayoutWeight");
            IsSelfPurchase = QueryBoolean("IsSelfPurchase");
            // Its result is returned only on the first load. Every repeated call takes the early
            // false exit above.
            return base.Initialize();
        }
    }
}
