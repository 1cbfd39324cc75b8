/*
 * Defines the row and category types for the boss-rise-battle task tables: an unsuffixed table
 * plus 2060, 3169 and 3180 variants. Each has a category deriving ThemeTaskConfigCategory and a
 * row class deriving ThemeTaskConfig. A category returns its row class from ConfigType and its
 * Theme/ path from ConfigFile, and stores itself in its own static Instance once base.EndInit()
 * has finished. Each row holds No, TaskId, Cond, TaskArg and Reset, which override ThemeTaskConfig
 * members, plus three bonus id/amount pairs. Every getter calls Initialize first, which on its
 * first run reads all eleven columns with QueryInt and then returns base.Initialize().
 */
namespace ETHotfix
{
    /// <summary>
    /// Category for the unsuffixed task table. Its ConfigAttribute argument differs from the one
    /// the rank categories use and is shared by all four task categories in this file.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class BossRiseBattleTaskConfigCategory : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Starts out null and is assigned in EndInit. A later EndInit on another instance of this
		/// class overwrites it.
		/// </summary>
		public static BossRiseBattleTaskConfigCategory Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleTaskConfig); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleTaskConfig";}}
		public override void EndInit()
        {
            // The base setup runs first, so Instance is never assigned before base.EndInit() has
            // completed.
            base.EndInit();
            Instance = this;
        }
    }


    /// <summary>
    /// Because the five task members are overrides, callers holding only a ThemeTaskConfig
    /// reference still trigger the lazy load. The bonus pairs exist only on this concrete type.
    /// </summary>
    public class BossRiseBattleTaskConfig : ThemeTaskConfig
    {
        /// <summary>
        /// Fields keep their default 0 until the first getter call. A subclass reading them
        /// directly skips that load.
        /// </summary>
        protected int m_No;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_TaskArg;

        protected int m_Reset;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Loads first, then returns the field. The Initialize result is discarded, so the getter
        /// behaves the same whether or not the row was already loaded.
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        /// <summary>
        /// TaskId follows the same pattern, reading the "TaskId" column.
        /// </summary>
        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        /// <summary>
        /// Cond and TaskArg come from separate columns and are kept as raw ints. Nothing in this
        /// class interprets or validates either one.
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        public override int TaskArg
        {
            get
            {
                Initialize();
                return m_TaskArg;
            }
            protected set
            {
                m_TaskArg = value;
            }
        }

        /// <summary>
        /// Reset is a plain int from the "Reset" column; this class gives it no further meaning.
        /// </summary>
        public override int Reset
        {
            get
            {
                Initialize();
                return m_Reset;
            }
            protected set
            {
                m_Reset = value;
            }
        }

        /// <summary>
        /// The id and the amount are separate properties. BonusId1 goes with BonusNum1 only through
        /// their names; nothing in the code links them.
        /// </summary>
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

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// Sets the base flag m_HasBonus to true before any load can happen.
        /// </summary>
        public BossRiseBattleTaskConfig() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Skips every query and returns false when m_Initialized is already set. Otherwise it runs
        /// the eleven queries and returns the result of base.Initialize().
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			// The protected setters do not call Initialize, so these assignments cannot recurse. A
			// getter read at this point would recurse, because m_Initialized is unchanged since
			// the check above.
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Called only after every column is stored, so any base logic that runs here sees the
			// filled fields. Its result is passed straight back to the caller.
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 2060 task table, following the same pattern as the unsuffixed one.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class BossRiseBattleTaskConfig_2060Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// An independent static field; it never holds the unsuffixed category's instance.
		/// </summary>
		public static BossRiseBattleTaskConfig_2060Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleTaskConfig_2060); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleTaskConfig_2060";}}
		public override void EndInit()
        {
            base.EndInit();
            // Assigned only after base.EndInit() returns.
            Instance = this;
        }
    }


    /// <summary>
    /// Same eleven columns as BossRiseBattleTaskConfig, but in a separate class. A column added to
    /// one must be added to the other by hand.
    /// </summary>
    public class BossRiseBattleTaskConfig_2060 : ThemeTaskConfig
    {
        protected int m_No;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_TaskArg;

        protected int m_Reset;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Overrides ThemeTaskConfig.No, so base-typed callers also load the row before reading.
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        public override int TaskArg
        {
            get
            {
                Initialize();
                return m_TaskArg;
            }
            protected set
            {
                m_TaskArg = value;
            }
        }

        public override int Reset
        {
            get
            {
                Initialize();
                return m_Reset;
            }
            protected set
            {
                m_Reset = value;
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

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// Rows of the 2060 task table set m_HasBonus to true as well.
        /// </summary>
        public BossRiseBattleTaskConfig_2060() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// For example, a first read of TaskArg on a fresh row runs all eleven queries, so No,
        /// Cond, Reset and the three bonus pairs are filled as well.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 3169 task table, with its own separate Instance.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class BossRiseBattleTaskConfig_3169Category : ThemeTaskConfigCategory
    {
		public static BossRiseBattleTaskConfig_3169Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleTaskConfig_3169); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleTaskConfig_3169";}}
		public override void EndInit()
        {
            base.EndInit();
            // Assigned only after base.EndInit() has completed.
            Instance = this;
        }
    }


    /// <summary>
    /// The row class that BossRiseBattleTaskConfig_3169Category returns from ConfigType.
    /// </summary>
    public class BossRiseBattleTaskConfig_3169 : ThemeTaskConfig
    {
        protected int m_No;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_TaskArg;

        protected int m_Reset;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Same lazy getter as the other task rows; the Initialize result is ignored.
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        public override int TaskArg
        {
            get
            {
                Initialize();
                return m_TaskArg;
            }
            protected set
            {
                m_TaskArg = value;
            }
        }

        public override int Reset
        {
            get
            {
                Initialize();
                return m_Reset;
            }
            protected set
            {
                m_Reset = value;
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

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public BossRiseBattleTaskConfig_3169() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Columns are found by the name strings below. Renaming a property leaves the column it
        /// reads unchanged.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 3180 task table, built like the other three.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class BossRiseBattleTaskConfig_3180Category : ThemeTaskConfigCategory
    {
		public static BossRiseBattleTaskConfig_3180Category Instance;
		public override System.Type ConfigType { get { return typeof(BossRiseBattleTaskConfig_3180); } }
		public override string ConfigFile { get { return "Theme/BossRiseBattleTaskConfig_3180";}}
		public override void EndInit()
        {
            base.EndInit();
            // Published after the base setup, as in the other task categories.
            Instance = this;
        }
    }


    /// <summary>
    /// The row class that BossRiseBattleTaskConfig_3180Category returns from ConfigType.
    /// </summary>
    public class BossRiseBattleTaskConfig_3180 : ThemeTaskConfig
    {
        protected int m_No;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_TaskArg;

        protected int m_Reset;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        public override int TaskArg
        {
            get
            {
                Initialize();
                return m_TaskArg;
            }
            protected set
            {
                m_TaskArg = value;
            }
        }

        public override int Reset
        {
            get
            {
                Initialize();
                return m_Reset;
            }
            protected set
            {
                m_Reset = value;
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

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// Also sets m_HasBonus to true for its rows.
        /// </summary>
        public BossRiseBattleTaskConfig_3180() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Same load rule as the other task rows: false if already loaded, otherwise all eleven
        /// fields are filled and base.Initialize() is returned.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
        }
    }
}
