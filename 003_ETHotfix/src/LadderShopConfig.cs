/*
 * Holds one row of a ladder shop table and extends PlayShopConfig. Limit, sale count, quality,
 * cost item and cost count override base properties, while one reward slot, a layout weight, an
 * MLockType value and a self-purchase flag are added here. As in the other row types, each getter
 * calls Initialize first, so the first property read loads every column, and later calls return
 * false at the m_Initialized guard.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LadderShopConfig: PlayShopConfig
	{
		protected Int32 m_Limit;
		protected Int32 m_SaleCount;
		protected Int32 m_Quality;
		protected Int32 m_CostItem;
		protected Int32 m_CostCount;
		protected ItemType m_BonusType1;
		protected Int32 m_BonusNum1;
		protected Int32 m_BonusId1;
		protected Int32 m_LayoutWeight;
		protected Int32 m_MLockType;
		protected Boolean m_IsSelfPurchase;

        /// <summary>
        /// Because this overrides a base property, code holding a PlayShopConfig reference gets
        /// this class's m_Limit, loaded on first read; the same holds for the other four overrides.
        /// </summary>
        public override Int32 Limit
		{
			get
			{
				this.Initialize();
				return this.m_Limit;
			}
			protected set
			{
				this.m_Limit = value;
			}
		}
		public override Int32 SaleCount
		{
			get
			{
				this.Initialize();
				return this.m_SaleCount;
			}
			protected set
			{
				this.m_SaleCount = value;
			}
		}
		public override Int32 Quality
		{
			get
			{
				this.Initialize();
				return this.m_Quality;
			}
			protected set
			{
				this.m_Quality = value;
			}
		}
		public override Int32 CostItem
		{
			get
			{
				this.Initialize();
				return this.m_CostItem;
			}
			protected set
			{
				this.m_CostItem = value;
			}
		}
		public override Int32 CostCount
		{
			get
			{
				this.Initialize();
				return this.m_CostCount;
			}
			protected set
			{
				this.m_CostCount = value;
			}
		}
		public ItemType BonusType1
		{
			get
			{
				this.Initialize();
				return this.m_BonusType1;
			}
			protected set
			{
				this.m_BonusType1 = value;
			}
		}
		public Int32 BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}
		public Int32 BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}
		public Int32 LayoutWeight
		{
			get
			{
				this.Initialize();
				return this.m_LayoutWeight;
			}
			protected set
			{
				this.m_LayoutWeight = value;
			}
		}
		public Int32 MLockType
		{
			get
			{
				this.Initialize();
				return this.m_MLockType;
			}
			protected set
			{
				this.m_MLockType = value;
			}
		}
		public Boolean IsSelfPurchase
		{
			get
			{
				this.Initialize();
				return this.m_IsSelfPurchase;
			}
			protected set
			{
				this.m_IsSelfPurchase = value;
			}
		}
		public LadderShopConfig()
		{
			this.m_HasBonus = true;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			Limit = this.QueryInt("Limit");
			SaleCount = this.QueryInt("SaleCount");
			Quality = this.QueryInt("Quality");
			CostItem = this.QueryInt("CostItem");
			CostCount = this.QueryInt("CostCount");
			// This table has only one reward slot, and its BonusType1 is parsed as an ItemType
			// enum like the other reward types.
			BonusType1 = this.QueryEnum<ItemType>("BonusType1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusId1 = this.QueryInt("BonusId1");
			LayoutWeight = this.QueryInt("LayoutWeight");
			MLockType = this.QueryInt("MLockType");
			// IsSelfPurchase is the only Boolean column and is read with QueryBoolean.
			IsSelfPurchase = this.QueryBoolean("IsSelfPurchase");

			// Calls PlayShopConfig's Initialize after this class's fields are set, and whatever it
			// returns is the result here.
			return base.Initialize();
		}
	}
}
