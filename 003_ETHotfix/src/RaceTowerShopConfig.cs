/*
 * Adds a second shop table on the same PlayShopConfigCategory and PlayShopConfig base. Limit,
 * SaleCount, Quality, CostItem and CostCount override the shop base, so generic shop code can read
 * them without knowing the subclass. MLockType, the single bonus slot and IsRandom are declared
 * only here. Every getter calls Initialize first, and the first such call loads all ten columns.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RaceTowerShopConfigCategory : PlayShopConfigCategory
	{
		/// <summary>
		/// Static and typed to this category; EndInit assigns it only after the base end step.
		/// </summary>
		public static RaceTowerShopConfigCategory Instance;

		public override void EndInit()
		{
			// The base EndInit runs before Instance is set.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RaceTowerShopConfig); } }

        public override string ConfigFile { get { return "Shop/RaceTowerShopConfig"; } }
    }

	public partial class RaceTowerShopConfig : PlayShopConfig
	{
        protected int m_Limit;
        protected int m_SaleCount;
        /// <summary>
        /// MLockType sits between SaleCount and Quality in both declaration and load order, but
        /// unlike its neighbours it is not an override.
        /// </summary>
        protected int m_MLockType;
        protected int m_Quality;
        protected int m_CostItem;
        protected int m_CostCount;
        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        /// <summary>
        /// IsRandom is read with QueryBoolean. Every other column is an int or the ItemType enum.
        /// </summary>
        protected bool m_IsRandom;

        /// <summary>
        /// This is an override, so shop-base callers reading Limit run this row's Initialize before
        /// getting the value.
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

        /// <summary>
        /// Reachable only through a RaceTowerShopConfig reference, because this property does not
        /// override anything on the shop base.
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
        /// The bonus slot is one ItemType, count and id triple, added on this subclass only.
        /// </summary>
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

		/// <summary>
		/// Marks the row as having bonus columns (BonusType1, BonusNum1 and BonusId1).
		/// </summary>
		public RaceTowerShopConfig() 
		{
            m_HasBonus = true;
        }

        /// <summary>
        /// Skips all work when m_Initialized is true. Otherwise it assigns all ten columns through
        /// the protected setters, then returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Limit = base.QueryInt("Limit");
            this.SaleCount = base.QueryInt("SaleCount");
            this.MLockType = base.QueryInt("MLockType");
            this.Quality = base.QueryInt("Quality");
            this.CostItem = base.QueryInt("CostItem");
            this.CostCount = base.QueryInt("CostCount");
            this.BonusType1 = base.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId1 = base.QueryInt("BonusId1");
            this.IsRandom = base.QueryBoolean("IsRandom");

            return base.Initialize();
        }
	}
}
