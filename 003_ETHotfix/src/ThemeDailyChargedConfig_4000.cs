/*
 * Ties the ThemeDailyChargedConfig_4000 table to its row class and exposes the loaded category as
 * a static Instance after EndInit. Rows hold nine integers: Loops, No, Cond and three bonus
 * id/count pairs. Any getter triggers Initialize, which, unless m_Initialized is set, queries
 * every column by name, stores the values through setters, and then calls base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The enum member, cast to int, must match the table that ConfigType and ConfigFile name.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyChargedConfig_4000)]
	public class ThemeDailyChargedConfig_4000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes; replaced by whichever instance completes EndInit last.
		/// </summary>
		public static ThemeDailyChargedConfig_4000Category Instance;
		
		/// <summary>
		/// Compile-checked row Type.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyChargedConfig_4000);
			}
		}

		/// <summary>
		/// Unchecked resource path string.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyChargedConfig_4000";
			}
		}

		/// <summary>
		/// Publishing Instance after base.EndInit means a failure in the base leaves the old
		/// Instance in place.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyChargedConfig_4000 : ThemeConfig
    {
		/// <summary>
		/// Zero until Initialize has run.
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
        /// Three bonus pairs, suffixes 1 to 3.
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
        /// Inherited m_HasBonus is set before any query.
        /// </summary>
        public ThemeDailyChargedConfig_4000()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false when already initialized. Otherwise nine QueryInt calls run, then
		/// base.Initialize supplies the return value.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters avoid re-entering Initialize, which a getter read here would do while the
			// flag is unset.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Cond = QueryInt("Cond");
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
