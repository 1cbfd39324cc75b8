/// <summary>
/// 节日礼包
/// </summary>
namespace ETHotfix
{
    //下面的模块用代码生成器生成，不用手写, Start from here
	/// <summary>
	/// 节日礼包
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfigCategory : ThemeConfigCategory
    {
		/// <summary>
		/// Static handle to the gift category. It stays null until EndInit runs, and a later
		/// EndInit on another instance replaces it.
		/// </summary>
		public static ThemeGiftConfigCategory Instance;

        /// <summary>
        /// Pairs this category, which derives from ThemeConfigCategory rather than the task
        /// category type, with the ThemeGiftConfig row type below.
        /// </summary>
        public override System.Type ConfigType
        {
            get { return typeof (ThemeGiftConfig); }
        }

	    public override string ConfigFile
	    {
		    // Data path without an extension. The numbered gift categories further down differ
		    // from this one only in this suffix and their row type.
		    get { return "Theme/ThemeGiftConfig"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			// Instance is published only after base.EndInit returns, so readers never see the
			// category before the base finishing step has run.
			Instance = this;
	    }
	}

    /// <summary>
    /// Gift row type. It holds fourteen columns, eleven int and three string, and loads them all
    /// lazily through Initialize the first time any property is read.
    /// </summary>
    public class ThemeGiftConfig : ThemeConfig
    {
        /// <summary>
        /// Int fields default to 0 and the string fields (m_Name, m_Product, m_Icon) default to
        /// null until Initialize fills them.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        /// <summary>
        /// Name is a string column. Until the load runs, a subclass reading this protected field
        /// directly gets null, whereas the Name getter first triggers the load.
        /// </summary>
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

        /// <summary>
        /// 循环次数
        /// </summary>
        public override int Loops 
        {
            get
            {
                // Each getter here calls Initialize first, so the first read of Loops, for
                // example, fetches all fourteen columns, not only this one.
                Initialize();
                return this.m_Loops;
            }            
	        protected set { this.m_Loops = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public override int No 
        {
            get
            {
                Initialize();
                return this.m_No;
            }            
	        protected set { this.m_No = value; }
        }
        /// <summary>
        /// 礼包名字
        /// </summary>
        public override string Name 
        {
            get
            {
                // Same lazy pattern for a string: the value returned is whatever QueryString
                // produced during the load.
                Initialize();
                return this.m_Name;
            }            
	        protected set { this.m_Name = value; }
        }
        /// <summary>
        /// 重置时间
        /// </summary>
        public override int Reset 
        {
            get
            {
                Initialize();
                return this.m_Reset;
            }            
	        protected set { this.m_Reset = value; }
        }
        /// <summary>
        /// 类型id
        /// </summary>
        public override int Cond 
        {
            get
            {
                Initialize();
                return this.m_Cond;
            }            
	        protected set { this.m_Cond = value; }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public override string Product 
        {
            get
            {
                Initialize();
                return this.m_Product;
            }            
	        protected set { this.m_Product = value; }
        }
        /// <summary>
        /// 显示价格
        /// </summary>
        public override int Price 
        {
            get
            {
                Initialize();
                return this.m_Price;
            }            
	        protected set { this.m_Price = value; }
        }
        /// <summary>
        /// 图片
        /// </summary>
        public override string Icon 
        {
            // Icon is one of the three columns loaded with QueryString; every other column in this
            // row goes through QueryInt.
            get
            {
                Initialize();
                return this.m_Icon;
            }            
	        protected set { this.m_Icon = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId1 
        {
            // The rewards come as three id and count pairs, BonusId1 with BonusNum1 up to BonusId3
            // with BonusNum3, each loaded from its own column. These six are new members, not
            // overrides, so they are reachable only through this type.
            get
            {
                Initialize();
                return this.m_BonusId1;
            }            
	        protected set { this.m_BonusId1 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum1 
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }            
	        protected set { this.m_BonusNum1 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId2 
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }            
	        protected set { this.m_BonusId2 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum2 
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }            
	        protected set { this.m_BonusNum2 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId3 
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }            
	        protected set { this.m_BonusId3 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum3 
        {
            get
            {
                Initialize();
                return this.m_BonusNum3;
            }            
	        protected set { this.m_BonusNum3 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeGiftConfig()  
        {
	        // m_HasBonus is a base field set before any column is loaded, so it is true whatever
	        // the bonus columns contain.
	        m_HasBonus = true; 
        }
        /// <summary>
        /// Returns false straight away once already initialized; otherwise fills the fourteen
        /// fields and returns base.Initialize's result. The getters ignore this value.
        /// </summary>
        public override bool Initialize()
        {
	        // This class never sets m_Initialized itself, so whether later reads skip the fourteen
	        // lookups depends on base.Initialize setting it.
	        if (m_Initialized)
	        {
	           return false;
	        }
	        // Columns are fetched by name string, and the query method must match the column's
	        // kind: QueryInt for the numeric ones, QueryString for Name, Product and Icon.
	        Loops = base.QueryInt("Loops");
	        No = base.QueryInt("No");
	        // Name is assigned through its protected setter, which writes the field without
	        // calling Initialize again, so the load does not recurse.
	        Name = base.QueryString("Name");
	        Reset = base.QueryInt("Reset");
	        Cond = base.QueryInt("Cond");
	        Product = base.QueryString("Product");
	        Price = base.QueryInt("Price");
	        Icon = base.QueryString("Icon");
	        // Example: on a fresh row, reading BonusNum2 triggers all fourteen lookups in this
	        // order, then base.Initialize, then returns m_BonusNum2.
	        BonusId1 = base.QueryInt("BonusId1");
	        BonusNum1 = base.QueryInt("BonusNum1");
	        BonusId2 = base.QueryInt("BonusId2");
	        BonusNum2 = base.QueryInt("BonusNum2");
	        BonusId3 = base.QueryInt("BonusId3");
	        BonusNum3 = base.QueryInt("BonusNum3");
	        // Base initialization runs after all fourteen fields are set, and its result is what
	        // this method returns.
	        return base.Initialize();
        }     
    }
	/// <summary>
	/// 节日礼包
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_1001Category : ThemeConfigCategory
    {
		/// <summary>
		/// Handle for the 1001 gift category; it stays null until this category's EndInit runs.
		/// </summary>
		public static ThemeGiftConfig_1001Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeGiftConfig_1001); }
        }

	    public override string ConfigFile
	    {
		    // Data path for the 1001 variant; apart from this and the row type, the category
		    // matches ThemeGiftConfigCategory.
		    get { return "Theme/ThemeGiftConfig_1001"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// ThemeGiftConfig_1001 repeats ThemeGiftConfig column for column and shares no code with it,
    /// so changing a column means editing every copy.
    /// </summary>
    public class ThemeGiftConfig_1001 : ThemeConfig
    {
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

        /// <summary>
        /// 循环次数
        /// </summary>
        public override int Loops
        {
            get
            {
                Initialize();
                return this.m_Loops;
            }
            protected set { this.m_Loops = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return this.m_No;
            }
            protected set { this.m_No = value; }
        }
        /// <summary>
        /// 礼包名字
        /// </summary>
        public override string Name
        {
            get
            {
                // Until the lazy load has run, the getter cannot return the default null for this
                // string, because it loads first and then returns.
                Initialize();
                return this.m_Name;
            }
            protected set { this.m_Name = value; }
        }
        /// <summary>
        /// 重置时间
        /// </summary>
        public override int Reset
        {
            get
            {
                Initialize();
                return this.m_Reset;
            }
            protected set { this.m_Reset = value; }
        }
        /// <summary>
        /// 类型id
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return this.m_Cond;
            }
            protected set { this.m_Cond = value; }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public override string Product
        {
            get
            {
                Initialize();
                return this.m_Product;
            }
            protected set { this.m_Product = value; }
        }
        /// <summary>
        /// 显示价格
        /// </summary>
        public override int Price
        {
            get
            {
                Initialize();
                return this.m_Price;
            }
            protected set { this.m_Price = value; }
        }
        /// <summary>
        /// 图片
        /// </summary>
        public override string Icon
        {
            get
            {
                Initialize();
                return this.m_Icon;
            }
            protected set { this.m_Icon = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum3
        {
            get
            {
                Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeGiftConfig_1001()
        {
            // Sets the base bonus flag at construction, independent of the row's three bonus
            // pairs.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Loops = base.QueryInt("Loops");
            No = base.QueryInt("No");
            // The string columns are queried in the same positions as in ThemeGiftConfig,
            // interleaved with the int columns.
            Name = base.QueryString("Name");
            Reset = base.QueryInt("Reset");
            Cond = base.QueryInt("Cond");
            Product = base.QueryString("Product");
            Price = base.QueryInt("Price");
            Icon = base.QueryString("Icon");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // The base step runs once the fourteen 1001 fields are filled, and its result is
            // passed back unchanged.
            return base.Initialize();
        }
    }
	/// <summary>
	/// 节日礼包
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_1002Category : ThemeConfigCategory
    {
		/// <summary>
		/// Handle for the 1002 gift category, replaced by each later EndInit on an instance of this
		/// class.
		/// </summary>
		public static ThemeGiftConfig_1002Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeGiftConfig_1002); }
        }

	    public override string ConfigFile
	    {
		    // Data path for the 1002 variant of the gift rows.
		    get { return "Theme/ThemeGiftConfig_1002"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			// As in the other categories, the handle is assigned only after base.EndInit
			// completes.
			Instance = this;
	    }
	}

    /// <summary>
    /// 1002 row type, with the same fourteen columns, lazy getters and lookup order as the other
    /// gift rows.
    /// </summary>
    public class ThemeGiftConfig_1002 : ThemeConfig
    {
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

        /// <summary>
        /// 循环次数
        /// </summary>
        public override int Loops
        {
            get
            {
                Initialize();
                return this.m_Loops;
            }
            protected set { this.m_Loops = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return this.m_No;
            }
            protected set { this.m_No = value; }
        }
        /// <summary>
        /// 礼包名字
        /// </summary>
        public override string Name
        {
            get
            {
                Initialize();
                return this.m_Name;
            }
            protected set { this.m_Name = value; }
        }
        /// <summary>
        /// 重置时间
        /// </summary>
        public override int Reset
        {
            get
            {
                Initialize();
                return this.m_Reset;
            }
            protected set { this.m_Reset = value; }
        }
        /// <summary>
        /// 类型id
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return this.m_Cond;
            }
            protected set { this.m_Cond = value; }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public override string Product
        {
            get
            {
                Initialize();
                return this.m_Product;
            }
            protected set { this.m_Product = value; }
        }
        /// <summary>
        /// 显示价格
        /// </summary>
        public override int Price
        {
            get
            {
                Initialize();
                return this.m_Price;
            }
            protected set { this.m_Price = value; }
        }
        /// <summary>
        /// 图片
        /// </summary>
        public override string Icon
        {
            get
            {
                Initialize();
                return this.m_Icon;
            }
            protected set { this.m_Icon = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int BonusNum3
        {
            get
            {
                // The last bonus count follows the same rule: first read triggers the full load,
                // later reads return the stored field.
                Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeGiftConfig_1002()
        {
            // The bonus flag is set as each 1002 row is created, before any property is read.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // The fourteen lookups run only while m_Initialized is still false; once the flag is
            // set, the check above returns before reaching them.
            Loops = base.QueryInt("Loops");
            No = base.QueryInt("No");
            Name = base.QueryString("Name");
            Reset = base.QueryInt("Reset");
            Cond = base.QueryInt("Cond");
            Product = base.QueryString("Product");
            Price = base.QueryInt("Price");
            Icon = base.QueryString("Icon");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // The result of base.Initialize becomes this method's result; the already-loaded
            // branch above is the only place that returns a fixed false.
            return base.Initialize();
        }
    }
    //下面的模块用代码生成器生成，不用手写，Only to here.
}
