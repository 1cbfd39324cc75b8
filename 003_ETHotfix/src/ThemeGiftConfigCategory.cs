/*
 * Defines lazily loaded row types for theme gift and theme gift task tables, plus category classes
 * that bind each row type to a data file under Theme/ and publish themselves through a static
 * Instance. Each row class keeps protected backing fields, and every public getter first calls
 * Initialize(). While m_Initialized is false, Initialize() pulls each column by name through
 * QueryInt or QueryString, stores it through the protected setters and then defers to the base
 * Initialize(). The setters write fields directly, so filling them inside Initialize() never
 * re-enters it. A category instance becomes reachable through Instance only after its EndInit()
 * has run the base logic.
 */
namespace ETHotfix
{
    /// <summary>
    /// Row type for a gift table with four bonus id/count pairs. It overrides the eight ThemeConfig
    /// columns and adds BonusId1 through BonusNum4, all filled together the first time any property
    /// is read.
    /// </summary>
    public class ThemeGiftConfig_155 : ThemeConfig
    {
        /// <summary>
        /// Backing fields are written only by Initialize() through the setters; a subclass reading
        /// them directly, before any getter has run, sees the defaults 0 or null instead of table
        /// data.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected string m_Name;
        protected int m_Reset;
        protected int m_Cond;
        protected string m_Product;
        protected int m_Price;
        protected string m_Icon;
        /// <summary>
        /// Bonus ids and counts pair up by index: slot 1 comes from columns BonusId1 and BonusNum1,
        /// slot 2 from BonusId2 and BonusNum2, and so on up to slot 4 in this class.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;

