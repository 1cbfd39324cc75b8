/*
 * Holds one row of a theme hero grade table and loads that row lazily. Every public getter calls
 * Initialize before it returns a field. Only the first effective call does any work: it reads each
 * column by name through the inherited QueryInt and QueryString helpers, stores the values in
 * protected fields, and then defers to base.Initialize. Loops, No, Cond, Cond2 and Product
 * override ThemeConfig members. The five BonusId/BonusNum pairs exist only on this type.
 */
namespace ETHotfix
{
    public class ThemeHeroGradeConfig_1126 : ThemeConfig
    {
        /// <summary>
        /// The fields hold 0, or null for m_Product, until Initialize fills them. Because they are
        /// protected, a subclass can read them directly, and doing so skips the lazy load that the
        /// properties perform.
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
            // Every getter has this shape. It calls Initialize and then returns the field, so a
            // caller never sees a value before the columns have been queried.
            get
            {
                Initialize();
                return m_Loops;
            }
            // Setters are protected and write the field without calling Initialize. That is why
            // Initialize can assign through them without re-entering itself.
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
        /// BonusId1 to BonusId5 and BonusNum1 to BonusNum5 are new members, not overrides. They can
        /// only be reached through this type, never through a ThemeConfig reference.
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
        /// Sets the inherited m_HasBonus flag on every instance. Nothing is queried here; loading
        /// waits for the first property read.
        /// </summary>
        public ThemeHeroGradeConfig_1126()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false without doing any work once m_Initialized is true. Otherwise it returns
        /// whatever base.Initialize returns. This class never assigns m_Initialized, so whether
        /// later calls skip the queries depends on ThemeConfig.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized == true)
            {
                return false;
            }

            // These assignments go through setters, never getters. Reading a getter here would
            // call Initialize again before the guard flag is set. None of the fifteen queries
            // reads another field, so their order does not matter.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Cond2 = QueryInt("Cond2");
            // Product is the only string column, so it uses QueryString; every other column goes
            // through QueryInt.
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

            // Runs only after all fifteen fields are assigned, and its result becomes the result
            // of the first call.
            return base.Initialize();
        }
    }
}
