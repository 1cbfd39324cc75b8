/*
 * Declares configuration row types for theme display tables and one theme explore task table, most
 * of them paired with a category class that names the row type and the data file behind it. A row
 * class fills its protected fields lazily: every public getter first calls Initialize, which,
 * while m_Initialized is false, reads each column by name through the base QueryInt or
 * QueryIntArrayS and then hands off to base.Initialize. Category classes publish themselves
 * through a static Instance field only after base.EndInit returns, so Instance stays null until
 * that category has been ended.
 */
namespace ETHotfix
{
    /// <summary>
    /// Row type for one theme display table: five columns that override ThemeDisplayBaseConfig
    /// members (No, Cond, UnitId, Heroes, Dress) plus three BonusId/BonusNum pairs declared only on
    /// this class, eleven columns in all.
    /// </summary>
    public class ThemeDisplayConfig_1050 : ThemeDisplayBaseConfig
    {
        /// <summary>
        /// Backing fields keep their defaults (0, or null for m_Heroes) until Initialize has copied
        /// the row in; reading them directly instead of through the getters skips that load.
        /// </summary>
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        /// <summary>
        /// Filled from the Heroes column with QueryIntArrayS rather than QueryInt; it is the only
        /// array-valued column in this row.
        /// </summary>
        protected int[] m_Heroes;
        protected int m_Dress;
        /// <summary>
        /// Each BonusId/BonusNum pair is read as two separate columns and linked only by the
        /// matching digit in the name, so adding a fourth pair means adding its field, its property
        /// and its Initialize line together.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Each getter calls Initialize before returning its field, so the first read of any
        /// property loads the whole row; once m_Initialized is true, later reads cost only that
        /// flag check. The protected setter does not call Initialize, which is what lets Initialize
        /// assign through it without recursing.
        /// </summary>
        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Returns the stored array itself, not a copy, so a caller that writes into it changes
            // what every later reader of this row sees.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        /// <summary>
        /// Declared here rather than overridden, so this bonus column is reached through the
        /// concrete ThemeDisplayConfig_1050 type, not through a ThemeDisplayBaseConfig reference.
        /// </summary>
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1050()
        {
            // Sets the base flag m_HasBonus for every instance of this row type, matching the
            // BonusId/BonusNum columns it declares.
            m_HasBonus = true;
        }

        /// <summary>
        /// Loads the row on first use and returns false on any call made after m_Initialized is
        /// set; on the loading call it returns whatever base.Initialize reports.
        /// </summary>
        public override bool Initialize()
        {
            // This class never sets m_Initialized itself, so the guard depends on the base class
            // setting it; until it is set, every getter call repeats all eleven column reads.
            if (m_Initialized)
            {
                return false;
            }
            // Columns are assigned through the setters and never read back through the getters
            // here: a getter would call Initialize again before the flag is set and recurse
            // without end.
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            // QueryIntArrayS is used instead of QueryInt because Heroes holds an int array; a row
            // whose Heroes column lists three ids yields a three-element array, the same instance
            // on every read.
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // The base runs only after every derived field is filled, and its result is passed
            // straight back to the caller.
            return base.Initialize();
        }
    }

