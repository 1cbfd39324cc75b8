/*
 * Binds the Shop/FishShopConfig table to FishShopConfig, a PlayShopConfig row. The shop members
 * Limit, SaleCount, Quality, CostItem and CostCount override the base. The row adds one bonus (an
 * enum type, a count and an id), a LayoutWeight and an IsSelfPurchase flag. Every getter runs
 * Initialize, which reads the ten columns on first use and then calls base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FishShopConfigCategory : PlayShopConfigCategory
	{
		public static FishShopConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FishShopConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Shop/FishShopConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FishShopConfig : PlayShopConfig
	{
		protected int m_Limit;
		protected int m_SaleCount;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		/// <summary>
		/// BonusType1 is parsed as an ItemType enum by QueryEnum, while its count and id are plain
		/// integers. The count is declared and read before the id.
		/// </summary>
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected int m_LayoutWeight;
		protected bool m_IsSelfPurchase;
		
		/// <summary>
		/// These override PlayShopConfig members, so shop code that holds the base type gets these
		/// table values through the same lazy getters.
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
		public int LayoutWeight
		{
			get
			{
				Initialize();
				return m_LayoutWeight;
			}
			protected set
			{
				m_LayoutWeight = value;
			}
		}
		public bool IsSelfPurchase
		{
			get
			{
				Initialize();
				return m_IsSelfPurchase;
			}
			protected set
			{
				m_IsSelfPurchase = value;
			}
		}
		public FishShopConfig()
		{
			// m_HasBonus is true for shop rows and is set once in the constructor, before any
			// column loads.
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Example: reading CostCount first finds m_Initialized false, runs all ten Query calls
		/// from Limit to IsSelfPurchase, then returns the base result. The getter ignores that
		/// result and returns m_CostCount.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Limit = QueryInt("Limit");
			SaleCount = QueryInt("SaleCount");
			Quality = QueryInt("Quality");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			LayoutWeight = QueryInt("LayoutWeight");
			IsSelfPurchase = QueryBoolean("IsSelfPurchase");
			return base.Initialize();
		}
	}
}
