/*
 * Loads the Theme/SpringOutingVipConfig table through a category class and defines the row type
 * for its entries. The category publishes itself in a static Instance once base initialization has
 * finished. Each row reads its columns lazily. Any property getter calls Initialize. On the first
 * pass, Initialize copies every column into protected fields through QueryInt and QueryString and
 * then hands off to ThemeConfig.Initialize. After m_Initialized is true, later calls return false
 * without reading the columns again.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Uses the same Config argument as every other category in these files.
    /// </summary>
    [Config(-1073741568)]
    public class SpringOutingVipConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Stays null until EndInit runs. Each EndInit call overwrites it with the instance that
        /// ran, so callers see whichever category finished last.
        /// </summary>
        public static SpringOutingVipConfigCategory Instance;

        /// <summary>
        /// Pairs the category with the row class below, while ConfigFile names the table it reads.
        /// </summary>
        public override Type ConfigType => typeof(SpringOutingVipConfig);
        public override string ConfigFile => "Theme/SpringOutingVipConfig";

        public override void EndInit()
        {
			// base.EndInit runs first, so Instance is only published after the base class has
			// finished. If that call throws, Instance keeps its previous value.
			base.EndInit();
			Instance = this;
        }
    }

    public class SpringOutingVipConfig : ThemeConfig
    {
		/// <summary>
		/// These backing fields are filled by Initialize. A subclass that reads them directly skips
		/// the lazy load and may see defaults, which are 0 for ints and null for strings.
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
		/// Every getter calls Initialize before returning. For example, reading BonusNum3 first
		/// loads all eighteen fields and then returns m_BonusNum3. The setters are protected and do
		/// not call Initialize, which stops the assignments inside Initialize from recursing.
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
		/// The five BonusId/BonusNum pairs exist only on this class. The overrides above can also
		/// be read through a ThemeConfig reference.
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

		public SpringOutingVipConfig()
		{
			// Set in the constructor so the flag is already true before any getter triggers
			// Initialize.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Guards repeat calls. Once m_Initialized is true, the Initialize call in each getter
			// returns false here and the stored fields are served unchanged.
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
			// Each bonus slot reads its id and then its amount, pair by pair from 1 to 5.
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
            // The result of the first load comes from the base class, and the getters ignore it.
            return base.Initialize();
        }
    }
}
