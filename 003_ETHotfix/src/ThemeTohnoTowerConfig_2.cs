/*
 * Defines a second theme tower table that mirrors the first one's layout. Its category ties its
 * own record type to a separate data file and publishes itself through a static Instance after
 * EndInit. Records expose fourteen lazily loaded columns: loops, number, condition, level, two
 * opening types with integer lists, and three reward id/count pairs. Any getter triggers
 * Initialize, which reads every column by name in one pass. The record derives from ThemeConfig
 * and overrides only Loops, No and Cond.
 */
namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class ThemeTohnoTowerConfig_2Category : ThemeConfigCategory
    {
        /// <summary>
        /// Null before EndInit; whichever category object completes loading last is the one kept.
        /// </summary>
        public static ThemeTohnoTowerConfig_2Category Instance;
        public override System.Type ConfigType
        {
            get { return typeof(ThemeTohnoTowerConfig_2); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeTohnoTowerConfig_2"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            // Assigned only after base.EndInit returns, so a failed base step does not replace the
            // previous value.
            Instance = this;
        }
    }

    public class ThemeTohnoTowerConfig_2 : ThemeConfig
    {
        protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_Level;
        protected int m_StarType2;
        /// <summary>
        /// Filled from QueryIntArrayS, so it carries a list of values; StarValue3 is loaded the
        /// same way.
        /// </summary>
        protected int[] m_StarValue2;
        protected int m_StarType3;
        protected int[] m_StarValue3;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary> 循环次数 </summary>
        public override int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set { m_Loops = value; }
        }

        /// <summary> 任务编号 </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set { m_No = value; }
        }

        /// <summary> 条件类型 </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set { m_Cond = value; }
        }

        /// <summary>
        /// A member of this record type alone; the base class supplies only Loops, No and Cond
        /// among these properties.
        /// </summary>
        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
            protected set { m_Level = value; }
        }

        /// <summary> 任务开启类型2 </summary>
        public int StarType2
        {
            get
            {
                Initialize();
                return m_StarType2;
            }
            protected set { m_StarType2 = value; }
        }

        /// <summary> 阶段任务开启条件值列表2 </summary>
        public int[] StarValue2
        {
            // Hands out the stored array rather than a copy, so edits by a caller persist in this
            // record.
            get
            {
                Initialize();
                return m_StarValue2;
            }
            protected set { m_StarValue2 = value; }
        }

        /// <summary> 任务开启类型3 </summary>
        public int StarType3
        {
            get
            {
                Initialize();
                return m_StarType3;
            }
            protected set { m_StarType3 = value; }
        }

        /// <summary> 阶段任务开启条件值列表3 </summary>
        public int[] StarValue3
        {
            get
            {
                Initialize();
                return m_StarValue3;
            }
            protected set { m_StarValue3 = value; }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set { m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeTohnoTowerConfig_2()
        {
            // Sets the inherited bonus flag at construction, before Initialize has copied any
            // column.
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false if already initialized; otherwise it copies the columns and returns
        /// base.Initialize's result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            // Setter assignments skip Initialize, so filling the fields here cannot recurse
            // through the getters.
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Level = QueryInt("Level");
            StarType2 = QueryInt("StarType2");
            StarValue2 = QueryIntArrayS("StarValue2");
            StarType3 = QueryInt("StarType3");
            StarValue3 = QueryIntArrayS("StarValue3");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // Called only after all fourteen fields are set, so base initialization runs on a
            // fully filled record.
            return base.Initialize();
        }
    }
}
