/*
 * Defines the category that loads level detail records from the "Chapters/LevelDetailConfig"
 * resource, and the record type that describes each troop entry. Each record reads its fields
 * lazily. Every property getter first calls Initialize. On the first call, Initialize copies all
 * fields from the raw record's queries and then defers to the base class. The category publishes
 * itself through a static Instance only after its base EndInit has finished.
 */
namespace ETHotfix
{
    [Config]
    public class LevelDetailConfigCategory : ACategory<LevelDetailConfig>
    {
        /// <summary>
        /// Stays null until EndInit runs, so callers must not read it before the category has
        /// finished loading.
        /// </summary>
        public static LevelDetailConfigCategory Instance;

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LevelDetailConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Chapters/LevelDetailConfig";
            }
        }

        /// <summary>
        /// The base EndInit runs before Instance is assigned, so the category is not published
        /// while it is only partly built.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// All data is read on demand. The protected setters only store the value and never call
    /// Initialize, which lets Initialize use them without recursing back into itself.
    /// </summary>
    public class LevelDetailConfig : TroopsConfig
    {
        protected int m_Wave;
        protected int m_UnitID;
        protected bool m_IsTeam;
        protected int m_Level;
        protected int m_ShowLv;
        protected int m_Num;
        protected float[] m_Delay;
        protected float m_RandomLength;
        protected int m_BirthType;
        protected LevelBirthDirect m_BirthDirect;
        protected int[] m_BirthPos;
        protected int m_Site;
        protected DData m_Other;
        protected int m_HolyLevel;
        protected bool m_Disable;

        /// <summary>
        /// 设置等级
        /// </summary>
        public void SetLevel(int lv, int showLv)
        {
            // Loading runs first so the queried values are already in place before the override.
            // If loading had not happened yet, a later getter would trigger Initialize, and its
            // Level and ShowLv queries would replace the values set here.
            Initialize();
            Level = lv;
            ShowLv = showLv;
        }

        /// <summary>
        /// Each getter follows the same pattern: load on first access, then return the backing
        /// field. After loading, the call is a cheap early return.
        /// </summary>
        public override int Wave
        {
            get
            {
                Initialize();
                return this.m_Wave;
            }
            protected set
            {
                this.m_Wave = value;
            }
        }
        public override int UnitID
        {
            get
            {
                Initialize();
                return this.m_UnitID;
            }
            protected set
            {
                this.m_UnitID = value;
            }
        }
        public override bool IsTeam
        {
            get
            {
                Initialize();
                return this.m_IsTeam;
            }
            protected set
            {
                this.m_IsTeam = value;
            }
        }
        public override int Level
        {
            get
            {
                Initialize();
                return this.m_Level;
            }
            protected set
            {
                this.m_Level = value;
            }
        }
        public override int ShowLv
        {
            get
            {
                Initialize();
                return this.m_ShowLv;
            }
            protected set
            {
                this.m_ShowLv = value;
            }
        }
        public override int Num
        {
            get
            {
                Initialize();
                return this.m_Num;
            }
            protected set
            {
                this.m_Num = value;
            }
        }
        public override float[] Delay
        {
            get
            {
                Initialize();
                return this.m_Delay;
            }
            protected set
            {
                this.m_Delay = value;
            }
        }
        /// <summary>
        /// Unlike most members here, this one is not an override, so it is reachable only through
        /// this type and not through the base troop type.
        /// </summary>
        public float RandomLength
        {
            get
            {
                Initialize();
                return this.m_RandomLength;
            }
            protected set
            {
                this.m_RandomLength = value;
            }
        }
        public override int BirthType
        {
            get
            {
                Initialize();
                return this.m_BirthType;
            }
            protected set
            {
                this.m_BirthType = value;
            }
        }
        public LevelBirthDirect BirthDirect
        {
            get
            {
                Initialize();
                return this.m_BirthDirect;
            }
            protected set
            {
                this.m_BirthDirect = value;
            }
        }
        public override int[] BirthPos
        {
            get
            {
                Initialize();
                return this.m_BirthPos;
            }
            protected set
            {
                this.m_BirthPos = value;
            }
        }
        public override int Site
        {
            get
            {
                Initialize();
                return this.m_Site;
            }
            protected set
            {
                this.m_Site = value;
            }
        }
        public override DData Other
        {
            get
            {
                Initialize();
                return this.m_Other;
            }
            protected set
            {
                this.m_Other = value;
            }
        }
        public int HolyLevel
        {
            get
            {
                Initialize();
                return this.m_HolyLevel;
            }
            protected set
            {
                this.m_HolyLevel = value;
            }
        }
        public bool Disable
        {
            get
            {
                Initialize();
                return this.m_Disable;
            }
            protected set
            {
                this.m_Disable = value;
            }
        }

        /// <summary>
        /// m_HasBonus is inherited state that this type fixes to false for every instance.
        /// </summary>
        public LevelDetailConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false when loading has already happened. Otherwise it returns whatever the base
        /// Initialize returns.
        /// </summary>
        public override bool Initialize()
        {
            // This guard makes repeated calls from every getter free once loading is done. It also
            // keeps SetLevel's values from being overwritten on later reads.
            if (this.m_Initialized)
                return false;

            // Each query reads the raw config entry under the given key. The "S" variants parse
            // Delay, BirthPos and Other from a single encoded value.
            this.Wave = QueryInt("Wave");
            this.UnitID = QueryInt("UnitID");
            this.IsTeam = QueryBoolean("IsTeam");
            this.Level = QueryInt("Level");
            this.ShowLv = QueryInt("ShowLv");
            this.Num = QueryInt("Num");
            this.Delay = QueryFloatArrayS("Delay");
            this.RandomLength = QueryFloat("RandomLength");
            this.BirthType = QueryInt("BirthType");
            this.BirthDirect = QueryEnum<LevelBirthDirect>("BirthDirect");
            this.BirthPos = QueryIntArrayS("BirthPos");
            this.Site = QueryInt("Site");
            this.Other = QueryDataS("Other");
            this.HolyLevel = QueryInt("HolyLevel");
            this.Disable = QueryBoolean("Disable");
            // The base step runs last, after every field of this type has been assigned.
            return base.Initialize();
        }
    }
}
