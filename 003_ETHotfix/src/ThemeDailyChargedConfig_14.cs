/*
 * Links the ThemeDailyChargedConfig_14 table to its row class. The category is registered under an
 * enum value, names its row type and resource path, and publishes itself as a static Instance once
 * EndInit finishes. Each row lazily fills eleven integer fields on first access: Initialize
 * queries the columns by name, stores them through protected setters, and defers to
 * base.Initialize. Loops, No and Cond are overrides visible through ThemeConfig, while the bonus
 * pairs are reachable only on the concrete type.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The enum member is cast to int for the attribute argument. It, ConfigType and ConfigFile
    /// must stay in step when the class is copied for a new table.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyChargedConfig_14)]
	public class ThemeDailyChargedConfig_14Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run on an instance. After that it holds the most recent instance
		/// whose EndInit completed, so a later EndInit call replaces it.
		/// </summary>
		public static ThemeDailyChargedConfig_14Category Instance;
		
		/// <summary>
		/// Returned as a Type object, so a renamed row class is caught at compile time, unlike the
		/// path string below.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyChargedConfig_14);
			}
		}

		/// <summary>
		/// Plain string literal; a typo here is not caught by the compiler.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyChargedConfig_14";
			}
		}

		/// <summary>
		/// Instance is published only after base.EndInit returns. If base.EndInit throws, Instance
		/// keeps its previous value.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyChargedConfig_14 : ThemeConfig
    {
		/// <summary>
		/// All eleven backing fields read as zero until Initialize has stored the queried values.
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
        /// Four numbered BonusId/BonusNum pairs; consumers match an id to its count by the shared
        /// suffix.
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
        /// Marks the row as carrying bonuses through the inherited m_HasBonus flag, before any
        /// query runs.
        /// </summary>
        public ThemeDailyChargedConfig_14()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Already-initialized rows return false with no queries. Otherwise the eleven column reads
		/// run and the result of base.Initialize is returned; getters ignore that result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Written via setters, since calling a getter here before the flag is set would
			// re-enter Initialize.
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
