/*
 * Holds shop rows like the other play shop table, but with no unlock value column and with two
 * extra boolean flags, IsRandom and IsSelfPurchase. Members that override PlayShopConfig are
 * visible to shop code through the base type. MLockType, the bonus slot and both flags need this
 * concrete type. Every getter loads the full row on first use, and the category stores Instance
 * after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodRegionShopConfigCategory : PlayShopConfigCategory
	{
		public static GodRegionShopConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodRegionShopConfig); } }

	    public override string ConfigFile { get { return "Shop/GodRegionShopConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodRegionShopConfig : PlayShopConfig
    {
		protected int m_Limit;
		protected int m_SaleCount;
		protected int m_MLockType;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_Sort;
		protected bool m_IsRandom;
		protected bool m_IsSelfPurchase;
		public override int Limit {
			get { Initialize(); return m_Limit; }
			protected set { m_Limit = value; }
		}
		public override int SaleCount {
			get { Initialize(); return m_SaleCount; }
			protected set { m_SaleCount = value; }
		}
		public int MLockType {
			get { Initialize(); return m_MLockType; }
			protected set { m_MLockType = value; }
		}
		public override int Quality {
			get { Initialize(); return m_Quality; }
			protected set { m_Quality = value; }
		}
		public override int CostItem {
			get { Initialize(); return m_CostItem; }
			protected set { m_CostItem = value; }
		}
		public override int CostCount {
			get { Initialize(); return m_CostCount; }
			protected set { m_CostCount = value; }
		}
		public ETModel.ItemType BonusType1 {
			get { Initialize(); return m_BonusType1; }
			protected set { m_BonusType1 = value; }
		}
		public int BonusId1 {
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1 {
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public override int Sort {
			get { Initialize(); return m_Sort; }
			protected set { m_Sort = value; }
		}
		/// <summary>
		/// This is read through QueryBoolean, so the column is taken as a boolean flag rather than
		/// an integer.
		/// </summary>
		public bool IsRandom {
			get { Initialize(); return m_IsRandom; }
			protected set { m_IsRandom = value; }
		}
		/// <summary>
		/// This is not an override, so code that holds only a PlayShopConfig cannot see this flag
		/// without casting to GodRegionShopConfig.
		/// </summary>
		public bool IsSelfPurchase {
			get { Initialize(); return m_IsSelfPurchase; }
			protected set { m_IsSelfPurchase = value; }
		}
		
        public GodRegionShopConfig():base()
        {
			m_HasBonus = true;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			// Twelve columns are read here. Adding a column means adding a field, a property and a
			// query line here, placed before base.Initialize.
			Limit = QueryInt("Limit");
			SaleCount = QueryInt("SaleCount");
			MLockType = QueryInt("MLockType");
			this.Quality = QueryInt("Quality");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Sort = QueryInt("Sort");
			IsRandom = QueryBoolean("IsRandom");
			IsSelfPurchase = QueryBoolean("IsSelfPurchase");

            return base.Initialize();
		}
    }
}
