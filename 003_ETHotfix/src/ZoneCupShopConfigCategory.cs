/*
 * Pairs a cup shop table with its item type. ZoneCupShopConfigCategory extends
 * PlayShopConfigCategory, reads "Shop/ZoneCupShopConfig", and sets the static Instance once
 * base.EndInit has run. Each ZoneCupShopConfig row reads ten columns of mixed types on its first
 * getter call: ints through QueryInt, the reward kind as an ItemType through QueryEnum, and
 * IsSelfPurchase through QueryBoolean.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class ZoneCupShopConfigCategory : PlayShopConfigCategory
	{
		public static ZoneCupShopConfigCategory Instance;
		
		public override Type ConfigType { get { return typeof(ZoneCupShopConfig); }}

        public override string ConfigFile { get { return "Shop/ZoneCupShopConfig"; }}
		
		/// <summary>
		/// Instance is set after base.EndInit, so it is assigned only when base loading returns
		/// normally.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	/// <summary>
	/// Limit, SaleCount, Quality, CostItem, CostCount and Sort override PlayShopConfig properties.
	/// BonusType1, BonusNum1, BonusId1 and IsSelfPurchase are declared only here.
	/// </summary>
	public class ZoneCupShopConfig : PlayShopConfig 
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

		protected int m_Sort;

        public override int Limit { get { Initialize(); return m_Limit; } protected set { this.m_Limit = value; }}

        public override int SaleCount { get { Initialize(); return m_SaleCount; } protected set { this.m_SaleCount = value; }}

        public override int Quality { get { Initialize(); return m_Quality; } protected set { this.m_Quality = value; }}

        public override int CostItem { get { Initialize(); return m_CostItem; } protected set { this.m_CostItem = value; }}

        public override int CostCount { get { Initialize(); return m_CostCount; } protected set { this.m_CostCount = value; }}

        /// <summary>
        /// The type is the ItemType enum rather than an int, parsed from the BonusType1 column
        /// during Initialize.
        /// </summary>
        public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { this.m_BonusType1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}
		
        public bool IsSelfPurchase { get { Initialize(); return m_IsSelfPurchase; } protected set { this.m_IsSelfPurchase = value; }}

        public override int Sort { get { Initialize(); return m_Sort; } protected set { this.m_Sort = value; }}


        public ZoneCupShopConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// Setters bypass Initialize, so these assignments do not recurse. Columns are read in the
        /// order listed, with BonusType1 parsed by QueryEnum&lt;ItemType&gt; and IsSelfPurchase by
        /// QueryBoolean. Example: for a row with CostCount 100, the first read of CostCount runs
        /// all ten queries and returns 100, and later reads return the field while m_Initialized is
        /// set.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.Limit = QueryInt("Limit");
            this.SaleCount = QueryInt("SaleCount");
            this.Quality = QueryInt("Quality");
            this.CostItem = QueryInt("CostItem");
            this.CostCount = QueryInt("CostCount");
            this.BonusType1 = QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId1 = QueryInt("BonusId1");
            this.IsSelfPurchase = QueryBoolean("IsSelfPurchase");
            this.Sort = QueryInt("Sort");
            return base.Initialize();
        }
	}
}
