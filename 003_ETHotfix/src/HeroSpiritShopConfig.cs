/*
 * Declares the hero spirit shop table and its row. The category supplies the row type and file
 * path and publishes itself as Instance after the base EndInit. Each row fills its limit, cost,
 * lock, bonus, sort and self-purchase fields from named columns the first time any getter calls
 * Initialize().
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HeroSpiritShopConfigCategory : PlayShopConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes.
		/// </summary>
		public static HeroSpiritShopConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HeroSpiritShopConfig); } }
		public override string ConfigFile { get { return "Shop/HeroSpiritShopConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            // Set after base.EndInit, so readers never see the category before its base setup has
            // returned.
            Instance = this;
        }
	}

	public class HeroSpiritShopConfig : PlayShopConfig
	{
				protected int m_Limit;
		protected int m_SaleCount;
		/// <summary>
		/// MLockType and MLockValue are not overrides, unlike Limit, SaleCount and the cost fields,
		/// so only code holding a HeroSpiritShopConfig can read them.
		/// </summary>
		protected int m_MLockType;
		protected int m_MLockValue;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_Sort;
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
		public override int Sort
		{
				get
				{
						Initialize();
						return m_Sort;
				}
				protected set
				{
						m_Sort = value;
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

		public HeroSpiritShopConfig()
		{
			// True because the row has a BonusId1/BonusNum1 pair.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// Later calls return early here; this class leaves setting m_Initialized to base
				// code.
				if (m_Initialized)
				{
						return false;
				}
				// Columns are read through the protected setters, which skip Initialize and so do
				// not recurse.
				Limit = QueryInt("Limit");
		SaleCount = QueryInt("SaleCount");
		MLockType = QueryInt("MLockType");
		MLockValue = QueryInt("MLockValue");
		Quality = QueryInt("Quality");
		CostItem = QueryInt("CostItem");
		CostCount = QueryInt("CostCount");
		BonusId1 = QueryInt("BonusId1");
		BonusNum1 = QueryInt("BonusNum1");
		Sort = QueryInt("Sort");
		IsSelfPurchase = QueryBoolean("IsSelfPurchase");

				return base.Initialize();
		}
		
	}
}
