/// <summary>
/// 机动英雄15个任务
/// </summary>
namespace ETHotfix
{
    //下面的模块用代码生成器生成，不用手写, Start from here
    public class ThemeFreeHeroTaskConfig : ThemeTaskConfig
    {
        /// <summary>
        /// Backing fields for the row's seven columns. They keep their C# defaults (0) until
        /// Initialize copies the loaded values in, and each getter below calls Initialize before it
        /// reads its field.
        /// </summary>
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
        /// </summary>
        public override int No 
        {
            // Reading any property of this class first runs Initialize. So the first read of No,
            // for example, loads all seven columns at once, not just this one.
            get
            {
                Initialize();
                return this.m_No;
            }            
	        // Initialize assigns through this protected setter, which writes the field directly
	        // and does not call Initialize, so loading does not recurse into itself.
	        protected set { this.m_No = value; }
        }
        /// <summary>
        /// TaskId
        /// </summary>
        public override int TaskId 
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }            
	        protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
        /// </summary>
        public override int Cond 
        {
            // Cond is stored as a plain int taken from the "Cond" column; this class does not look
            // it up in any other table itself.
            get
            {
                Initialize();
                return this.m_Cond;
            }            
	        protected set { this.m_Cond = value; }
        }
        /// <summary>
        /// 进度值
        /// </summary>
        public override int TaskArg 
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }            
	        protected set { this.m_TaskArg = value; }
        }
        /// <summary>
        /// 奖励物品
        /// </summary>
        public int BonusId1 
        {
            // BonusId1, BonusNum1 and Seed1 are not overrides, unlike No, TaskId, Cond and
            // TaskArg. Code holding only a ThemeTaskConfig reference therefore cannot reach these
            // three without casting to this type.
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1 
        {
            get
            {
                // Example: on a fresh instance, reading Seed1 calls Initialize, which runs seven
                // QueryInt lookups, fills every field and then calls base.Initialize; only after
                // that is m_Seed1 returned.
                Initialize();
                return this.m_Seed1;
            }            
	        protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig()  
        {
	        // m_HasBonus is a base field set in the constructor, before any column is loaded, so
	        // it is already true even if Initialize never runs.
	        m_HasBonus = true; 
        }
        /// <summary>
        /// The result follows one of two paths: false straight away when m_Initialized is already
        /// set, otherwise whatever base.Initialize returns after the fields are filled. The
        /// property getters ignore this result.
        /// </summary>
        public override bool Initialize()
        {
	        // This class never sets m_Initialized itself. Whether later reads skip the seven
	        // lookups therefore depends on the flag being set by base.Initialize.
	        if (m_Initialized)
	        {
	           return false;
	        }
	        // Each column is fetched by its name string, so these strings must match the column
	        // names in the data; renaming a property does not change what is queried.
	        No = base.QueryInt("No");
	        TaskId = base.QueryInt("TaskId");
	        Cond = base.QueryInt("Cond");
	        TaskArg = base.QueryInt("TaskArg");
	        BonusId1 = base.QueryInt("BonusId1");
	        BonusNum1 = base.QueryInt("BonusNum1");
	        // The order of these seven assignments has no effect on the result, because each one
	        // writes only its own field and none of them reads another.
	        Seed1 = base.QueryInt("Seed1");
	        // Base initialization runs last, once all seven fields already hold the row's values.
	        // Its return value becomes the return value of this method.
	        return base.Initialize();
        }     
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_05Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Static handle to the category. It stays null until EndInit runs, and each later EndInit
		/// on another instance of this class replaces it.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_05Category Instance;

        /// <summary>
        /// Pairs this category with its row type, ThemeFreeHeroTaskConfig_05, whose lazy getters
        /// are defined below.
        /// </summary>
        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_05); }
        }

	    /// <summary>
	    /// Path of the data this category reads, given as a folder and a name without an extension.
	    /// The numbered categories in this file differ from one another only in this suffix and in
	    /// their row type.
	    /// </summary>
	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_05"; }
	    }

	    /// <summary>
	    /// Publishing the category in EndInit, rather than in a constructor, keeps Instance null
	    /// while the base is still setting the category up.
	    /// </summary>
	    public override void EndInit()
	    {
	        base.EndInit();
			// Instance is assigned only after base.EndInit returns, so anyone reading Instance
			// sees a category whose base finishing step has already run. If base.EndInit throws,
			// Instance is left unchanged.
			Instance = this;
	    }
	}

    /// <summary>
    /// ThemeFreeHeroTaskConfig_05 repeats ThemeFreeHeroTaskConfig field for field, and the two
    /// types share no code. A change to one column has to be repeated in every numbered copy in
    /// this file.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_05 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
        /// </summary>
        public override int No
        {
            get
            {
                // Example: reading No on a fresh _05 row runs the full load; if base.Initialize
                // then sets m_Initialized, the next read of TaskId goes straight to its field.
                Initialize();
                return this.m_No;
            }
            protected set { this.m_No = value; }
        }
        /// <summary>
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_05()
        {
            // As in the other row types, the bonus flag is turned on at construction time and is
            // independent of the row's BonusId1 and BonusNum1 values.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            // A false result here means "already loaded", not failure. On a fresh instance the
            // method returns base.Initialize's result instead, so false on its own is not an error
            // signal.
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_06Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Separate static handle for the _06 category. Each numbered category publishes its own
		/// Instance, so setting one leaves the others untouched.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_06Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_06); }
        }

	    public override string ConfigFile
	    {
		    // Only this path and the row type returned by ConfigType distinguish this category
		    // from the _05 one above.
		    get { return "Theme/ThemeFreeHeroTaskConfig_06"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			// As above, the handle is assigned after the base finishing step, never before.
			Instance = this;
	    }
	}

    /// <summary>
    /// The _06 row type has the same seven int columns, the same lazy getters and the same
    /// initialization order as the _05 type.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_06 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_06()
        {
            // Set before Initialize and left unchanged by it, so the flag does not depend on the
            // row's data.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // The column names queried here are identical to those in the other task row types;
            // all of them read the same seven columns from their own data files.
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_11Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _11 category; it stays null until this category's EndInit has run.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_11Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_11); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_11"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    public class ThemeFreeHeroTaskConfig_11 : ThemeTaskConfig
    {
        /// <summary>
        /// Fields for the _11 rows. Like the other copies, they are protected, so subclasses can
        /// read them directly without triggering the lazy load, and they then see 0 if Initialize
        /// has not run yet.
        /// </summary>
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_11()
        {
            // Sets the base bonus flag for each _11 row as soon as it is created.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // The lookups happen only on the path where m_Initialized is still false. Any later
            // call stops at the check above.
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_12Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _12 category, replaced each time EndInit runs on an instance of this
		/// class.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_12Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_12); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_12"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// The _12 rows mirror the other task rows. Properties overridden from ThemeTaskConfig resolve
    /// to these lazily loaded fields through a base-typed reference as well.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_12 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_12()
        {
            // Runs before any property is read, so the flag never waits on the lazy load.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            // The base step comes after the seven assignments here too, so the fields are filled
            // before the base's own initialization runs.
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_13Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _13 category, set only once base.EndInit has completed.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_13Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_13); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_13"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// _13 row type, the same shape as the other task rows. Its public getters never return a value
    /// without first attempting the load.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_13 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_13()
        {
            // The bonus flag is fixed at construction time for each _13 row.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            // The result of the base step is passed through unchanged; only the
            // already-initialized branch above returns a fixed false.
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_14Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _14 category; it is null before EndInit runs.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_14Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_14); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_14"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// _14 row type. Its seven columns are loaded together on the first read of any one of them.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_14 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_14()
        {
            // Sets the base bonus flag as each _14 row is created.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_15Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _15 category, assigned at the end of EndInit.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_15Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_15); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_15"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// _15 row type, matching the other task copies in its columns and lookup order.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_15 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_15()
        {
            // The constructor does not touch the column fields; they stay 0 until the first
            // property read.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            // The seven assignments above run before the base step, the same as in every other
            // task row.
            return base.Initialize();
        }
    }
	/// <summary>
	/// 机动英雄15个任务
	/// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeFreeHeroTaskConfig_16Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Handle for the _16 category; each EndInit on an instance of this class overwrites it.
		/// </summary>
		public static ThemeFreeHeroTaskConfig_16Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeFreeHeroTaskConfig_16); }
        }

	    public override string ConfigFile
	    {
		    get { return "Theme/ThemeFreeHeroTaskConfig_16"; }
	    }

	    public override void EndInit()
	    {
	        base.EndInit();
			Instance = this;
	    }
	}

    /// <summary>
    /// _16 row type. As with the others, none of its getters can be read without going through
    /// Initialize.
    /// </summary>
    public class ThemeFreeHeroTaskConfig_16 : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_Seed1;

        /// <summary>
        /// 奖励p:序号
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
        /// TaskId
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return this.m_TaskId;
            }
            protected set { this.m_TaskId = value; }
        }
        /// <summary>
        /// 条件配置表的ID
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
        /// 进度值
        /// </summary>
        public override int TaskArg
        {
            get
            {
                Initialize();
                return this.m_TaskArg;
            }
            protected set { this.m_TaskArg = value; }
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
        /// 从库存中获取的数量
        /// </summary>
        public int Seed1
        {
            get
            {
                Initialize();
                return this.m_Seed1;
            }
            protected set { this.m_Seed1 = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ThemeFreeHeroTaskConfig_16()
        {
            // The bonus flag is set at construction, ahead of any column load.
            m_HasBonus = true;
        }
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            Seed1 = base.QueryInt("Seed1");
            // After the seven _16 columns are stored, the base step's result is returned as this
            // method's result.
            return base.Initialize();
        }
    }
    //下面的模块用代码生成器生成，不用手写，Only to here.
}
