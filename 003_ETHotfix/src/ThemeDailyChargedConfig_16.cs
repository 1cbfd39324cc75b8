/*
 * Defines the category and row class for the ThemeDailyChargedConfig_16 table. The category
 * supplies the row Type and resource path to its base, and after EndInit it becomes reachable
 * through the static Instance. A row defers loading until any getter is read: Initialize then
 * queries eleven integer columns by name, writes them through protected setters, and calls
 * base.Initialize. The m_Initialized check decides whether a later read repeats the queries.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The int-cast enum value, ConfigType and ConfigFile together identify one table and must be
    /// changed together.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyChargedConfig_16)]
	public class ThemeDailyChargedConfig_16Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null before any EndInit completes; afterwards it is the instance whose EndInit finished
		/// most recently.
		/// </summary>
		public static ThemeDailyChargedConfig_16Category Instance;
		
		/// <summary>
		/// The Type is compile-checked, so renaming the row class without updating it fails to
		/// build.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyChargedConfig_16);
			}
		}

		/// <summary>
		/// String path with no compile-time check.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyChargedConfig_16";
			}
		}

		/// <summary>
		/// Instance is assigned after base.EndInit, so a throw in the base leaves the previous
		/// Instance in place.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyChargedConfig_16 : ThemeConfig
    {
		/// <summary>
		/// Eleven backing fields at int default zero until loaded.
		/// </summary>
		protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        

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
        /// <summary>
        /// Numbered pairs BonusIdN and BonusNumN, with N from 1 to 4, each read from the same-named
        /// column.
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
        public int BonusId4
        {
            get
            {
                Initialize();
                return this.m_BonusId4;
            }
            protected set
            {
                this.m_BonusId4 = value;
            }
        }
        public int BonusNum4
        {
            get
            {
                Initialize();
                return this.m_BonusNum4;
            }
            protected set
            {
                this.m_BonusNum4 = value;
            }
        }
        
        
        /// <summary>
        /// The inherited m_HasBonus flag is set when the row is constructed, before any query.
        /// </summary>
        public ThemeDailyChargedConfig_16()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false without side effects once initialized. Otherwise it performs eleven
		/// QueryInt calls and returns the result of base.Initialize. The first getter read on a new
		/// row pays for the whole row.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters rather than getters are used, because a getter here would call Initialize
			// again while the flag is unset.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Cond = QueryInt("Cond");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			
            return base.Initialize();
        }
    }
}
