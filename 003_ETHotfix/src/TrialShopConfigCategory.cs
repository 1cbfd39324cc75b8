/*
 * Loads the Shop/TrialShopConfig table into TrialShopConfig rows through PlayShopConfigCategory.
 * Each row overrides the five PlayShopConfig members Limit, SaleCount, Quality, CostItem and
 * CostCount, and adds one typed bonus (BonusType1, BonusNum1, BonusId1) and an IsRandom flag.
 * Values load lazily: a getter calls Initialize, which reads all nine columns on its first run.
 * The category is reachable through the static Instance after EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class TrialShopConfigCategory: PlayShopConfigCategory
	{
		public static TrialShopConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(TrialShopConfig); }
		}

		public override string ConfigFile
		{
			get { return "Shop/TrialShopConfig"; }
		}

		/// <summary>
		/// Instance is written after base.EndInit, so it stays null while the base step runs.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Same layout as TrialTowerShopConfig, except that this type adds IsRandom.
	/// </summary>
	public class TrialShopConfig: PlayShopConfig
	{
		#region Property
		
		/// <summary>
		/// Each overridden getter still calls Initialize, so code that reads Limit through a
		/// PlayShopConfig reference also gets the loaded value.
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
		/// BonusType1 is parsed into ETModel.ItemType by QueryEnum, not stored as a raw int.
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

		/// <summary>
		/// A boolean column read with QueryBoolean. It exists on this shop row but not on
		/// TrialTowerShopConfig.
		/// </summary>
		public bool IsRandom
		{
			get
			{
				Initialize();
				return m_IsRandom;
			}
			protected set
			{
				m_IsRandom = value;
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
		protected bool m_IsRandom;

		public TrialShopConfig()
		{
			// Sets m_HasBonus to true, matching the single bonus triple on this row.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Once m_Initialized is true, no column is re-read and the method returns false.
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
			IsRandom = QueryBoolean("IsRandom");
			
			// All nine fields are assigned before the base call, whose result is returned.
			return base.Initialize();
		}
	}
}