    /// <summary>
    /// The attribute argument is passed unchanged to ETModel.ConfigAttribute; every category class
    /// in this file uses this same value.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1070Category : ThemeDisplayBaseConfigCategory
    {
        /// <summary>
        /// Assigned only in EndInit, so it is null before that call and, if more than one instance
        /// is ended, refers to the last one.
        /// </summary>
        public static ThemeDisplayConfig_1070Category Instance;

        /// <summary>
        /// Names the row class for this category; it pairs with ConfigFile, both built on the 1070
        /// suffix.
        /// </summary>
        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_1070); }
        }

        /// <summary>
        /// Relative name of the data file, sharing its suffix with the row type returned by
        /// ConfigType.
        /// </summary>
        public override string ConfigFile
        {
            get { return "Theme/ThemeDisplayConfig_1070"; }
        }

        /// <summary>
        /// base.EndInit runs first, so Instance is published only once the base has finished; if
        /// the base throws, Instance keeps its previous value.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Same eleven-column layout and lazy loading as ThemeDisplayConfig_1050, tied to the 1070
    /// table through ThemeDisplayConfig_1070Category.
    /// </summary>
    public class ThemeDisplayConfig_1070 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Reading No, or any other property, first runs Initialize, so the whole row is loaded by
        /// whichever property is read first.
        /// </summary>
        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Hands out the stored array reference; edits made by a caller persist in this row.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        /// <summary>
        /// Bonus properties are members of this class only and are not visible through the base
        /// type.
        /// </summary>
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1070()
        {
            // Marks this row type as carrying bonus columns in the base flag m_HasBonus.
            m_HasBonus = true;
        }

        /// <summary>
        /// The early return of false on an already initialized row means callers cannot use the
        /// result to tell whether the row holds values, only whether this call loaded it.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Order of these assignments does not matter among themselves, but all must come
            // before base.Initialize so the derived fields are set when the base runs.
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 1080 display table; ConfigType and ConfigFile both use the 1080 suffix, and
    /// EndInit publishes the instance.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1080Category : ThemeDisplayBaseConfigCategory
    {
        /// <summary>
        /// Null until EndInit has completed on a ThemeDisplayConfig_1080Category instance.
        /// </summary>
        public static ThemeDisplayConfig_1080Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_1080); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeDisplayConfig_1080"; }
        }

        /// <summary>
        /// The static Instance is written after base.EndInit, never before, so code reading
        /// Instance sees a category whose base has already finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 1080 table, identical in columns and loading to the other display rows in
    /// this file.
    /// </summary>
    public class ThemeDisplayConfig_1080 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        /// <summary>
        /// Stays null until Initialize has run the QueryIntArrayS read for the Heroes column.
        /// </summary>
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // The getter triggers Initialize, so even a first read of Heroes loads all eleven
            // columns, not just this one.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        /// <summary>
        /// Reading BonusNum3 first, for example, still runs all eleven reads in Initialize before
        /// returning this value.
        /// </summary>
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1080()
        {
            // The base flag m_HasBonus is set to true here, before any column is loaded.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // On a row that is already loaded this returns false right away without touching any
            // column.
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // Completes loading through the base and returns its result.
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 1090 display table, pairing the row type ThemeDisplayConfig_1090 with its
    /// data file.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1090Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_1090Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_1090); }
        }

        public override string ConfigFile
        {
            // Must stay in step with ConfigType: both point at the 1090 table.
            get { return "Theme/ThemeDisplayConfig_1090"; }
        }

        /// <summary>
        /// Publishes this instance to the static Instance field once base.EndInit returns.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 1090 table with the same eleven columns as the other display rows.
    /// </summary>
    public class ThemeDisplayConfig_1090 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            // Every getter runs Initialize first; the setter below only stores the value.
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // The array returned here is shared with the row, not copied.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1090()
        {
            // Flags this row type as having bonus columns through the base field m_HasBonus.
            m_HasBonus = true;
        }

        /// <summary>
        /// Lazy loader reached from every getter; it fills each derived field and then defers to
        /// base.Initialize.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Setters, not getters, are used for the assignments, because a getter would call back
            // into this method before the flag is set.
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 1100 display table; its static Instance becomes usable only after EndInit.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1100Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_1100Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_1100); }
        }

        public override string ConfigFile
        {
            // Data file name with the same 1100 suffix as the row class.
            get { return "Theme/ThemeDisplayConfig_1100"; }
        }

        /// <summary>
        /// Assigning Instance after the base call means a failed base.EndInit leaves Instance
        /// unchanged.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 1100 table; all public reads go through Initialize first.
    /// </summary>
    public class ThemeDisplayConfig_1100 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        /// <summary>
        /// Null until the first property read runs Initialize.
        /// </summary>
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Returns the stored array without copying it.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        /// <summary>
        /// Not an override, so this column is reached only through the concrete 1100 row type.
        /// </summary>
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1100()
        {
            // Sets the base flag m_HasBonus for each instance of this row type.
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false immediately once m_Initialized is true, so repeated getter calls do not
        /// reload the columns.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            // Heroes alone uses the array reader; every other column is a single int.
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // The base runs after every column is assigned, and its result is returned unchanged.
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 1130 display table, publishing itself through Instance after EndInit.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1130Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_1130Category Instance;

        public override System.Type ConfigType
        {
            // Row class paired with this category; it shares the 1130 suffix with ConfigFile.
            get { return typeof(ThemeDisplayConfig_1130); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeDisplayConfig_1130"; }
        }

        /// <summary>
        /// base.EndInit must finish before Instance is set, so Instance never refers to a category
        /// whose base EndInit did not return.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 1130 table, same layout and lazy loading as the other display rows.
    /// </summary>
    public class ThemeDisplayConfig_1130 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Callers receive the row's own array; writing into it alters the row.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1130()
        {
            // The base field m_HasBonus is true for every instance of this row type.
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads eleven columns by name on the first call; later calls after the flag is set return
        /// false at once.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Assignments go through the protected setters, which store the value without calling
            // Initialize.
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 1150 display table; Instance remains null until EndInit has run.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_1150Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_1150Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_1150); }
        }

        public override string ConfigFile
        {
            // Relative data file name, matching the 1150 row type named by ConfigType.
            get { return "Theme/ThemeDisplayConfig_1150"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 1150 table; properties load the full row on first read.
    /// </summary>
    public class ThemeDisplayConfig_1150 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Same array instance on every read, shared with any caller holding it.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_1150()
        {
            // Marks bonus columns as present through the base field m_HasBonus.
            m_HasBonus = true;
        }

        /// <summary>
        /// Fills the derived fields, then returns whatever base.Initialize returns; returns false
        /// if the row was already loaded.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // The eleven reads below must run before base.Initialize is called.
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 4000 display table, linking ThemeDisplayConfig_4000 with its data file.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_4000Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_4000Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_4000); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeDisplayConfig_4000"; }
        }

        /// <summary>
        /// Instance is set only after base.EndInit returns, and a second ended instance would
        /// replace the first.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 4000 table, with the same eleven columns as the other display rows.
    /// </summary>
    public class ThemeDisplayConfig_4000 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Reading Heroes loads the whole row first and then returns the stored array
            // reference.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_4000()
        {
            // Every instance of this row type sets the base flag m_HasBonus to true.
            m_HasBonus = true;
        }

        /// <summary>
        /// Lazy loader for the 4000 row; its early false return means the row was already loaded,
        /// not that loading failed.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            // The only column read with QueryIntArrayS; the rest use QueryInt.
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the 6000 display table; its Instance becomes usable after EndInit completes.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeDisplayConfig_6000Category : ThemeDisplayBaseConfigCategory
    {
        public static ThemeDisplayConfig_6000Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeDisplayConfig_6000); }
        }

        public override string ConfigFile
        {
            // Data file name built on the same 6000 suffix as the row class returned by
            // ConfigType.
            get { return "Theme/ThemeDisplayConfig_6000"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Row class for the 6000 table; all eleven public properties load the row through Initialize
    /// before returning.
    /// </summary>
    public class ThemeDisplayConfig_6000 : ThemeDisplayBaseConfig
    {
        protected int m_No;
        protected int m_Cond;
        protected int m_UnitId;
        protected int[] m_Heroes;
        protected int m_Dress;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }
        public override int[] Heroes
        {
            // Shared array reference: changes made by a caller stay in this row.
            get { Initialize(); return m_Heroes; }
            protected set { m_Heroes = value; }
        }
        public override int Dress
        {
            get { Initialize(); return m_Dress; }
            protected set { m_Dress = value; }
        }
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }
        public int BonusId3
        {
            get { Initialize(); return m_BonusId3; }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get { Initialize(); return m_BonusNum3; }
            protected set { m_BonusNum3 = value; }
        }

        public ThemeDisplayConfig_6000()
        {
            // Sets the base flag m_HasBonus, matching the three bonus pairs on this class.
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false on an already loaded row; otherwise reads every column and returns
        /// base.Initialize's result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = base.QueryInt("No");
            Cond = base.QueryInt("Cond");
            UnitId = base.QueryInt("UnitId");
            Heroes = base.QueryIntArrayS("Heroes");
            Dress = base.QueryInt("Dress");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            BonusId3 = base.QueryInt("BonusId3");
            BonusNum3 = base.QueryInt("BonusNum3");
            // The base is reached only after every derived field holds its column value.
            return base.Initialize();
        }
    }

    /// <summary>
    /// Category for the explore task table; unlike the display categories above it derives from
    /// ThemeTaskConfigCategory and builds ThemeExploreTaskConfig rows.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeExploreTaskConfigCategory : ThemeTaskConfigCategory
    {
        /// <summary>
        /// Null until EndInit has run on a ThemeExploreTaskConfigCategory instance.
        /// </summary>
        public static ThemeExploreTaskConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof(ThemeExploreTaskConfig); }
        }

        public override string ConfigFile
        {
            get { return "Theme/ThemeExploreTaskConfig"; }
        }

        /// <summary>
        /// Publishes this instance after the base EndInit finishes, the same order as the display
        /// categories.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Task row with eight int columns: four overriding ThemeTaskConfig members (No, TaskId, Cond,
    /// TaskArg) and two bonus pairs declared only here; it has no Heroes, UnitId or Dress columns.
    /// </summary>
    public class ThemeExploreTaskConfig : ThemeTaskConfig
    {
        protected int m_No;
        protected int m_TaskId;
        protected int m_Cond;
        /// <summary>
        /// TaskArg is read as a single int by QueryInt, like every column in this row.
        /// </summary>
        protected int m_TaskArg;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;

        /// <summary>
        /// As in the display rows, each getter runs Initialize first, so the first read of any
        /// property loads all eight columns.
        /// </summary>
        public override int No
        {
            get { Initialize(); return m_No; }
            protected set { m_No = value; }
        }
        public override int TaskId
        {
            get { Initialize(); return m_TaskId; }
            protected set { m_TaskId = value; }
        }
        public override int Cond
        {
            get { Initialize(); return m_Cond; }
            protected set { m_Cond = value; }
        }
        public override int TaskArg
        {
            get { Initialize(); return m_TaskArg; }
            protected set { m_TaskArg = value; }
        }
        /// <summary>
        /// Only two BonusId/BonusNum pairs exist on this row, against three on the display rows;
        /// these are members of this class only, not of ThemeTaskConfig.
        /// </summary>
        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }
        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }

        public ThemeExploreTaskConfig()
        {
            // Sets the base flag m_HasBonus for each explore task row, matching its two bonus
            // pairs.
            m_HasBonus = true;
        }

        /// <summary>
        /// Loads the eight columns on first use and returns base.Initialize's result; once
        /// m_Initialized is true it returns false without reading anything.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Each column is assigned through its setter; reading a getter here would call
            // Initialize again before the flag is set and recurse without end.
            No = base.QueryInt("No");
            TaskId = base.QueryInt("TaskId");
            Cond = base.QueryInt("Cond");
            TaskArg = base.QueryInt("TaskArg");
            BonusId1 = base.QueryInt("BonusId1");
            BonusNum1 = base.QueryInt("BonusNum1");
            BonusId2 = base.QueryInt("BonusId2");
            BonusNum2 = base.QueryInt("BonusNum2");
            // The base runs after every derived field is filled, and its result goes straight back
            // to the caller.
            return base.Initialize();
        }
    }
}
