/*
 * Defines lazily loaded row types for the ThemeSignConfig and ThemeStepChargeConfig tables, plus
 * category types that point a loader at each table's file. Each category reports its row Type and
 * a relative file path, and once base.EndInit finishes it stores itself in a static Instance so
 * other code can reach the loaded table. Each row type keeps its columns in protected fields that
 * stay at default values until the first read of any public property. That read calls Initialize,
 * which pulls every column by name with QueryInt or QueryString, stores it through a protected
 * setter and then hands off to ThemeConfig.Initialize. The ThemeSignConfig rows carry one bonus
 * id/count pair, the plain ThemeStepChargeConfig row three and the numbered step-charge rows four.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17033 : ThemeConfig
    {
        /// <summary>
        /// Backing fields for the six columns of one ThemeSignConfig_17033 row; they hold C#
        /// defaults (0, or null for m_Desc) until Initialize has run, and the only writers are the
        /// protected setters below.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        /// <summary>
        /// Overrides a ThemeConfig member, so code holding a plain ThemeConfig reference still gets
        /// this row's loaded Group through virtual dispatch.
        /// </summary>
        public override int Group
        {
            get
            {
                // The getter forces the lazy load before returning; the bool from Initialize is
                // discarded, so a repeat read simply returns the stored field whether or not the
                // load step did any work.
                Initialize();
                return m_Group;

            }

            // The protected setter writes the field directly and never calls Initialize, which is
            // what lets Initialize assign through these properties without recursing into itself.
            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        /// <summary>
        /// Desc is the only text column in this row, so it is filled with QueryString rather than
        /// QueryInt and may be null until loaded.
        /// </summary>
        public override String Desc
        {
            get
            {
                Initialize();
                return m_Desc;

            }

            protected set => this.m_Desc = value;
        }

        /// <summary>
        /// Declared without override, so unlike Group, No, Cond and Desc this value is reachable
        /// only through a reference typed as this class, not through ThemeConfig.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        /// <summary>
        /// Count half of the single bonus pair; it is read and stored independently of BonusId1,
        /// with no cross-check between the two.
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        /// <summary>
        /// Sets the inherited m_HasBonus flag on every instance before any column is loaded, so the
        /// flag is already true while the fields are still at their defaults.
        /// </summary>
        public ThemeSignConfig_17033()
        {
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Early exit when the inherited flag is already set: nothing is re-queried and false
            // is returned. This method never sets m_Initialized itself, so skipping later loads
            // depends on ThemeConfig setting it.
            if (this.m_Initialized)
            {
                return false;
            }



            // Each column is looked up by an exact name string that must match the table header.
            // Example: the first read of BonusNum1 on a fresh row runs all six queries here in
            // this order, then returns m_BonusNum1.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            // Text column, so QueryString is used; swapping it to QueryInt would change the stored
            // type and no longer compile against the String property.
            this.Desc = this.QueryString("Desc");
            // The id is read immediately before its paired count, keeping each pair adjacent in
            // the load order.
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // The base step runs only after every field is filled, so anything
            // ThemeConfig.Initialize does sees this row's values; its result becomes this method's
            // result on a first load.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeSignConfig_17034Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle to this category; it stays null until EndInit has run, and a later EndInit
        /// on another instance replaces it.
        /// </summary>
        public static ThemeSignConfig_17034Category Instance;


        /// <summary>
        /// Row type reported to ThemeConfigCategory; it must name the class whose columns the file
        /// holds, here ThemeSignConfig_17034.
        /// </summary>
        public override Type ConfigType => typeof(ThemeSignConfig_17034);

        /// <summary>
        /// Verbatim relative path under Theme/; its last segment matches the row type name, so
        /// renaming one without the other splits them apart.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeSignConfig_17034";

        /// <summary>
        /// Publishes the category only after base.EndInit returns; if base.EndInit throws, Instance
        /// keeps whatever it held before.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17034 : ThemeConfig
    {
        /// <summary>
        /// Same six-column layout as ThemeSignConfig_17033, loaded on first access in the same way.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        /// <summary>
        /// Reading Group on an untouched row triggers the full load of all six columns, not just
        /// this one.
        /// </summary>
        public override int Group
        {
            get
            {
                // Calling Initialize on every get means each read pays at least the flag check,
                // even after the data is in place.
                Initialize();
                return m_Group;

            }

            // Only this class and its subclasses can assign; outside code sees a read-only value.
            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        public override String Desc
        {
            get
            {
                Initialize();
                return m_Desc;

            }

            protected set => this.m_Desc = value;
        }

        /// <summary>
        /// Not an override, so only callers that know the concrete ThemeSignConfig_17034 type can
        /// read the bonus id.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        public ThemeSignConfig_17034()
        {
            // The flag is fixed at construction and is true for every row of this type regardless
            // of what the bonus columns contain.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Guard on the inherited flag; when it is set, none of the QueryInt or QueryString
            // calls below run again.
            if (this.m_Initialized)
            {
                return false;
            }



            // Order follows the column list Group, No, Cond, Desc, BonusId1, BonusNum1; each
            // assignment goes through a setter, so no getter and no nested Initialize call is
            // involved.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // Returns the base result, so the only false returned directly by this override is the
            // already-initialized path.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeSignConfig_17035Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle that other code reads to reach the ThemeSignConfig_17035 table; null
        /// before EndInit.
        /// </summary>
        public static ThemeSignConfig_17035Category Instance;


        /// <summary>
        /// Binds this category to ThemeSignConfig_17035 rows.
        /// </summary>
        public override Type ConfigType => typeof(ThemeSignConfig_17035);

        /// <summary>
        /// Table file for this category, addressed relative to the configuration root with forward
        /// slashes.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeSignConfig_17035";

        public override void EndInit()
        {
            // Base setup comes first so Instance is never set on a half-initialized category.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17035 : ThemeConfig
    {
        /// <summary>
        /// Six columns per row; all stay at default values until the first property read.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        public override int Group
        {
            get
            {
                // Lazy load hook: the first getter call on any property fills every field at once.
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        public override String Desc
        {
            get
            {
                // Returns null if QueryString yielded null for the Desc column; no substitution
                // happens here.
                Initialize();
                return m_Desc;

            }

            protected set => this.m_Desc = value;
        }

        /// <summary>
        /// Bonus id column exposed only on this concrete type.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        public ThemeSignConfig_17035()
        {
            // Every ThemeSignConfig_17035 instance reports m_HasBonus as true from construction
            // onward.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Skip path for rows already marked initialized; returns false so a caller can tell no
            // load happened.
            if (this.m_Initialized)
            {
                return false;
            }



            // Name strings here are the only link between a field and its table column.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // Delegates the final step and its result to ThemeConfig.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeSignConfig_17036Category : ThemeConfigCategory
    {
        /// <summary>
        /// Holds the ThemeSignConfig_17036 category once EndInit has run.
        /// </summary>
        public static ThemeSignConfig_17036Category Instance;


        /// <summary>
        /// Row class instantiated for this table.
        /// </summary>
        public override Type ConfigType => typeof(ThemeSignConfig_17036);

        /// <summary>
        /// Path of the ThemeSignConfig_17036 table relative to the config directory.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeSignConfig_17036";

        public override void EndInit()
        {
            // Ordering matters: base.EndInit first, then the static handle, so readers of Instance
            // see a finished category.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17036 : ThemeConfig
    {
        /// <summary>
        /// Backing storage for one ThemeSignConfig_17036 row; writes happen only through
        /// Initialize's setter calls.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        public override int Group
        {
            get
            {
                // Even the first property read anywhere on the row loads all columns, so read cost
                // is front-loaded onto that access.
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        public override String Desc
        {
            get
            {
                Initialize();
                return m_Desc;

            }

            // Protected setter lets Initialize store the queried text without exposing a public
            // write path.
            protected set => this.m_Desc = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        /// <summary>
        /// Count for bonus pair 1; no range check is applied, so any integer the column yields is
        /// returned.
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        public ThemeSignConfig_17036()
        {
            // Sets the inherited bonus flag once, at construction.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Already-loaded rows return here without touching any field.
            if (this.m_Initialized)
            {
                return false;
            }



            // Six lookups, one per field, all keyed by the property's own name.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // Result on a first load comes entirely from ThemeConfig.Initialize.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeSignConfig_17037Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static access point for the ThemeSignConfig_17037 category, set at the end of EndInit.
        /// </summary>
        public static ThemeSignConfig_17037Category Instance;


        /// <summary>
        /// Concrete row type for this category's entries.
        /// </summary>
        public override Type ConfigType => typeof(ThemeSignConfig_17037);

        /// <summary>
        /// Table file name matching the ThemeSignConfig_17037 suffix.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeSignConfig_17037";

        public override void EndInit()
        {
            // Assignment to Instance follows the base call; moving it before would expose the
            // category before its base setup finishes.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17037 : ThemeConfig
    {
        /// <summary>
        /// Same column set as the other ThemeSignConfig rows in this file.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        public override int Group
        {
            get
            {
                // The getter relies on Initialize being a no-op once the row is marked loaded.
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        public override String Desc
        {
            get
            {
                Initialize();
                return m_Desc;

            }

            protected set => this.m_Desc = value;
        }

        /// <summary>
        /// Bonus id, visible only through this concrete type rather than ThemeConfig.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        public ThemeSignConfig_17037()
        {
            // m_HasBonus is true for all rows of this type.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Once the inherited flag is set, this method returns false and leaves every field
            // unchanged.
            if (this.m_Initialized)
            {
                return false;
            }



            // Fills Group first and the bonus pair last; the order has no effect on values since
            // each lookup is independent.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // Base initialization runs after all six fields are populated.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeSignConfig_17038Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle for the ThemeSignConfig_17038 category; replaced by whichever instance
        /// last completes EndInit.
        /// </summary>
        public static ThemeSignConfig_17038Category Instance;


        /// <summary>
        /// Row class this category builds entries from.
        /// </summary>
        public override Type ConfigType => typeof(ThemeSignConfig_17038);

        /// <summary>
        /// Relative table path for ThemeSignConfig_17038.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeSignConfig_17038";

        public override void EndInit()
        {
            // Base work first, then publication through Instance.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeSignConfig_17038 : ThemeConfig
    {
        /// <summary>
        /// Six-column row storage, empty until first access.
        /// </summary>
        protected int m_Group;
        protected int m_No;
        protected int m_Cond;
        protected String m_Desc;
        protected int m_BonusId1;
        protected int m_BonusNum1;


        public override int Group
        {
            get
            {
                // Loads the whole row on first access through any property.
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;

            }

            protected set => this.m_Cond = value;
        }

        /// <summary>
        /// Overrides the ThemeConfig Desc, so base-typed callers read this row's text.
        /// </summary>
        public override String Desc
        {
            get
            {
                Initialize();
                return m_Desc;

            }

            protected set => this.m_Desc = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }




        public ThemeSignConfig_17038()
        {
            // Constructor marks every instance as carrying bonus data.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Guard against re-querying an already-loaded row.
            if (this.m_Initialized)
            {
                return false;
            }



            // Column names are passed as literals and must match the table exactly.
            this.Group = this.QueryInt("Group");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");


            // Returns whatever ThemeConfig.Initialize reports for the first load.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeStepChargeConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle to the ThemeStepChargeConfig category once EndInit completes.
        /// </summary>
        public static ThemeStepChargeConfigCategory Instance;


        /// <summary>
        /// Binds this category to the thirteen-column ThemeStepChargeConfig row below.
        /// </summary>
        public override Type ConfigType => typeof(ThemeStepChargeConfig);

        /// <summary>
        /// Table file for the plain step-charge table, without a numeric suffix.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeStepChargeConfig";

        public override void EndInit()
        {
            // Instance is set only after the base category has finished its own setup.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeStepChargeConfig : ThemeConfig
    {
        /// <summary>
        /// Thirteen columns per row: No, Group, two text columns (Name, Product), unlock settings,
        /// Worth and three bonus id/count pairs; all stay at defaults until Initialize runs.
        /// </summary>
        protected int m_No;
        protected int m_Group;
        protected String m_Name;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected String m_Product;
        protected int m_Worth;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;


        /// <summary>
        /// No comes first in this layout, unlike the ThemeSignConfig rows, which start with Group.
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        /// <summary>
        /// Text column read with QueryString; null until the row is loaded.
        /// </summary>
        public override String Name
        {
            get
            {
                Initialize();
                return m_Name;

            }

            protected set => this.m_Name = value;
        }

        /// <summary>
        /// UnlockType and UnlockValue are loaded as two separate integers; nothing here links the
        /// value to the type.
        /// </summary>
        public override int UnlockType
        {
            get
            {
                Initialize();
                return m_UnlockType;

            }

            protected set => this.m_UnlockType = value;
        }

        public override int UnlockValue
        {
            get
            {
                Initialize();
                return m_UnlockValue;

            }

            protected set => this.m_UnlockValue = value;
        }

        /// <summary>
        /// Product is stored as a string, not an integer, so it is filled with QueryString.
        /// </summary>
        public override String Product
        {
            get
            {
                Initialize();
                return m_Product;

            }

            protected set => this.m_Product = value;
        }

        /// <summary>
        /// Worth overrides a ThemeConfig member and is returned exactly as loaded.
        /// </summary>
        public override int Worth
        {
            get
            {
                Initialize();
                return m_Worth;

            }

            protected set => this.m_Worth = value;
        }

        /// <summary>
        /// Bonus pairs 1 to 3 are declared without override, so they are only visible on this
        /// concrete type.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;

            }

            protected set => this.m_BonusId2 = value;
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;

            }

            protected set => this.m_BonusNum2 = value;
        }

        /// <summary>
        /// Third and last bonus pair on this row type; the numbered step-charge rows add a fourth.
        /// </summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;

            }

            protected set => this.m_BonusId3 = value;
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;

            }

            protected set => this.m_BonusNum3 = value;
        }




        public ThemeStepChargeConfig()
        {
            // Sets the inherited bonus flag on every ThemeStepChargeConfig instance before data is
            // loaded.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Returns false without querying when the row is already marked initialized.
            if (this.m_Initialized)
            {
                return false;
            }



            // Thirteen lookups in column order. Example: the first read of Worth runs all thirteen
            // here, then returns m_Worth.
            this.No = this.QueryInt("No");
            this.Group = this.QueryInt("Group");
            // Name and Product are the two columns read with QueryString; the rest use QueryInt.
            this.Name = this.QueryString("Name");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
            // Each bonus id is read directly before its count, pair by pair from 1 to 3.
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");


            // Base initialization runs last, after every field holds its loaded value.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeStepChargeConfig_506Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle for the ThemeStepChargeConfig_506 category, set at the end of EndInit.
        /// </summary>
        public static ThemeStepChargeConfig_506Category Instance;


        /// <summary>
        /// Row class with fifteen columns bound to this table.
        /// </summary>
        public override Type ConfigType => typeof(ThemeStepChargeConfig_506);

        /// <summary>
        /// Relative path of the ThemeStepChargeConfig_506 table file.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeStepChargeConfig_506";

        public override void EndInit()
        {
            // Base EndInit first; Instance is assigned only when it has returned.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeStepChargeConfig_506 : ThemeConfig
    {
        /// <summary>
        /// Fifteen columns: the thirteen of ThemeStepChargeConfig plus a fourth bonus id/count
        /// pair.
        /// </summary>
        protected int m_No;
        protected int m_Group;
        protected String m_Name;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected String m_Product;
        protected int m_Worth;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        /// <summary>
        /// Fourth bonus pair, present on the numbered step-charge rows only.
        /// </summary>
        protected int m_BonusId4;
        protected int m_BonusNum4;


        public override int No
        {
            get
            {
                // First access through any property loads all fifteen columns.
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override String Name
        {
            get
            {
                Initialize();
                return m_Name;

            }

            protected set => this.m_Name = value;
        }

        public override int UnlockType
        {
            get
            {
                Initialize();
                return m_UnlockType;

            }

            protected set => this.m_UnlockType = value;
        }

        public override int UnlockValue
        {
            get
            {
                Initialize();
                return m_UnlockValue;

            }

            protected set => this.m_UnlockValue = value;
        }

        public override String Product
        {
            get
            {
                Initialize();
                return m_Product;

            }

            protected set => this.m_Product = value;
        }

        public override int Worth
        {
            get
            {
                Initialize();
                return m_Worth;

            }

            protected set => this.m_Worth = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;

            }

            protected set => this.m_BonusId2 = value;
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;

            }

            protected set => this.m_BonusNum2 = value;
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;

            }

            protected set => this.m_BonusId3 = value;
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;

            }

            protected set => this.m_BonusNum3 = value;
        }

        /// <summary>
        /// Not an override; code typed as ThemeConfig cannot see this fourth bonus id.
        /// </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;

            }

            protected set => this.m_BonusId4 = value;
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;

            }

            protected set => this.m_BonusNum4 = value;
        }




        public ThemeStepChargeConfig_506()
        {
            // Every ThemeStepChargeConfig_506 row reports m_HasBonus as true.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Skip path for already-loaded rows.
            if (this.m_Initialized)
            {
                return false;
            }



            // Fifteen lookups in the same order as the plain step-charge row, with pair 4
            // appended.
            this.No = this.QueryInt("No");
            this.Group = this.QueryInt("Group");
            this.Name = this.QueryString("Name");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            // The fourth pair is the last column read; it follows the same id-then-count order.
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");


            // Result on a first load comes from ThemeConfig.Initialize.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeStepChargeConfig_519Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle for the ThemeStepChargeConfig_519 category; null until EndInit.
        /// </summary>
        public static ThemeStepChargeConfig_519Category Instance;


        /// <summary>
        /// Row type for this table: the fifteen-column step-charge layout.
        /// </summary>
        public override Type ConfigType => typeof(ThemeStepChargeConfig_519);

        /// <summary>
        /// Table file matching the _519 suffix.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeStepChargeConfig_519";

        public override void EndInit()
        {
            // Publishes the category only after base setup completes.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeStepChargeConfig_519 : ThemeConfig
    {
        /// <summary>
        /// Same fifteen-column layout as ThemeStepChargeConfig_506.
        /// </summary>
        protected int m_No;
        protected int m_Group;
        protected String m_Name;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected String m_Product;
        protected int m_Worth;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;


        public override int No
        {
            get
            {
                // Lazy load on the first property read; later reads hit the guard in Initialize.
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override String Name
        {
            get
            {
                Initialize();
                return m_Name;

            }

            protected set => this.m_Name = value;
        }

        public override int UnlockType
        {
            get
            {
                Initialize();
                return m_UnlockType;

            }

            protected set => this.m_UnlockType = value;
        }

        public override int UnlockValue
        {
            get
            {
                Initialize();
                return m_UnlockValue;

            }

            protected set => this.m_UnlockValue = value;
        }

        /// <summary>
        /// Product text column, null until loaded.
        /// </summary>
        public override String Product
        {
            get
            {
                Initialize();
                return m_Product;

            }

            protected set => this.m_Product = value;
        }

        public override int Worth
        {
            get
            {
                Initialize();
                return m_Worth;

            }

            protected set => this.m_Worth = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;

            }

            protected set => this.m_BonusId2 = value;
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;

            }

            protected set => this.m_BonusNum2 = value;
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;

            }

            protected set => this.m_BonusId3 = value;
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;

            }

            protected set => this.m_BonusNum3 = value;
        }

        /// <summary>
        /// Fourth bonus id, exposed only on this concrete type.
        /// </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;

            }

            protected set => this.m_BonusId4 = value;
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;

            }

            protected set => this.m_BonusNum4 = value;
        }




        public ThemeStepChargeConfig_519()
        {
            // Bonus flag set at construction for every row of this type.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Guard on the inherited flag; returns false when already loaded.
            if (this.m_Initialized)
            {
                return false;
            }



            // All fifteen columns are queried by name in one pass.
            this.No = this.QueryInt("No");
            this.Group = this.QueryInt("Group");
            this.Name = this.QueryString("Name");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");


            // Hands off to the base initializer after all fields are set.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeStepChargeConfig_529Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle for the ThemeStepChargeConfig_529 category, set once EndInit completes.
        /// </summary>
        public static ThemeStepChargeConfig_529Category Instance;


        /// <summary>
        /// Binds the category to the ThemeStepChargeConfig_529 row type.
        /// </summary>
        public override Type ConfigType => typeof(ThemeStepChargeConfig_529);

        /// <summary>
        /// Relative path of the _529 table file.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeStepChargeConfig_529";

        public override void EndInit()
        {
            // Base work first, then Instance, so readers never see the category before
            // base.EndInit returns.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeStepChargeConfig_529 : ThemeConfig
    {
        /// <summary>
        /// Fifteen-column storage identical in shape to the other numbered step-charge rows.
        /// </summary>
        protected int m_No;
        protected int m_Group;
        protected String m_Name;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected String m_Product;
        protected int m_Worth;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;


        public override int No
        {
            get
            {
                // Getter loads the full row on first use and discards Initialize's result.
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override String Name
        {
            get
            {
                Initialize();
                return m_Name;

            }

            protected set => this.m_Name = value;
        }

        public override int UnlockType
        {
            get
            {
                Initialize();
                return m_UnlockType;

            }

            protected set => this.m_UnlockType = value;
        }

        /// <summary>
        /// Unlock value loaded as a raw integer with no validation here.
        /// </summary>
        public override int UnlockValue
        {
            get
            {
                Initialize();
                return m_UnlockValue;

            }

            protected set => this.m_UnlockValue = value;
        }

        public override String Product
        {
            get
            {
                Initialize();
                return m_Product;

            }

            protected set => this.m_Product = value;
        }

        public override int Worth
        {
            get
            {
                Initialize();
                return m_Worth;

            }

            protected set => this.m_Worth = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;

            }

            protected set => this.m_BonusId2 = value;
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;

            }

            protected set => this.m_BonusNum2 = value;
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;

            }

            protected set => this.m_BonusId3 = value;
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;

            }

            protected set => this.m_BonusNum3 = value;
        }

        /// <summary>
        /// Fourth bonus id, reachable only through this concrete type.
        /// </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;

            }

            protected set => this.m_BonusId4 = value;
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;

            }

            protected set => this.m_BonusNum4 = value;
        }




        public ThemeStepChargeConfig_529()
        {
            // m_HasBonus is true for every row of this type.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Already-loaded rows return false and keep their fields unchanged.
            if (this.m_Initialized)
            {
                return false;
            }



            // Same fifteen-lookup sequence as the other numbered step-charge rows.
            this.No = this.QueryInt("No");
            this.Group = this.QueryInt("Group");
            this.Name = this.QueryString("Name");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");


            // Final step delegated to ThemeConfig, whose result is returned.
            return base.Initialize();
        }


    }


    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    [Config(AppType.AllServer)]
    public class ThemeStepChargeConfig_539Category : ThemeConfigCategory
    {
        /// <summary>
        /// Static handle for the ThemeStepChargeConfig_539 category, assigned at the end of
        /// EndInit.
        /// </summary>
        public static ThemeStepChargeConfig_539Category Instance;


        /// <summary>
        /// Row class for this table, the fifteen-column layout.
        /// </summary>
        public override Type ConfigType => typeof(ThemeStepChargeConfig_539);

        /// <summary>
        /// Relative path of the _539 table file.
        /// </summary>
        public override String ConfigFile => @"Theme/ThemeStepChargeConfig_539";

        public override void EndInit()
        {
            // Base EndInit must complete before Instance is assigned.
            base.EndInit();
            Instance = this;
        }


    }

    /// <summary>
    /// This class is automatically generated and cannot be modified
    /// </summary>
    public class ThemeStepChargeConfig_539 : ThemeConfig
    {
        /// <summary>
        /// Backing storage for one ThemeStepChargeConfig_539 row, filled on first access.
        /// </summary>
        protected int m_No;
        protected int m_Group;
        protected String m_Name;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected String m_Product;
        protected int m_Worth;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;


        public override int No
        {
            get
            {
                // Any first read loads every column, including the unread ones.
                Initialize();
                return m_No;

            }

            protected set => this.m_No = value;
        }

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;

            }

            protected set => this.m_Group = value;
        }

        public override String Name
        {
            get
            {
                Initialize();
                return m_Name;

            }

            protected set => this.m_Name = value;
        }

        public override int UnlockType
        {
            get
            {
                Initialize();
                return m_UnlockType;

            }

            protected set => this.m_UnlockType = value;
        }

        public override int UnlockValue
        {
            get
            {
                Initialize();
                return m_UnlockValue;

            }

            protected set => this.m_UnlockValue = value;
        }

        /// <summary>
        /// Text column holding Product, filled by QueryString.
        /// </summary>
        public override String Product
        {
            get
            {
                Initialize();
                return m_Product;

            }

            protected set => this.m_Product = value;
        }

        public override int Worth
        {
            get
            {
                Initialize();
                return m_Worth;

            }

            protected set => this.m_Worth = value;
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;

            }

            protected set => this.m_BonusId1 = value;
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;

            }

            protected set => this.m_BonusNum1 = value;
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;

            }

            protected set => this.m_BonusId2 = value;
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;

            }

            protected set => this.m_BonusNum2 = value;
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;

            }

            protected set => this.m_BonusId3 = value;
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;

            }

            protected set => this.m_BonusNum3 = value;
        }

        /// <summary>
        /// Fourth bonus pair id, not part of the ThemeConfig surface.
        /// </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;

            }

            protected set => this.m_BonusId4 = value;
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;

            }

            protected set => this.m_BonusNum4 = value;
        }




        public ThemeStepChargeConfig_539()
        {
            // Sets the inherited bonus flag for every instance at construction.
            this.m_HasBonus = true;

        }

        public override bool Initialize()
        {
            // Returns false without querying once the row is marked initialized.
            if (this.m_Initialized)
            {
                return false;
            }



            // Fifteen name-keyed lookups in table column order, each stored through a protected
            // setter so no getter is re-entered.
            this.No = this.QueryInt("No");
            this.Group = this.QueryInt("Group");
            this.Name = this.QueryString("Name");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
            this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");


            // Base initialization runs after all fifteen fields are populated, and its result is
            // returned.
            return base.Initialize();
        }


    }
}
