/*
 * Zone-dan shop row whose fields are read lazily from the base config's queried values. Every
 * property getter first calls Initialize, which fills all nine backing fields at once through the
 * protected setters and then hands off to the base Initialize. A row can therefore be read through
 * any property in any order without an explicit setup call.
 */
using ETModel;

namespace ETHotfix
{
	public class ZoneDanShopConfig : PlayShopConfig
	{
		protected int m_Limit;
		protected int m_SaleCount;
		protected int m_Quality;
		protected int m_CostItem;
		protected int m_CostCount;
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected bool m_IsSelfPurchase;

		/// <summary>
		/// The getter calls Initialize on each read, and the m_Initialized guard keeps the queries
		/// from running again.
		/// </summary>
		public override int Limit
		{
			get
			{
				this.Initialize();
				return this.m_Limit;
			}
			protected set { this.m_Limit = value; }
		}

		public override int SaleCount
		{
			get
			{
				this.Initialize();
				return this.m_SaleCount;
			}
			protected set { this.m_SaleCount = value; }
		}

		public override int Quality
		{
			get
			{
				this.Initialize();
				return this.m_Quality;
			}
			protected set { this.m_Quality = value; }
		}

		public override int CostItem
		{
			get
			{
				this.Initialize();
				return this.m_CostItem;
			}
			protected set { this.m_CostItem = value; }
		}

		public override int CostCount
		{
			get
			{
				this.Initialize();
				return this.m_CostCount;
			}
			protected set { this.m_CostCount = value; }
		}

		public ItemType BonusType1
		{
			get
			{
				this.Initialize();
				return this.m_BonusType1;
			}
			protected set { this.m_BonusType1 = value; }
		}

		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}
			protected set { this.m_BonusNum1 = value; }
		}

		public int BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}
			protected set { this.m_BonusId1 = value; }
		}
		
		public bool IsSelfPurchase
		{
			get
			{
				this.Initialize();
				return this.m_IsSelfPurchase;
			}
			protected set { this.m_IsSelfPurchase = value; }
		}

		/// <summary>
		/// Sets the inherited m_HasBonus flag to true for every zone-dan row.
		/// </summary>
		public ZoneDanShopConfig()
		{
			this.m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without querying when m_Initialized is already set; otherwise it returns
		/// whatever base.Initialize() returns.
		/// </summary>
		public override bool Initialize()
		{
			// Nothing in this method sets m_Initialized, so whether later calls skip the queries
			// depends on base.Initialize().
			if (this.m_Initialized)
			{
				return false;
			}

			// Setters write the fields directly. Reading any of these properties inside this
			// method would call Initialize again before the flag changes.
			this.Limit = base.QueryInt("Limit");
			this.SaleCount = base.QueryInt("SaleCount");
			this.Quality = base.QueryInt("Quality");
			this.CostItem = base.QueryInt("CostItem");
			this.CostCount = base.QueryInt("CostCount");
			this.BonusType1 = base.QueryEnum<ItemType>("BonusType1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.IsSelfPurchase = base.QueryBoolean("IsSelfPurchase");
			return base.Initialize();
		}
	}
}
