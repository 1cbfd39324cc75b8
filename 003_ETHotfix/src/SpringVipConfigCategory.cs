/*
 * Loads the Theme/SpringVipConfig table and defines its row type. The columns and reading order
 * match SpringOutingVipConfig, but the file and class are separate. The category stores itself in
 * a static Instance after base EndInit. Rows read Loops, No, Name, Reset, Cond, Product, Price,
 * Icon and five bonus pairs lazily. Any getter calls Initialize, which fills every field on its
 * first pass and then returns ThemeConfig.Initialize. Once m_Initialized is true, it returns false
 * without rereading.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringVipConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Null until EndInit, then replaced by each instance that completes it.
        /// </summary>
        public static SpringVipConfigCategory Instance;

        public override Type ConfigType => typeof(SpringVipConfig);
        public override string ConfigFile => "Theme/SpringVipConfig";

        public override void EndInit()
        {
			// Runs before Instance is assigned, so the static only ever points at a category whose
			// base EndInit returned.
			base.EndInit();
			Instance = this;
        }
    }

    public class SpringVipConfig : ThemeConfig
    {
		/// <summary>
		/// These fields are filled only by Initialize. Before that they hold defaults, such as 0
		/// for Price and null for Product.
		/// </summary>
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Product;
		protected int m_Price;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_BonusId5;
		protected int m_BonusNum5;
		
		/// <summary>
		/// Every getter calls Initialize first. For example, reading Price on a fresh row loads all
		/// eighteen fields and then returns m_Price. A second read of Price hits the early return
		/// and gives the same value. The protected setters skip Initialize, so the assignments
		/// below do not recurse.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; }}
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; }}
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; }}
		public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; }}
		public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; }}
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; }}
		/// <summary>
		/// Five bonus pairs are declared on this class only. The properties above override
		/// ThemeConfig members and are visible through the base type.
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; }}
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; }}
		public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; }}
		public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; }}

		public SpringVipConfig()
		{
			// Set in the constructor so it is true before any lazy load.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// After the first load, returns false here and the getters serve the stored fields.
			if(m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			// Each slot's id is read, then its amount, for slots 1 to 5 in order.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
            // The first load returns whatever the base Initialize returns.
            return base.Initialize();
        }
    }
}
