/*
 * Couples a category with the row type it describes. The category reports the row class and the
 * resource path for theme hero grade data, and stores itself in a static Instance once EndInit
 * runs. Each row property getter triggers Initialize. On its first effective call, Initialize
 * queries fifteen named columns into protected fields and then returns base.Initialize. Later
 * calls return false at the m_Initialized guard.
 */
namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class ThemeHeroGradeConfig_17009Category : ThemeConfigCategory
    {
        /// <summary>
        /// This static field is shared by all callers. It is null before EndInit runs, and it keeps
        /// whichever instance ran EndInit last.
        /// </summary>
        public static ThemeHeroGradeConfig_17009Category Instance;

        /// <summary>
        /// Reports the row class declared below. Both class names and the resource path end in the
        /// same 17009 suffix.
        /// </summary>
        public override System.Type ConfigType
        {
            get
            {
                return typeof(ThemeHeroGradeConfig_17009);
            }
        }

        /// <summary>
        /// The path carries no file extension. The matching suffix is the only tie, in this code,
        /// between the data and these classes.
        /// </summary>
        public override string ConfigFile
        {
            get
            {
                return "Theme/ThemeHeroGradeConfig_17009";
            }
        }

        /// <summary>
        /// base.EndInit runs before Instance is assigned, so code reading Instance during the base
        /// step sees null or an older category.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ThemeHeroGradeConfig_17009 : ThemeConfig
    {
        /// <summary>
        /// The fields hold 0, or null for m_Product, until Initialize runs. Because they are
        /// protected, a subclass can read them without triggering the load.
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
            // Initialize is called before the field is returned, so whichever property is read
            // first loads the whole row. Later reads only pay for the guard check.
            get
            {
                Initialize();
                return m_Loops;
            }
            // This setter is protected and does not call Initialize. That is how Initialize can
            // assign through it without recursing.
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
        /// The bonus ids and counts are new members of this class. They are visible only through
        /// this type, not through a ThemeConfig reference.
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
        /// Sets the inherited m_HasBonus flag for every instance. No column is read at construction
        /// time.
        /// </summary>
        public ThemeHeroGradeConfig_17009()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false without work once m_Initialized is true; otherwise it returns
        /// base.Initialize's result. This class never writes the flag, so whether repeat calls are
        /// skipped rests on ThemeConfig.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized == true)
            {
                return false;
            }

            // Assignments use setters only. Reading a getter here would call Initialize again
            // before the guard flag is set. The fifteen queries are independent, so their order
            // does not matter.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Cond2 = QueryInt("Cond2");
            // Product is the one string column and goes through QueryString.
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

            // Called only once every field is filled.
            return base.Initialize();
        }
    }
}
