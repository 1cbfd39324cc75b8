/*
 * Defines a shop category built on PlayShopConfigCategory and a row type built on PlayShopConfig.
 * Five columns override virtual members of the shop base: Limit, SaleCount, Quality, CostItem and
 * CostCount. Code holding a PlayShopConfig reference therefore gets this row's values. The bonus
 * and layout columns exist only on this subclass. Any getter triggers Initialize, which loads all
 * nine columns together.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RaceDrawShopConfigCategory : PlayShopConfigCategory
	{
		/// <summary>
		/// Typed as this subclass and assigned only by the EndInit below.
		/// </summary>
		public static RaceDrawShopConfigCategory Instance;

		public override void EndInit()
		{
			// The base category's EndInit runs before Instance is assigned, so the base step has
			// already completed when this object is published.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RaceDrawShopConfig); } }

        public override string ConfigFile { get { return "Shop/RaceDrawShopConfig"; } }
    }

	public partial class RaceDrawShopConfig : PlayShopConfig
	{
        protected int m_Limit;
        protected int m_SaleCount;
        protected int m_Quality;
        protected int m_CostItem;
        protected int m_CostCount;
        /// <summary>
        /// Stored as the ItemType enum and parsed by QueryEnum rather than QueryInt.
        /// </summary>
        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        protected int m_LayoutWeight;

        /// <summary>
        /// This is an override, so reading Limit through a PlayShopConfig reference lands here and
        /// still triggers this row's Initialize.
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
        /// This is not an override, so BonusType1, BonusNum1 and BonusId1 can only be reached
        /// through a RaceDrawShopConfig-typed reference.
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

		/// <summary>
		/// Sets the bonus flag to true; this row declares a BonusType1/BonusNum1/BonusId1 slot.
		/// </summary>
		public RaceDrawShopConfig() 
		{
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false early when already initialized. Otherwise it assigns all nine columns
        /// through the protected setters and then returns the base Initialize result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Limit = base.QueryInt("Limit");
            this.SaleCount = base.QueryInt("SaleCount");
            this.Quality = base.QueryInt("Quality");
            this.CostItem = base.QueryInt("CostItem");
            this.CostCount = base.QueryInt("CostCount");
            this.BonusType1 = base.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId1 = base.QueryInt("BonusId1");
            this.LayoutWeight = base.QueryInt("LayoutWeight");

            return base.Initialize();
        }
	}
}
