/*
 * Holds one row of a shop table as a PlayShopConfig whose fields are filled lazily. Every property
 * getter first calls Initialize. On its first run, Initialize reads each column by name through
 * the base query helpers, stores it through the protected setter, and then hands off to
 * base.Initialize. Once m_Initialized is true, Initialize returns false at once, so later getter
 * calls just return the stored fields.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64 = System.Int64;
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    public class RemnantShopConfig : PlayShopConfig // 遗存商城
    {
        protected int m_Limit;

        protected int m_SaleCount;

        protected int m_Quality;

        protected int m_CostItem;

        protected int m_CostCount;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        protected int m_Sort;

        /// <summary>
        /// Overrides a PlayShopConfig property, so callers typed as the base class also trigger the
        /// lazy load when they read Limit.
        /// </summary>
        public override int Limit { get { Initialize(); return m_Limit; } protected set { m_Limit = value; } }

        public override int SaleCount { get { Initialize(); return m_SaleCount; } protected set { m_SaleCount = value; } }

        public override int Quality { get { Initialize(); return m_Quality; } protected set { m_Quality = value; } }

        public override int CostItem { get { Initialize(); return m_CostItem; } protected set { m_CostItem = value; } }

        public override int CostCount { get { Initialize(); return m_CostCount; } protected set { m_CostCount = value; } }

        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public override int Sort { get { Initialize(); return m_Sort; } protected set { m_Sort = value; } }

        /// <summary>
        /// Sets the inherited m_HasBonus flag to true for every row of this type; the value is
        /// fixed by the class, not read from the data.
        /// </summary>
        public RemnantShopConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            // Guard against reloading: for example, reading Limit first loads all nine columns,
            // and a later read of Sort stops here and returns m_Sort.
            if (m_Initialized) return false;

            Limit = base.QueryInt("Limit");

            SaleCount = base.QueryInt("SaleCount");

            Quality = base.QueryInt("Quality");

            CostItem = base.QueryInt("CostItem");

            CostCount = base.QueryInt("CostCount");

            // The BonusType1 column is parsed into the ItemType enum rather than read as an int.
            BonusType1 = base.QueryEnum<ItemType>("BonusType1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId1 = base.QueryInt("BonusId1");

            Sort = base.QueryInt("Sort");

            // On a first load the result is whatever base.Initialize returns, while a repeat call
            // returns false from the guard above.
            return base.Initialize();
}
    }
}
