/*
 * Joins a category with its row type. The category reports the row class and the resource path for
 * theme hero grade data, and publishes itself in a static Instance once EndInit runs. Each row
 * property getter calls Initialize. The first effective call loads fifteen named columns through
 * QueryInt and QueryString into protected fields and then returns base.Initialize. Repeat calls
 * stop at the m_Initialized guard.
 */
namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class ThemeHeroGradeConfig_17022Category : ThemeConfigCategory
    {
        /// <summary>
        /// This static field is shared process-wide. It stays null until EndInit runs, and it holds
        /// the last instance whose EndInit ran.
        /// </summary>
        public static ThemeHeroGradeConfig_17022Category Instance;

        /// <summary>
        /// Names the row class declared below. It shares the 17022 suffix with the resource path.
        /// </summary>
        public override System.Type ConfigType
        {
            get
            {
                return typeof(ThemeHeroGradeConfig_17022);
            }
        }

        /// <summary>
        /// The path has no file extension. Its suffix is what ties it to the two classes here.
        /// </summary>
        public override string ConfigFile
        {
            get
            {
                return "Theme/ThemeHeroGradeConfig_17022";
            }
        }

        /// <summary>
        /// The base step completes before Instance is set. Anything reading Instance before this
        /// point gets null or an earlier category.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ThemeHeroGradeConfig_17022 : ThemeConfig
    {
        /// <summary>
        /// The fields are 0, or null for m_Product, until Initialize fills them. Direct reads by
        /// subclasses skip the lazy load.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_Cond2;
        protected string m_Product;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        protected int m_BonusId5;
        protected int m_BonusNum5;

        public override int Loops
        {
            // The getter calls Initialize and then returns the field. Whichever property is read
            // first therefore loads the whole row, and later reads return after the guard check.
            get
            {
                Initialize();
                return m_Loops;
            }
            // This protected setter stores the value without calling Initialize. That keeps
            // assignments inside Initialize from recursing.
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

        public override int Cond2
        {
            get
            {
                Initialize();
                return m_Cond2;
            }
            protected set
            {
                m_Cond2 = value;
            }
        }

        public override string Product
        {
            get
            {
                Initialize();
                return m_Product;
            }
            protected set
            {
                m_Product = value;
            }
        }

        /// <summary>
        /// The bonus pairs are added by this class rather than overridden. Only code holding this
        /// exact type can read them.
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

        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set
            {
                m_BonusId4 = value;
            }
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set
            {
                m_BonusNum4 = value;
            }
        }

        public int BonusId5
        {
            get
            {
                Initialize();
                return m_BonusId5;
            }
            protected set
            {
                m_BonusId5 = value;
            }
        }

        public int BonusNum5
        {
            get
            {
                Initialize();
                return m_BonusNum5;
            }
            protected set
            {
                m_BonusNum5 = value;
            }
        }

        /// <summary>
        /// Sets the inherited m_HasBonus flag on every instance. Loading is left to the first
        /// property read.
        /// </summary>
        public ThemeHeroGradeConfig_17022()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false immediately once m_Initialized is true; otherwise it returns
        /// base.Initialize's result. This class never assigns the flag, so skipping later calls
        /// depends on ThemeConfig.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized == true)
            {
                return false;
            }

            // Assign through setters only. A getter call here would re-enter Initialize before the
            // guard flag is set. The queries do not depend on each other, so any order works.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Cond2 = QueryInt("Cond2");
            // Product is the only column read with QueryString; all others use QueryInt.
            Product = QueryString("Product");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            BonusId5 = QueryInt("BonusId5");
            BonusNum5 = QueryInt("BonusNum5");

            // Reached after all fifteen fields are assigned.
            return base.Initialize();
        }
    }
}
