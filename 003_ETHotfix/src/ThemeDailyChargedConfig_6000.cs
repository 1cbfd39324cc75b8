/*
 * Binds the ThemeDailyChargedConfig_6000 table to its row class. The category reports the row Type
 * and resource path and stores itself in the static Instance once EndInit returns. Each row lazily
 * loads nine integers: any getter calls Initialize, which returns early if m_Initialized is set.
 * Otherwise it reads Loops, No, Cond and three bonus pairs by column name before calling
 * base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Change the int-cast enum value together with ConfigType and ConfigFile.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyChargedConfig_6000)]
	public class ThemeDailyChargedConfig_6000Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null before the first completed EndInit; later completions overwrite it.
		/// </summary>
		public static ThemeDailyChargedConfig_6000Category Instance;
		
		/// <summary>
		/// Compile-checked reference to the row class.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyChargedConfig_6000);
			}
		}

		/// <summary>
		/// Path literal, not checked by the compiler.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyChargedConfig_6000";
			}
		}

		/// <summary>
		/// The base finishes before Instance is set, so a throw in base.EndInit keeps the prior
		/// value.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyChargedConfig_6000 : ThemeConfig
    {
		/// <summary>
		/// Fields hold zero until loaded.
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
        /// Bonus ids pair with counts by matching suffix, 1 through 3.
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
        /// Sets the inherited m_HasBonus before any column is read.
        /// </summary>
        public ThemeDailyChargedConfig_6000()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Already initialized returns false. Otherwise nine queries run and the result of
		/// base.Initialize is returned.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Stored through setters so Initialize is not re-entered.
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
