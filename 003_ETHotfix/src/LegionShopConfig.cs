/*
 * Loads legion shop items from Shop/LegionShopConfig. The category extends PlayShopConfigCategory
 * and the row extends PlayShopConfig, overriding Limit, SaleCount, Quality, CostItem and CostCount
 * so code typed as the shared shop classes reads these values. The row adds one typed reward, a
 * LayoutWeight and an IsSelfPurchase flag. Instance is set after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionShopConfigCategory: PlayShopConfigCategory
	{
		public static LegionShopConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionShopConfig); }
				
		}
		
		public override string ConfigFile
		{
			// Unlike the other tables here, this one lives under the Shop folder.
			get { return "Shop/LegionShopConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionShopConfigCategory.Instance = this;
		}
	}

	public class LegionShopConfig : PlayShopConfig
	{
		protected int m_Limit;

		protected int m_SaleCount;

		protected int m_Quality;

		protected int m_CostItem;

		protected int m_CostCount;

		protected ItemType m_BonusType1;

		protected int m_BonusNum1;

		protected int m_BonusId1;

		protected int m_LayoutWeight;

		protected bool m_IsSelfPurchase;

		/// <summary>
		/// Each of the five overrides still calls Initialize, so access through a PlayShopConfig
		/// reference loads the row too.
		/// </summary>
		public override int Limit { get{ Initialize(); return m_Limit; } protected set {m_Limit = value;} }

		public override int SaleCount { get{ Initialize(); return m_SaleCount; } protected set {m_SaleCount = value;} }

		public override int Quality { get{ Initialize(); return m_Quality; } protected set {m_Quality = value;} }

		public override int CostItem { get{ Initialize(); return m_CostItem; } protected set {m_CostItem = value;} }

		public override int CostCount { get{ Initialize(); return m_CostCount; } protected set {m_CostCount = value;} }

		public ItemType BonusType1 { get{ Initialize(); return m_BonusType1; } protected set {m_BonusType1 = value;} }

		public int BonusNum1 { get{ Initialize(); return m_BonusNum1; } protected set {m_BonusNum1 = value;} }

		public int BonusId1 { get{ Initialize(); return m_BonusId1; } protected set {m_BonusId1 = value;} }

		public int LayoutWeight { get{ Initialize(); return m_LayoutWeight; } protected set {m_LayoutWeight = value;} }

		public bool IsSelfPurchase { get{ Initialize(); return m_IsSelfPurchase; } protected set {m_IsSelfPurchase = value;} }

		public LegionShopConfig()
		{
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// The overridden shop fields are read first, then the reward type, count and id,
			// LayoutWeight, and finally IsSelfPurchase via QueryBoolean.
			this.Limit = this.QueryInt("Limit");
			this.SaleCount = this.QueryInt("SaleCount");
			this.Quality = this.QueryInt("Quality");
			this.CostItem = this.QueryInt("CostItem");
			this.CostCount = this.QueryInt("CostCount");
			this.BonusType1 = this.QueryEnum<ItemType>("BonusType1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.LayoutWeight = this.QueryInt("LayoutWeight");
			this.IsSelfPurchase = this.QueryBoolean("IsSelfPurchase");
			return base.Initialize();
		}
	}
}
