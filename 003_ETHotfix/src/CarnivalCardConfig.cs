/*
 * Defines the carnival card tables. There are categories for the base card table and its 98
 * variant, each paired with a ThemeConfig row class, plus a rank category deriving from
 * RankGroupBonusConfigCategory. Each category returns its row class and Theme/ path, and assigns
 * its static Instance after base.EndInit() has finished. Card rows hold Loops, No and Cond, which
 * override ThemeConfig members, plus one bonus id/amount pair. All of these are filled by the
 * first Initialize call that any getter triggers.
 */
namespace ETHotfix
{
    /// <summary>
    /// Shares its ConfigAttribute argument with the task categories, not with the rank category at
    /// the end of this file.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class CarnivalCardConfigCategory : ThemeConfigCategory
    {
		public static CarnivalCardConfigCategory Instance;
		public override System.Type ConfigType { get { return typeof(CarnivalCardConfig); } }
		public override string ConfigFile { get { return "Theme/CarnivalCardConfig";}}
		public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }


    /// <summary>
    /// Unlike the boss-rise rows, a card row carries only a single bonus pair, BonusId1 and
    /// BonusNum1.
    /// </summary>
    public class CarnivalCardConfig : ThemeConfig
    {
        protected int m_Loops;

        protected int m_No;

        protected int m_Cond;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        /// <summary>
        /// Overrides ThemeConfig.Loops, so base-typed callers also get the lazy load before the
        /// value is returned.
        /// </summary>
        public override int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set
            {
                m_Loops = value;
            }
        }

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

        /// <summary>
        /// Sets m_HasBonus to true before any property is read.
        /// </summary>
        public CarnivalCardConfig() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// Returns false without querying once m_Initialized is set. Otherwise it reads the five
        /// columns and returns base.Initialize().
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Category for the 98 variant. Its Instance is separate from
    /// CarnivalCardConfigCategory.Instance.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class CarnivalCardConfig_98Category : ThemeConfigCategory
    {
		public static CarnivalCardConfig_98Category Instance;
		public override System.Type ConfigType { get { return typeof(CarnivalCardConfig_98); } }
		public override string ConfigFile { get { return "Theme/CarnivalCardConfig_98";}}
		public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }


    /// <summary>
    /// Same five columns as CarnivalCardConfig but in a separate class, so column edits must be
    /// repeated in both.
    /// </summary>
    public class CarnivalCardConfig_98 : ThemeConfig
    {
        protected int m_Loops;

        protected int m_No;

        protected int m_Cond;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        public override int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set
            {
                m_Loops = value;
            }
        }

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

        public CarnivalCardConfig_98() 
        {
			m_HasBonus = true;
		}
        
        /// <summary>
        /// For example, a first read of Cond on a fresh row also fills Loops, No and the bonus
        /// pair.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
        }
    }
    /// <summary>
    /// Rank category for the carnival card table. It carries the same ConfigAttribute argument as
    /// the boss-rise rank categories, and points ConfigType at CarnivalCardRankConfig with the path
    /// Theme/CarnivalCardRankConfig.
    /// </summary>
    [ETModel.ConfigAttribute(1073742080)]
    public class CarnivalCardRankConfigCategory : RankGroupBonusConfigCategory
    {
		public static CarnivalCardRankConfigCategory Instance;
		public override System.Type ConfigType { get { return typeof(CarnivalCardRankConfig); } }
		public override string ConfigFile { get { return "Theme/CarnivalCardRankConfig";}}
		public override void EndInit()
        {
            base.EndInit();
            // Assigned after the base setup, as in every other category here.
            Instance = this;
        }
    }
}
