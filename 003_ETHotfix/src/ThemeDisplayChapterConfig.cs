/*
 * Supplies the category and row class for the ThemeDisplayChapterConfig table, built on the
 * chapter-specific base types rather than ThemeConfig. The category reports the row Type and
 * resource path, and after EndInit it is reachable as the static Instance. Each row lazily loads
 * fifteen values of three kinds: ints via QueryInt, Name via QueryString and Repeat via
 * QueryBoolean. Any getter triggers Initialize, which skips the queries once m_Initialized is set
 * and otherwise ends by calling base.Initialize. The nine non-bonus properties override members of
 * ThemeDisplayBaseChapterConfig.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The enum value, cast to int, must identify the same table as ConfigType and ConfigFile.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDisplayChapterConfig)]
	public class ThemeDisplayChapterConfigCategory : ThemeDisplayBaseChapterConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes; each later completed EndInit replaces it.
		/// </summary>
		public static ThemeDisplayChapterConfigCategory Instance;
		
		/// <summary>
		/// Compile-checked row Type.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDisplayChapterConfig);
			}
		}

		/// <summary>
		/// Resource path string, with no compile-time check.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDisplayChapterConfig";
			}
		}

		/// <summary>
		/// Assigned after base.EndInit, so Instance does not change if the base call throws.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDisplayChapterConfig : ThemeDisplayBaseChapterConfig
    {
		/// <summary>
		/// Until Initialize runs, ints read as zero, m_Name as null and m_Repeat as false. These
		/// defaults are indistinguishable from loaded zeros or false when the fields are read
		/// directly.
		/// </summary>
		protected int m_Chapter;
        protected int m_Level;
        protected int m_No;
        protected string m_Name;
        protected int m_Map;
        protected int m_Self;
        protected int m_Enemy;
        protected bool m_Repeat;
        protected int m_Delay;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        

        public override int Chapter
        {
            get
            {
                Initialize();
                return this.m_Chapter;
            }
            protected set
            {
                this.m_Chapter = value;
            }
        }
        public override int Level
        {
            get
            {
                Initialize();
                return this.m_Level;
            }
            protected set
            {
                this.m_Level = value;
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
        public override int Map
        {
            get
            {
                Initialize();
                return this.m_Map;
            }
            protected set
            {
                this.m_Map = value;
            }
        }
        public override int Self
        {
            get
            {
                Initialize();
                return this.m_Self;
            }
            protected set
            {
                this.m_Self = value;
            }
        }
        public override int Enemy
        {
            get
            {
                Initialize();
                return this.m_Enemy;
            }
            protected set
            {
                this.m_Enemy = value;
            }
        }
        /// <summary>
        /// The only bool column. It is read through QueryBoolean, so changing its type means
        /// changing both the field and the query call.
        /// </summary>
        public override bool Repeat
        {
            get
            {
                Initialize();
                return this.m_Repeat;
            }
            protected set
            {
                this.m_Repeat = value;
            }
        }
        public override int Delay
        {
            get
            {
                Initialize();
                return this.m_Delay;
            }
            protected set
            {
                this.m_Delay = value;
            }
        }
        /// <summary>
        /// Bonus data is three id/count pairs joined by suffix 1 to 3. These properties are not
        /// overrides, so reading them needs the concrete type.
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
        /// The inherited m_HasBonus flag is set at construction, before any column is queried.
        /// </summary>
        public ThemeDisplayChapterConfig()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// An initialized row returns false at once. Otherwise fifteen queries run in declaration
		/// order and base.Initialize provides the result. Reading Delay first on a new row still
		/// loads every column.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Values are written through setters because a getter here, with the flag unset, would
			// call Initialize recursively.
			this.Chapter = QueryInt("Chapter");
			this.Level = QueryInt("Level");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Map = QueryInt("Map");
			this.Self = QueryInt("Self");
			this.Enemy = QueryInt("Enemy");
			this.Repeat = QueryBoolean("Repeat");
			this.Delay = QueryInt("Delay");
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
