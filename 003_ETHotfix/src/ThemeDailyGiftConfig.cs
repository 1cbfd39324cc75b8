/*
 * Connects the ThemeDailyGiftConfig table to its row class, which mixes string and integer
 * columns. The category reports the row type and resource path and becomes the static Instance
 * when EndInit returns. A row is loaded on first use: every getter calls Initialize, which does
 * nothing once m_Initialized is set. Otherwise it makes fourteen typed queries, QueryString for
 * Name, Product and Icon and QueryInt for the rest, then calls base.Initialize. Eight properties
 * override ThemeConfig members; the bonus pairs are specific to this class.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The int-cast enum value must name the same table as ConfigType and ConfigFile.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyGiftConfig)]
	public class ThemeDailyGiftConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until an instance completes EndInit; the last completed EndInit wins.
		/// </summary>
		public static ThemeDailyGiftConfigCategory Instance;
		
		/// <summary>
		/// Type reference checked at compile time.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyGiftConfig);
			}
		}

		/// <summary>
		/// String path that the compiler does not check.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyGiftConfig";
			}
		}

		/// <summary>
		/// Instance is set only after base.EndInit returns, so a throw there leaves it unchanged.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyGiftConfig : ThemeConfig
    {
		/// <summary>
		/// The string fields start as null and the ints as zero until Initialize fills them.
		/// Callers reading the fields directly, not through the getters, can see those defaults.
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
        

        public override int Loops
        {
            get
            {
                Initialize();
                return this.m_Loops;
            }
            protected set
            {
                this.m_Loops = value;
            }
        }
        public override int No
        {
            get
            {
                Initialize();
                return this.m_No;
            }
            protected set
            {
                this.m_No = value;
            }
        }
        /// <summary>
        /// Name, Product and Icon are strings; Reset and Price are ints. All of them, like Loops,
        /// No and Cond, override ThemeConfig members and so can be read polymorphically.
        /// </summary>
        public override string Name
        {
            get
            {
                Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }
        public override int Reset
        {
            get
            {
                Initialize();
                return this.m_Reset;
            }
            protected set
            {
                this.m_Reset = value;
            }
        }
        public override int Cond
        {
            get
            {
                Initialize();
                return this.m_Cond;
            }
            protected set
            {
                this.m_Cond = value;
            }
        }
        public override string Product
        {
            get
            {
                Initialize();
                return this.m_Product;
            }
            protected set
            {
                this.m_Product = value;
            }
        }
        public override int Price
        {
            get
            {
                Initialize();
                return this.m_Price;
            }
            protected set
            {
                this.m_Price = value;
            }
        }
        public override string Icon
        {
            get
            {
                Initialize();
                return this.m_Icon;
            }
            protected set
            {
                this.m_Icon = value;
            }
        }
        /// <summary>
        /// Three id/count bonus pairs matched by suffix number.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return this.m_BonusId1;
            }
            protected set
            {
                this.m_BonusId1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }
            protected set
            {
                this.m_BonusNum1 = value;
            }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }
            protected set
            {
                this.m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }
            protected set
            {
                this.m_BonusNum2 = value;
            }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }
            protected set
            {
                this.m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return this.m_BonusNum3;
            }
            protected set
            {
                this.m_BonusNum3 = value;
            }
        }
        
        
        /// <summary>
        /// Sets the inherited m_HasBonus flag before anything is queried.
        /// </summary>
        public ThemeDailyGiftConfig()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false without work when m_Initialized is set. Otherwise it runs fourteen queries
		/// and returns the result of base.Initialize. A first read of Icon on a new row therefore
		/// also loads every other column.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Each value goes through its setter. A getter read here would call Initialize again,
			// because the flag is still unset.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			// String columns use QueryString and integer columns use QueryInt; a column changing
			// type needs the matching call and field type.
			this.Name = QueryString("Name");
			this.Reset = QueryInt("Reset");
			this.Cond = QueryInt("Cond");
			this.Product = QueryString("Product");
			this.Price = QueryInt("Price");
			this.Icon = QueryString("Icon");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			
            return base.Initialize();
        }
    }
}