        /// <summary>
        /// Every getter here follows one pattern: call Initialize() and discard its result, then
        /// return the field. The first read of any single property therefore loads the whole row,
        /// not just that column.
        /// </summary>
        public override int Loops
        {
            get
            {
                this.Initialize();
                return this.m_Loops;
            }
            // The protected setter stores the value without calling Initialize(), which is what
            // lets Initialize() assign through it without recursing back into itself.
            protected set{ this.m_Loops= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        /// <summary>
        /// Text columns come from QueryString; the getter returns exactly what that call stored for
        /// the Name column, with no trimming or defaulting here.
        /// </summary>
        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set{ this.m_Name= value;}
        }

        public override int Reset
        {
            get
            {
                this.Initialize();
                return this.m_Reset;
            }
            protected set{ this.m_Reset= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Product
        {
            get
            {
                this.Initialize();
                return this.m_Product;
            }
            protected set{ this.m_Product= value;}
        }

        /// <summary>
        /// Price is stored as the int that QueryInt returned for the Price column; no scaling or
        /// conversion happens in this class.
        /// </summary>
        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set{ this.m_Price= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// Unlike the properties above, the bonus properties are not overrides, so code that holds
        /// only a ThemeConfig reference must cast to this concrete type to read them.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }

        public int BonusId4
        {
            get
            {
                this.Initialize();
                return this.m_BonusId4;
            }
            protected set { this.m_BonusId4 = value; }
        }

        public int BonusNum4
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum4;
            }
            protected set { this.m_BonusNum4 = value; }
        }



        /// <summary>
        /// The constructor only sets the inherited m_HasBonus flag; no column is read until the
        /// first property access or an explicit Initialize() call.
        /// </summary>
        public ThemeGiftConfig_155() { m_HasBonus = true; }

        /// <summary>
        /// Loads every column of the row. Example: on a fresh instance, reading Price runs all
        /// sixteen queries, from Loops through BonusNum4, before m_Price is returned. This override
        /// never sets m_Initialized itself, so later calls skip the queries only once that
        /// inherited flag is true.
        /// </summary>
        public override bool Initialize()
        {
            // A false result means nothing was queried. The getters ignore the return value either
            // way, so only direct callers of Initialize() see the difference.
            if (m_Initialized) { return false; }

            // Each column is looked up by its literal header name, so renaming a table column
            // means changing the string here. The order of these assignments does not matter,
            // because no setter reads another field.
            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Name = QueryString("Name");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Product = QueryString("Product");
            this.Price = QueryInt("Price");
            this.Icon = QueryString("Icon");
            // The four bonus pairs are read after the shared ThemeConfig columns. A row that
            // leaves a bonus slot empty gets whatever QueryInt yields for that column.
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");
            this.BonusId4 = QueryInt("BonusId4");
            this.BonusNum4 = QueryInt("BonusNum4");

            // All subclass fields are filled before base.Initialize() runs, and its result becomes
            // the result of this method.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _156 gift table. ConfigType names the row class, ConfigFile names the
    /// resource path, and EndInit() publishes the finished category through the static Instance.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_156Category : ThemeConfigCategory
    {
        /// <summary>
        /// ConfigType returns the Type of the row class this category builds. ConfigFile returns
        /// the fixed path Theme/ThemeGiftConfig_156, so the two must name the same table.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_156); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftConfig_156"; } }
        /// <summary>
        /// Static and public, so it is null until some instance of this category has finished
        /// EndInit(). If several instances reach EndInit(), it refers to the last one.
        /// </summary>
        public static ThemeGiftConfig_156Category Instance;

        /// <summary>
        /// base.EndInit() runs before Instance is assigned, so code that reaches the category
        /// through Instance finds it only after the base end-of-load step has completed.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Same lazy row shape as ThemeGiftConfig_155, but with only three bonus pairs: this class has
    /// no BonusId4 or BonusNum4.
    /// </summary>
    public class ThemeGiftConfig_156 : ThemeConfig
    {
        /// <summary>
        /// Protected backing fields, written only through the setters during Initialize(); until
        /// then they hold 0 or null.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected string m_Name;
        protected int m_Reset;
        protected int m_Cond;
        protected string m_Product;
        protected int m_Price;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// The getter forces the whole row to load before returning m_Loops; the bool from
        /// Initialize() is not used.
        /// </summary>
        public override int Loops
        {
            get
            {
                this.Initialize();
                return this.m_Loops;
            }
            // A direct field write with no Initialize() call, so Initialize() can use it without
            // looping.
            protected set{ this.m_Loops= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set{ this.m_Name= value;}
        }

        public override int Reset
        {
            get
            {
                this.Initialize();
                return this.m_Reset;
            }
            protected set{ this.m_Reset= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Product
        {
            get
            {
                this.Initialize();
                return this.m_Product;
            }
            protected set{ this.m_Product= value;}
        }

        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set{ this.m_Price= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// The bonus properties are new members of this class, not overrides, so they are reachable
        /// only through a ThemeGiftConfig_156 reference.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Marks the row as carrying bonuses through the inherited m_HasBonus; table data stays
        /// unread until first access.
        /// </summary>
        public ThemeGiftConfig_156() { m_HasBonus = true; }

        /// <summary>
        /// Queries fourteen columns: the eight ThemeConfig ones, then three id/count pairs. A first
        /// read of any getter triggers all fourteen queries at once.
        /// </summary>
        public override bool Initialize()
        {
            // Once the inherited m_Initialized flag is true, this returns false immediately and no
            // query is repeated.
            if (m_Initialized) { return false; }

            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Name = QueryString("Name");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Product = QueryString("Product");
            this.Price = QueryInt("Price");
            this.Icon = QueryString("Icon");
            // Slots 1 to 3 are read in id-then-count order; the order carries no meaning, because
            // each assignment stands alone.
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The base Initialize() runs only after every field above is set, and its bool is
            // passed back unchanged.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _2 gift table, holding ThemeGiftConfig_2 rows loaded from
    /// Theme/ThemeGiftConfig_2.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_2Category : ThemeConfigCategory
    {
        /// <summary>
        /// The Type returned here and the path below must refer to the same table; each is a
        /// constant, fixed at compile time.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_2); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftConfig_2"; } }
        /// <summary>
        /// Holds null until EndInit() has run on an instance of this category; afterwards it refers
        /// to the most recent one.
        /// </summary>
        public static ThemeGiftConfig_2Category Instance;

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Lazy row type with the eight ThemeConfig columns and three bonus id/count pairs, filled
    /// together on first access.
    /// </summary>
    public class ThemeGiftConfig_2 : ThemeConfig
    {
        /// <summary>
        /// Backing fields hold their defaults until Initialize() fills them through the setters
        /// below.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected string m_Name;
        protected int m_Reset;
        protected int m_Cond;
        protected string m_Product;
        protected int m_Price;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Calling Initialize() first means any property, read in any order, sees a fully loaded
        /// row.
        /// </summary>
        public override int Loops
        {
            get
            {
                this.Initialize();
                return this.m_Loops;
            }
            // This setter never calls Initialize(), so the assignments inside Initialize() cannot
            // recurse.
            protected set{ this.m_Loops= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set{ this.m_Name= value;}
        }

        public override int Reset
        {
            get
            {
                this.Initialize();
                return this.m_Reset;
            }
            protected set{ this.m_Reset= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Product
        {
            get
            {
                this.Initialize();
                return this.m_Product;
            }
            protected set{ this.m_Product= value;}
        }

        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set{ this.m_Price= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// The bonus ids and counts are not part of ThemeConfig; callers need a ThemeGiftConfig_2
        /// reference to reach them.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Only sets the inherited m_HasBonus flag; loading is deferred to the first getter call.
        /// </summary>
        public ThemeGiftConfig_2() { m_HasBonus = true; }

        /// <summary>
        /// Example: reading BonusNum3 first runs all fourteen lookups, Loops through BonusNum3,
        /// then returns m_BonusNum3. Calls made after m_Initialized has become true return false
        /// without querying again.
        /// </summary>
        public override bool Initialize()
        {
            // The early return is the only guard against reloading; this override does not set
            // m_Initialized itself.
            if (m_Initialized) { return false; }

            // Column names are matched as literal strings, so they must match the table headers
            // exactly.
            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Name = QueryString("Name");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Product = QueryString("Product");
            this.Price = QueryInt("Price");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The fields above are complete before base.Initialize() runs, and that call decides
            // the returned bool.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _3 gift table: it pairs the ThemeGiftConfig_3 row type with the file
    /// Theme/ThemeGiftConfig_3 and exposes the loaded category statically.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_3Category : ThemeConfigCategory
    {
        /// <summary>
        /// Both overrides return constants; the category relies on them to know which row class to
        /// build and which file to read.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_3); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftConfig_3"; } }
        /// <summary>
        /// Set only inside EndInit(); until then, any code reading Instance gets null.
        /// </summary>
        public static ThemeGiftConfig_3Category Instance;

        /// <summary>
        /// The base end-of-load logic runs first; only then is this instance stored in the static
        /// Instance.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Three-bonus gift row, loaded lazily in the same way as ThemeGiftConfig_2 and
    /// ThemeGiftConfig_156.
    /// </summary>
    public class ThemeGiftConfig_3 : ThemeConfig
    {
        /// <summary>
        /// Written only through the protected setters; a direct read before any getter has run
        /// returns 0 or null.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected string m_Name;
        protected int m_Reset;
        protected int m_Cond;
        protected string m_Product;
        protected int m_Price;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// The first property read on a fresh row triggers the full load; later reads go through
        /// the same Initialize() guard.
        /// </summary>
        public override int Loops
        {
            get
            {
                this.Initialize();
                return this.m_Loops;
            }
            // Stores the value directly, so Initialize() can assign through it without re-entering
            // itself.
            protected set{ this.m_Loops= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set{ this.m_Name= value;}
        }

        public override int Reset
        {
            get
            {
                this.Initialize();
                return this.m_Reset;
            }
            protected set{ this.m_Reset= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Product
        {
            get
            {
                this.Initialize();
                return this.m_Product;
            }
            protected set{ this.m_Product= value;}
        }

        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set{ this.m_Price= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// Bonus slot properties are declared on this class, so a ThemeConfig-typed variable does
        /// not expose them.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Sets the inherited m_HasBonus flag only; the row is not read from the table here.
        /// </summary>
        public ThemeGiftConfig_3() { m_HasBonus = true; }

        /// <summary>
        /// Fourteen columns are read: eight shared ThemeConfig ones and three bonus pairs. The
        /// result is false when the row was already initialized, otherwise whatever
        /// base.Initialize() returns.
        /// </summary>
        public override bool Initialize()
        {
            // Repeated getter calls reach this check each time; the queries are skipped once
            // m_Initialized is true.
            if (m_Initialized) { return false; }

            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Name = QueryString("Name");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Product = QueryString("Product");
            this.Price = QueryInt("Price");
            this.Icon = QueryString("Icon");
            // Each bonus id is read just before its count, so slots 1 to 3 are filled pairwise.
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The base Initialize() call is last, after every field of this class has been filled.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _4 gift table, holding ThemeGiftConfig_4 rows read from
    /// Theme/ThemeGiftConfig_4.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftConfig_4Category : ThemeConfigCategory
    {
        /// <summary>
        /// ConfigType and ConfigFile together tell the category which class to build and from which
        /// file.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftConfig_4); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftConfig_4"; } }
        /// <summary>
        /// Public and static: it becomes non-null only after EndInit() has run on an instance of
        /// this category.
        /// </summary>
        public static ThemeGiftConfig_4Category Instance;

        /// <summary>
        /// Order matters here: assigning Instance before base.EndInit() would expose the category
        /// before the base step had finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Four-bonus gift row with the same columns as ThemeGiftConfig_155, including BonusId4 and
    /// BonusNum4.
    /// </summary>
    public class ThemeGiftConfig_4 : ThemeConfig
    {
        /// <summary>
        /// Backing fields default to 0 or null until the first Initialize() fills them.
        /// </summary>
        protected int m_Loops;
        protected int m_No;
        protected string m_Name;
        protected int m_Reset;
        protected int m_Cond;
        protected string m_Product;
        protected int m_Price;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;

        /// <summary>
        /// The getter's Initialize() call loads all sixteen columns at once, whichever property is
        /// read first.
        /// </summary>
        public override int Loops
        {
            get
            {
                this.Initialize();
                return this.m_Loops;
            }
            // A plain field write with no load check, so Initialize() can use it to avoid
            // recursion.
            protected set{ this.m_Loops= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override string Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set{ this.m_Name= value;}
        }

        public override int Reset
        {
            get
            {
                this.Initialize();
                return this.m_Reset;
            }
            protected set{ this.m_Reset= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Product
        {
            get
            {
                this.Initialize();
                return this.m_Product;
            }
            protected set{ this.m_Product= value;}
        }

        public override int Price
        {
            get
            {
                this.Initialize();
                return this.m_Price;
            }
            protected set{ this.m_Price= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }

        /// <summary>
        /// The fourth bonus slot exists only on this class and ThemeGiftConfig_155 among the gift
        /// rows here.
        /// </summary>
        public int BonusId4
        {
            get
            {
                this.Initialize();
                return this.m_BonusId4;
            }
            protected set { this.m_BonusId4 = value; }
        }

        public int BonusNum4
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum4;
            }
            protected set { this.m_BonusNum4 = value; }
        }



        /// <summary>
        /// The constructor only sets m_HasBonus; the table columns are loaded lazily later.
        /// </summary>
        public ThemeGiftConfig_4() { m_HasBonus = true; }

        /// <summary>
        /// Sixteen lookups, from Loops through BonusNum4, run on the first call; a call made after
        /// m_Initialized is true returns false at once.
        /// </summary>
        public override bool Initialize()
        {
            // Guard against reloading; it depends on the inherited flag, which this method never
            // writes.
            if (m_Initialized) { return false; }

            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Name = QueryString("Name");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Product = QueryString("Product");
            this.Price = QueryInt("Price");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");
            // The fourth pair is the last set of columns read before control passes to the base.
            this.BonusId4 = QueryInt("BonusId4");
            this.BonusNum4 = QueryInt("BonusNum4");

            // The base logic runs with every field already set, and its bool is returned
            // unchanged.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the gift task table. It derives from ThemeTaskConfigCategory, not
    /// ThemeConfigCategory, and holds ThemeGiftTaskConfig rows from Theme/ThemeGiftTaskConfig.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftTaskConfigCategory : ThemeTaskConfigCategory
    {
        /// <summary>
        /// Names the row class this category builds, together with the file path returned just
        /// below.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftTaskConfig); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftTaskConfig"; } }
        /// <summary>
        /// Null until EndInit() runs; afterwards it refers to the last instance that finished
        /// EndInit().
        /// </summary>
        public static ThemeGiftTaskConfigCategory Instance;

        /// <summary>
        /// The category is stored in Instance only after base.EndInit() returns.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Task row type: it overrides the four ThemeTaskConfig columns Group, No, Cond and Icon and
    /// adds three bonus id/count pairs, all loaded lazily on first access.
    /// </summary>
    public class ThemeGiftTaskConfig : ThemeTaskConfig
    {
        /// <summary>
        /// Task rows have no Loops, Name, Reset, Product or Price fields; these ten backing fields
        /// are the whole row.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Group is read through the same Initialize-then-return pattern as every other property in
        /// this class.
        /// </summary>
        public override int Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            // Writing through the setter does not trigger loading, which Initialize() relies on to
            // fill the fields without looping.
            protected set{ this.m_Group= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// The bonus properties are not overrides, so they are reachable only through this concrete
        /// task type.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Sets the inherited m_HasBonus flag; loading is left to the first property read.
        /// </summary>
        public ThemeGiftTaskConfig() { m_HasBonus = true; }

        /// <summary>
        /// Ten columns are queried: Group, No, Cond and Icon, then BonusId1 through BonusNum3.
        /// Example: reading Cond first runs all ten lookups before m_Cond is returned.
        /// </summary>
        public override bool Initialize()
        {
            // Returns false without querying once m_Initialized is true; this override never sets
            // that flag itself.
            if (m_Initialized) { return false; }

            // Column names are passed as literal strings and must match the task table headers.
            this.Group = QueryInt("Group");
            this.No = QueryInt("No");
            this.Cond = QueryInt("Cond");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The fields are complete before the base task Initialize() runs, and its result is
            // returned.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _1001 task table, holding ThemeGiftTaskConfig_1001 rows from
    /// Theme/ThemeGiftTaskConfig_1001.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftTaskConfig_1001Category : ThemeTaskConfigCategory
    {
        /// <summary>
        /// Constant type and path overrides; the category builds this row class from that file.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftTaskConfig_1001); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftTaskConfig_1001"; } }
        /// <summary>
        /// Becomes non-null only once EndInit() has completed on an instance of this category.
        /// </summary>
        public static ThemeGiftTaskConfig_1001Category Instance;

        /// <summary>
        /// The base end-of-load step runs first, so Instance never refers to a category that has
        /// not finished it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Same task row layout as ThemeGiftTaskConfig: four overridden columns and three bonus pairs,
    /// loaded on first access.
    /// </summary>
    public class ThemeGiftTaskConfig_1001 : ThemeTaskConfig
    {
        /// <summary>
        /// Until Initialize() runs, these fields hold 0 or null.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Any getter call loads all ten columns before returning its own field.
        /// </summary>
        public override int Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            // The setter skips the load check, so Initialize() can assign through it without
            // recursion.
            protected set{ this.m_Group= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// This bonus slot is declared here, not on ThemeTaskConfig.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Only m_HasBonus is set here; no table data is read during construction.
        /// </summary>
        public ThemeGiftTaskConfig_1001() { m_HasBonus = true; }

        /// <summary>
        /// Runs ten lookups on the first call; it returns false once the inherited m_Initialized is
        /// true.
        /// </summary>
        public override bool Initialize()
        {
            // Every property read passes this check, so the row is queried again until the flag is
            // set.
            if (m_Initialized) { return false; }

            this.Group = QueryInt("Group");
            this.No = QueryInt("No");
            this.Cond = QueryInt("Cond");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The base Initialize() runs after every field is filled, and its bool becomes the
            // result.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _1002 task table, which builds ThemeGiftTaskConfig_1002 rows from
    /// Theme/ThemeGiftTaskConfig_1002.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftTaskConfig_1002Category : ThemeTaskConfigCategory
    {
        /// <summary>
        /// The row type and the path must name the same table; both are fixed constants.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftTaskConfig_1002); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftTaskConfig_1002"; } }
        /// <summary>
        /// Null until EndInit() runs; later EndInit() calls replace it with their own instance.
        /// </summary>
        public static ThemeGiftTaskConfig_1002Category Instance;

        /// <summary>
        /// Instance is assigned only after base.EndInit() has returned.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Task row with Group, No, Cond, Icon and three bonus id/count pairs, filled lazily as a unit.
    /// </summary>
    public class ThemeGiftTaskConfig_1002 : ThemeTaskConfig
    {
        /// <summary>
        /// Backing fields are written only from Initialize() through the setters below.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// The first read of any property loads the whole row; the bool from Initialize() is
        /// discarded.
        /// </summary>
        public override int Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            // A direct write with no load check, which keeps Initialize() from re-entering itself.
            protected set{ this.m_Group= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// Reaching the bonus slots requires a ThemeGiftTaskConfig_1002 reference, because they are
        /// not overrides.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// Flags the row as carrying bonuses; the columns are read later, on first access.
        /// </summary>
        public ThemeGiftTaskConfig_1002() { m_HasBonus = true; }

        /// <summary>
        /// The ten columns are read in the same order as in the other task rows, and the bonus
        /// pairs come last.
        /// </summary>
        public override bool Initialize()
        {
            // Skips every query once the inherited flag is true.
            if (m_Initialized) { return false; }

            this.Group = QueryInt("Group");
            this.No = QueryInt("No");
            this.Cond = QueryInt("Cond");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The result comes from the base Initialize(), which runs after every field is set.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _1003 task table, which builds ThemeGiftTaskConfig_1003 rows from
    /// Theme/ThemeGiftTaskConfig_1003.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftTaskConfig_1003Category : ThemeTaskConfigCategory
    {
        /// <summary>
        /// ConfigType and ConfigFile together pick the row class and the file for this category.
        /// </summary>
        public override System.Type ConfigType { get { return typeof(ThemeGiftTaskConfig_1003); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftTaskConfig_1003"; } }
        /// <summary>
        /// Non-null only after EndInit(); reading it earlier yields null.
        /// </summary>
        public static ThemeGiftTaskConfig_1003Category Instance;

        /// <summary>
        /// The base EndInit() finishes before this instance is published to Instance.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Task row with the same ten columns as the other ThemeGiftTaskConfig types, loaded together
    /// on first read.
    /// </summary>
    public class ThemeGiftTaskConfig_1003 : ThemeTaskConfig
    {
        /// <summary>
        /// These fields hold 0 or null until Initialize() assigns them through the setters.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected string m_Icon;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Every getter loads the full row first, so reads in any order return loaded values.
        /// </summary>
        public override int Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            // Skips Initialize(), so the assignments made during loading do not recurse.
            protected set{ this.m_Group= value;}
        }

        public override int No
        {
            get
            {
                this.Initialize();
                return this.m_No;
            }
            protected set{ this.m_No= value;}
        }

        public override int Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set{ this.m_Cond= value;}
        }

        public override string Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set{ this.m_Icon= value;}
        }

        /// <summary>
        /// The bonus properties exist only on this concrete type, not on ThemeTaskConfig.
        /// </summary>
        public int BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get
            {
                this.Initialize();
                return this.m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        public int BonusId3
        {
            get
            {
                this.Initialize();
                return this.m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        public int BonusNum3
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }



        /// <summary>
        /// The constructor sets m_HasBonus only; the row stays unread until first access.
        /// </summary>
        public ThemeGiftTaskConfig_1003() { m_HasBonus = true; }

        /// <summary>
        /// Example: reading Icon first triggers all ten lookups, from Group through BonusNum3, then
        /// returns m_Icon.
        /// </summary>
        public override bool Initialize()
        {
            // Once m_Initialized is true, this returns false without querying.
            if (m_Initialized) { return false; }

            this.Group = QueryInt("Group");
            this.No = QueryInt("No");
            this.Cond = QueryInt("Cond");
            this.Icon = QueryString("Icon");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");

            // The base task Initialize() is called last, and its bool is returned unchanged.
            return base.Initialize();
        }

    }

    /// <summary>
    /// Category for the _2 task table: ConfigType names ThemeGiftTaskConfig_2 and ConfigFile names
    /// Theme/ThemeGiftTaskConfig_2.
    /// </summary>
    [ETModel.ConfigAttribute(-1073741568)]
    public class ThemeGiftTaskConfig_2Category : ThemeTaskConfigCategory
    {
        public override System.Type ConfigType { get { return typeof(ThemeGiftTaskConfig_2); } }
        public override string ConfigFile { get { return "Theme/ThemeGiftTaskConfig_2"; } }
        /// <summary>
        /// Static reference, null until EndInit() has run on an instance of this category.
        /// </summary>
        public static ThemeGiftTaskConfig_2Category Instance;

        /// <summary>
        /// Instance is set only after base.EndInit() completes, as in every category here.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
