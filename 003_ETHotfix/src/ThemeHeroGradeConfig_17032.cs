/*
 * Links a category to its row type. The category reports the row class and the resource path for
 * theme hero grade data, and assigns itself to a static Instance once EndInit runs. Each row
 * property getter calls Initialize. The first effective call fills fifteen protected fields from
 * named columns via QueryInt and QueryString and then returns base.Initialize. Subsequent calls
 * return false at the m_Initialized guard.
 */
namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class ThemeHeroGradeConfig_17032Category : ThemeConfigCategory
    {
        /// <summary>
        /// This static field is shared. It is null until EndInit runs, and a later EndInit on
        /// another instance replaces it.
        /// </summary>
        public static ThemeHeroGradeConfig_17032Category Instance;

        /// <summary>
        /// Reports the row class declared below. The matching 17032 suffix ties it to the resource
        /// path.
        /// </summary>
        public override System.Type ConfigType
        {
            get
            {
                return typeof(ThemeHeroGradeConfig_17032);
            }
        }

        /// <summary>
        /// The path is given without an extension. Its suffix matches both class names here.
        /// </summary>
        public override string ConfigFile
        {
            get
            {
                return "Theme/ThemeHeroGradeConfig_17032";
            }
        }

        /// <summary>
        /// base.EndInit runs first, so Instance becomes this category only after the base work is
        /// done. Earlier readers see null or an older value.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ThemeHeroGradeConfig_17032 : ThemeConfig
    {
        /// <summary>
        /// The fields are 0, or null for m_Product, until loaded. Subclasses reading them directly
        /// bypass Initialize.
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
            // The Initialize call makes any first property read load the entire row. After that,
            // each read costs only the guard check.
            get
            {
                Initialize();
                return m_Loops;
            }
            // This protected setter writes the field directly and never triggers Initialize. That
            // is what keeps the loading assignments from recursing.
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
        /// The bonus pairs are declared here, not overridden. They are not reachable through a
        /// ThemeConfig reference.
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
        /// Sets the inherited m_HasBonus flag for every instance. Columns are read lazily, not
        /// here.
        /// </summary>
        public ThemeHeroGradeConfig_17032()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false at once when m_Initialized is true; otherwise it returns whatever
        /// base.Initialize returns. The flag is not set anywhere in this class, so repeat skipping
        /// is up to ThemeConfig.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized == true)
            {
                return false;
            }

            // Only setters are used here. Reading through a getter would call Initialize again
            // before the flag changes. The fifteen independent queries can run in any order.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Cond2 = QueryInt("Cond2");
            // Product uses QueryString; every other column is an int.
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

            // Runs only once all fields hold their queried values.
            return base.Initialize();
        }
    }
}
