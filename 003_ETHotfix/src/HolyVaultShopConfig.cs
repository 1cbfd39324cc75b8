/*
 * Declares the holy vault shop table and its row. The category names HolyVaultShopConfig and
 * Shop/HolyVaultShopConfig and sets the static Instance after base.EndInit. Each row overrides
 * PlayShopConfig's limit, sale count, quality and cost members but has no Sort, unlike the hero
 * spirit shop. It adds lock values, a typed bonus slot, a layout weight and a self-purchase flag.
 * Every getter calls Initialize(), which reads all twelve columns on the first pass.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HolyVaultShopConfigCategory : PlayShopConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes; if several category objects finish EndInit, the last one
		/// is stored.
		/// </summary>
		public static HolyVaultShopConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HolyVaultShopConfig); } }
		public override string ConfigFile { get { return "Shop/HolyVaultShopConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HolyVaultShopConfig : PlayShopConfig
	{
				protected int m_Limit;
		protected int m_SaleCount;
		protected int m_MLockType;
		protected int m_MLockValue;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		/// <summary>
		/// This bonus slot carries its type as an ItemType, whereas HeroSpiritShopConfig stores
		/// only an id and a count.
		/// </summary>
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected int m_LayoutWeight;
		protected bool m_IsSelfPurchase;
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
		/// <summary>
		/// Not an override, so only code typed as HolyVaultShopConfig can read MLockType and
		/// MLockValue.
		/// </summary>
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

		public HolyVaultShopConfig()
		{
			// True: this row has a bonus slot.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// Already loaded: return false and read nothing.
				if (m_Initialized)
				{
						return false;
				}
				Limit = QueryInt("Limit");
		SaleCount = QueryInt("SaleCount");
		MLockType = QueryInt("MLockType");
		MLockValue = QueryInt("MLockValue");
		Quality = QueryInt("Quality");
		CostItem = QueryInt("CostItem");
		CostCount = QueryInt("CostCount");
		// BonusNum1 is read before BonusId1 here, unlike HeroSpiritShopConfig. Each value is
		// fetched by its column name, so the order only changes the sequence of assignments.
		BonusType1 = QueryEnum<ItemType>("BonusType1");
		BonusNum1 = QueryInt("BonusNum1");
		BonusId1 = QueryInt("BonusId1");
		LayoutWeight = QueryInt("LayoutWeight");
		IsSelfPurchase = QueryBoolean("IsSelfPurchase");

				return base.Initialize();
		}
		
	}
}
