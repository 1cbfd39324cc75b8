/*
 * Holds shop item rows with a purchase limit, a sale count, an unlock type and value, a quality, a
 * cost item and count, one bonus slot and a sort key. Limit, SaleCount, Quality, CostItem,
 * CostCount and Sort override PlayShopConfig members, so shop code that works through the base
 * type gets these values, loaded on first read. MLockType, MLockValue and the bonus slot can only
 * be reached through this type. The category stores Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodFallShopConfigCategory : PlayShopConfigCategory
	{
		public static GodFallShopConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodFallShopConfig); } }

	    public override string ConfigFile { get { return "Shop/GodFallShopConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodFallShopConfig : PlayShopConfig
    {
		protected int m_Limit;
		protected int m_SaleCount;
		protected int m_MLockType;
		protected int m_MLockValue;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_Sort;
		/// <summary>
		/// Reading this or any other property loads the whole row first, so code that only sorts by
		/// Sort still reads all eleven columns, once.
		/// </summary>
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
		public int MLockValue {
			get { Initialize(); return m_MLockValue; }
			protected set { m_MLockValue = value; }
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
		
        public GodFallShopConfig():base()
        {
			m_HasBonus = true;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			Limit = QueryInt("Limit");
			SaleCount = QueryInt("SaleCount");
			MLockType = QueryInt("MLockType");
			MLockValue = QueryInt("MLockValue");
			// The this. prefix changes nothing here. Quality resolves to this row's override
			// either way.
			this.Quality = QueryInt("Quality");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			// The bonus type is read as an ItemType enum, while its id and count stay plain
			// integers.
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			Sort = QueryInt("Sort");

            return base.Initialize();
		}
    }
}
