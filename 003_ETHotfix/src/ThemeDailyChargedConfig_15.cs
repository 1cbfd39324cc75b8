/*
 * Pairs a category for the ThemeDailyChargedConfig_15 table with its row class. The category
 * reports the row type and resource path, and after EndInit stores itself in the static Instance.
 * Each row holds eleven integers that are filled lazily, because every getter calls Initialize
 * first. Initialize skips all work once m_Initialized is set; otherwise it queries each column by
 * name, stores the value through a protected setter, and finishes with base.Initialize. Only
 * Loops, No and Cond override base members.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Enum value cast to int; keep it matched to ConfigType and ConfigFile when duplicating this
    /// class for another table.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDailyChargedConfig_15)]
	public class ThemeDailyChargedConfig_15Category : ThemeConfigCategory
	{
		/// <summary>
		/// Static handle that stays null until an instance finishes EndInit; each later completed
		/// EndInit overwrites it.
		/// </summary>
		public static ThemeDailyChargedConfig_15Category Instance;
		
		/// <summary>
		/// Compile-checked Type naming the rows this category describes.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDailyChargedConfig_15);
			}
		}

		/// <summary>
		/// Resource path as an unchecked string, so it must be kept consistent with the row class
		/// by hand.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDailyChargedConfig_15";
			}
		}

		/// <summary>
		/// base.EndInit comes first, so Instance is never assigned a category whose base EndInit
		/// has not returned.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDailyChargedConfig_15 : ThemeConfig
    {
		/// <summary>
		/// Fields stay zero until the first Initialize run copies the column values in.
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
        /// Bonus data comes as four id/count pairs joined by suffix number, 1 through 4.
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
        /// Sets the inherited m_HasBonus flag at construction, ahead of any column read.
        /// </summary>
        public ThemeDailyChargedConfig_15()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// A true m_Initialized makes this return false immediately. Otherwise all eleven queries
		/// run in order and base.Initialize decides the return value.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Values are stored through setters, which do not call Initialize, so no re-entry
			// occurs while the flag is still unset.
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
