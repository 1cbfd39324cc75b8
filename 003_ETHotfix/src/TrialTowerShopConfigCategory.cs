/*
 * Loads the Shop/TrialTowerShopConfig table into rows derived from PlayShopConfig, and publishes
 * the category through a static Instance after EndInit. Each row has eight columns: the five
 * PlayShopConfig overrides and one bonus described by BonusType1, BonusNum1 and BonusId1. Any
 * getter call runs Initialize first, which reads all eight columns together on the first call.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class TrialTowerShopConfigCategory: PlayShopConfigCategory
	{
		public static TrialTowerShopConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(TrialTowerShopConfig); }
		}

		public override string ConfigFile
		{
			get { return "Shop/TrialTowerShopConfig"; }
		}

		/// <summary>
		/// Instance is assigned only after the base EndInit step returns.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// The same shape as TrialShopConfig without the IsRandom column.
	/// </summary>
	public class TrialTowerShopConfig: PlayShopConfig
	{
		#region Property
		
		/// <summary>
		/// The getter calls Initialize and then returns the field. The first read of any property,
		/// say CostCount, fills all eight values in one pass.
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

		/// <summary>
		/// Parsed as ETModel.ItemType through QueryEnum.
		/// </summary>
		public ETModel.ItemType BonusType1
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

		#endregion
		
		protected int m_Limit;
		protected int m_SaleCount;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		protected ETModel.ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;

		public TrialTowerShopConfig()
		{
			// Sets m_HasBonus to true before loading, since the row carries one bonus triple.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Returns false when m_Initialized is already true, and no columns are queried again.
			if (m_Initialized)
			{
				return false;
			}

			Limit = QueryInt("Limit");
			SaleCount = QueryInt("SaleCount");
			Quality = QueryInt("Quality");
			CostItem = QueryInt("CostItem");
			CostCount = QueryInt("CostCount");
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			
			// The first call returns base.Initialize's result, after all eight fields are set.
			return base.Initialize();
		}
	}
}
