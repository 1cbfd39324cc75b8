/*
 * Reads one theme row's columns into properties on first access and resolves missing values from
 * the shared theme pool entry (Theme), which supplies defaults for name, description, items, step
 * timing and sub-config names. Each property getter calls Initialize, so the first read of any
 * property loads every column through the base config's Query helpers. Later calls skip the reload
 * once the base marks the row initialized. Time helpers combine the resolved step length and unit
 * with a running theme's start time and step index. ThemeGroupConfig collects rows sharing a
 * GroupId and records the first listed row and the first non-shop row.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    public class ThemesConfig : ETModel.IConfig
    {
        public const int None = 0;

        /// <summary>
        /// Cached pool entry for ThemeId, filled on first read of Theme and reused afterward, so a
        /// ThemeId change after that read is not seen.
        /// </summary>
        private ThemePoolConfig m_ThemeConfig;

        /// <summary>
        /// Backing fields written only by Initialize through the protected setters; the public
        /// getters read them after forcing Initialize.
        /// </summary>
        protected int m_GroupId;
        protected int m_ThemeId;
        protected string m_Name;
        protected string m_Desc;
        protected string[] m_Tips;
        protected bool m_InList;
        protected bool m_Disable;
        protected string m_GiftType;
        protected string m_ChargeItem;
        protected int m_Card;
        protected int m_RefConfig;
        protected string m_Config;
        protected string m_Task;
        protected string m_Config2;
        protected string m_Config3;
        protected int m_CondType;
        protected int m_CondValue;
        protected int m_CondType2;
        protected int m_CondValue2;
        protected bool m_Mutex;
        protected int m_AheadTime;
        protected int m_ServerLower;
        protected int m_ServerUpper;
        protected int m_ServerLimit;
        protected int m_OpenType;
        protected int m_OpenDelay;
        protected int m_StartTime;
        protected int m_EndTime;
        protected int m_Duration;
        protected ETModel.TimeUnitType m_DurationUnit;
        protected int m_Step;
        protected ETModel.TimeUnitType m_StepUnit;
        protected int m_Interval;
        protected ETModel.TimeUnitType m_IntervalUnit;
        protected int m_Loops;
        protected int m_ScoreItem;
        protected int[] m_Items;
        protected int[] m_ShowAdd;
        protected bool m_NoDiamond;
        protected string m_JumpType;
        protected int m_ShowIcon;
        protected int m_ShowBg;

        public ThemeGroupConfig Group
        {
            get
            {
                // Not cached: every read asks the category for the group by GroupId again.
                return ThemesConfigCategory.Instance.GetGroup(GroupId);
            }
        }

        public ThemePoolConfig Theme
        {
            get
            {
                return m_ThemeConfig ?? (m_ThemeConfig = ThemePoolConfigCategory.Instance.Get(ThemeId));
            }
        }

        public bool IsShop
        {
            get
            {
                // Case-sensitive substring match on the pool entry's Entity string, so any entity
                // type containing "Shop" anywhere counts as a shop.
                return GetEntityType().Contains("Shop");
            }
        }

        public int RankType
        {
            get
            {
                return Theme.RankType;
            }
        }

        /// <summary>
        /// Zero in ServerLower or ServerUpper means that side has no bound; the lower bound is
        /// inclusive and the upper exclusive, so with 5 and 10 a time of 5 is enabled and 10 is
        /// not. A disabled row fails before either bound is checked.
        /// </summary>
        public bool IsEnable(long time)
        {
            if (Disable)
            {
                return false;
            }
            if (ServerLower > 0 && time < ServerLower)
            {
                return false;
            }
            if (ServerUpper > 0 && time >= ServerUpper)
            {
                return false;
            }
            return true;
        }

        public int GetZoneDayLimit()
        {
            return Theme.ZoneDays;
        }

        /// <summary>
        /// Returns true while the zone is still too young: with ZoneDays 7 and GetZoneLastDays
        /// returning 3 the row is limited, and a limit of 0 or less never limits.
        /// </summary>
        public bool IsZoneDayLimit(ETModel.ZoneWorldProfile profile, long time = -1L)
        {
            int limit = GetZoneDayLimit();
            return limit > 0 && profile.GetZoneLastDays(time) < limit;
        }

        public ThemeConfigCategory GetCategory()
        {
            // The null-coalescing fallback reaches the pool's Config only when the row's Config is
            // null; an empty string is kept and passed on, unlike GetDesc, which also falls back
            // on empty.
            string config = Config ?? Theme.Config;
            if (config == null)
            {
                // Returns null rather than throwing, so callers must check the result before use.
                ETModel.Log.Warning($"ThemeConfig配置为空，检查是否配置或者重写: {this}");
                return null;
            }
            return ConfigComponentHelper.GetCategory<ThemeConfigCategory>(ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, config);
        }

        public ThemeTaskConfigCategory GetTaskCategory()
        {
            // Unlike GetCategory, a null task name from both sources is passed straight to the
            // helper with no warning.
            string task = Task ?? Theme.Task;
            return ConfigComponentHelper.GetCategory<ThemeTaskConfigCategory>(ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, task);
        }

        /// <summary>
        /// The caller picks the category type; the name comes from the row's Config2, or the pool's
        /// Config2 when the row's is null.
        /// </summary>
        public T GetCategory2<T>() where T : ETModel.ACategory
        {
            string config = Config2 ?? Theme.Config2;
            return ConfigComponentHelper.GetCategory<T>(ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, config);
        }

        public T GetCategory3<T>() where T : ETModel.ACategory
        {
            string config = Config3 ?? Theme.Config3;
            return ConfigComponentHelper.GetCategory<T>(ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, config);
        }

        public string GetEntityType()
        {
            return Theme.Entity;
        }

        public string GetHandlerType()
        {
            return Theme.Handler;
        }

        public string GetName()
        {
            // Falls back only on null; an empty Name in the row is returned as is.
            return Name ?? Theme.Name;
        }

        public string GetDesc()
        {
            if (!string.IsNullOrEmpty(Desc))
            {
                return Desc;
            }
            return Theme.Desc;
        }

        /// <summary>
        /// Uses the row's Items whenever it has at least one entry; an empty row array means the
        /// pool's Items are returned instead.
        /// </summary>
        public int[] GetItems()
        {
            if (Items.Length == 0)
            {
                return Theme.Items;
            }
            return m_Items;
        }

        /// <summary>
        /// Indexes the resolved array directly, so an empty result throws IndexOutOfRangeException;
        /// GetCostItem returns 0 in that case.
        /// </summary>
        public int GetItem()
        {
            return GetItems()[0];
        }

        public int GetCostItem()
        {
            int[] items = GetItems();
            if (items == null || items.Length == 0)
            {
                return 0;
            }
            return items[0];
        }

        /// <summary>
        /// Needs at least two resolved items, or indexing throws.
        /// </summary>
        public int GetItem2()
        {
            return GetItems()[1];
        }

        public int GetItem(int index)
        {
            return GetItems()[index];
        }

        /// <summary>
        /// ServerLimit is a minimum server day count (0 disables the check), and both unlock
        /// conditions must pass, each evaluated with the same 0L argument.
        /// </summary>
        public bool IsUnlock(ETModel.Role role)
        {
            if (ServerLimit > 0 && role.Daily.ServerDay < ServerLimit)
            {
                return false;
            }
            return ActivityUnlock.IsUnlock(role, CondType, CondValue, 0L) && ActivityUnlock.IsUnlock(role, CondType2, CondValue2, 0L);
        }

        public ChargeConfig GetProduct()
        {
            if (ChargeItem == null)
            {
                return null;
            }
            return ChargeConfigCategory.Instance.GetProduct(ChargeItem);
        }

        /// <summary>
        /// Static and independent of any row; formats the localized mail text keyed
        /// "Mail_WeekCardContent" with the name and day as arguments.
        /// </summary>
        public static string GetMailWeekCard(string name, int day)
        {
            return ETModel.Mail.Localize("Mail_WeekCardContent", name, day);
        }

        /// <summary>
        /// A positive Step in the row overrides the pool's Step; zero or negative falls back.
        /// </summary>
        public int GetStep()
        {
            if (Step > 0)
            {
                return Step;
            }
            return Theme.Step;
        }

        /// <summary>
        /// Keyed on Step rather than StepUnit so the step length and its unit always come from the
        /// same source and are never mixed.
        /// </summary>
        public ETModel.TimeUnitType GetStepUnit()
        {
            if (Step > 0)
            {
                return StepUnit;
            }
            return Theme.StepUnit;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetStepTime(long refTime, int step)
        {
            return ETModel.DateMgr.Game.GetOffsetTime(refTime, step * GetStep(), GetStepUnit());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetStepTime(ETModel.Theme theme)
        {
            // Start of the theme's current step: StartTime plus theme.Step whole steps.
            return GetStepTime(theme.StartTime, theme.Step);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetNextStepTime(ETModel.Theme theme)
        {
            // Start of the step after the current one, one step length beyond GetStepTime(theme).
            return GetStepTime(theme.StartTime, theme.Step + 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetStepEndTime(ETModel.Theme theme)
        {
            return GetStepTime(theme.StartTime, theme.Step + 1);
        }

        /// <summary>
        /// Every getter below calls Initialize before returning its field, so reading any one
        /// property loads all columns; the protected setters only assign and are what Initialize
        /// uses.
        /// </summary>
        public int GroupId
        {
            get { Initialize(); return m_GroupId; }
            protected set { m_GroupId = value; }
        }

        public int ThemeId
        {
            get { Initialize(); return m_ThemeId; }
            protected set { m_ThemeId = value; }
        }

        public string Name
        {
            get { Initialize(); return m_Name; }
            protected set { m_Name = value; }
        }

        public string Desc
        {
            get { Initialize(); return m_Desc; }
            protected set { m_Desc = value; }
        }

        public string[] Tips
        {
            get { Initialize(); return m_Tips; }
            protected set { m_Tips = value; }
        }

        public bool InList
        {
            get { Initialize(); return m_InList; }
            protected set { m_InList = value; }
        }

        public bool Disable
        {
            get { Initialize(); return m_Disable; }
            protected set { m_Disable = value; }
        }

        public string GiftType
        {
            get { Initialize(); return m_GiftType; }
            protected set { m_GiftType = value; }
        }

        public string ChargeItem
        {
            get { Initialize(); return m_ChargeItem; }
            protected set { m_ChargeItem = value; }
        }

        public int Card
        {
            get { Initialize(); return m_Card; }
            protected set { m_Card = value; }
        }

        public int RefConfig
        {
            get { Initialize(); return m_RefConfig; }
            protected set { m_RefConfig = value; }
        }

        public string Config
        {
            get { Initialize(); return m_Config; }
            protected set { m_Config = value; }
        }

        public string Task
        {
            get { Initialize(); return m_Task; }
            protected set { m_Task = value; }
        }

        public string Config2
        {
            get { Initialize(); return m_Config2; }
            protected set { m_Config2 = value; }
        }

        public string Config3
        {
            get { Initialize(); return m_Config3; }
            protected set { m_Config3 = value; }
        }

        public int CondType
        {
            get { Initialize(); return m_CondType; }
            protected set { m_CondType = value; }
        }

        public int CondValue
        {
            get { Initialize(); return m_CondValue; }
            protected set { m_CondValue = value; }
        }

        public int CondType2
        {
            get { Initialize(); return m_CondType2; }
            protected set { m_CondType2 = value; }
        }

        public int CondValue2
        {
            get { Initialize(); return m_CondValue2; }
            protected set { m_CondValue2 = value; }
        }

        public bool Mutex
        {
            get { Initialize(); return m_Mutex; }
            protected set { m_Mutex = value; }
        }

        public int AheadTime
        {
            get { Initialize(); return m_AheadTime; }
            protected set { m_AheadTime = value; }
        }

        public int ServerLower
        {
            get { Initialize(); return m_ServerLower; }
            protected set { m_ServerLower = value; }
        }

        public int ServerUpper
        {
            get { Initialize(); return m_ServerUpper; }
            protected set { m_ServerUpper = value; }
        }

        public int ServerLimit
        {
            get { Initialize(); return m_ServerLimit; }
            protected set { m_ServerLimit = value; }
        }

        public int OpenType
        {
            get { Initialize(); return m_OpenType; }
            protected set { m_OpenType = value; }
        }

        public int OpenDelay
        {
            get { Initialize(); return m_OpenDelay; }
            protected set { m_OpenDelay = value; }
        }

        public int StartTime
        {
            get { Initialize(); return m_StartTime; }
            protected set { m_StartTime = value; }
        }

        public int EndTime
        {
            get { Initialize(); return m_EndTime; }
            protected set { m_EndTime = value; }
        }

        public int Duration
        {
            get { Initialize(); return m_Duration; }
            protected set { m_Duration = value; }
        }

        public ETModel.TimeUnitType DurationUnit
        {
            get { Initialize(); return m_DurationUnit; }
            protected set { m_DurationUnit = value; }
        }

        public int Step
        {
            get { Initialize(); return m_Step; }
            protected set { m_Step = value; }
        }

        public ETModel.TimeUnitType StepUnit
        {
            get { Initialize(); return m_StepUnit; }
            protected set { m_StepUnit = value; }
        }

        public int Interval
        {
            get { Initialize(); return m_Interval; }
            protected set { m_Interval = value; }
        }

        public ETModel.TimeUnitType IntervalUnit
        {
            get { Initialize(); return m_IntervalUnit; }
            protected set { m_IntervalUnit = value; }
        }

        public int Loops
        {
            get { Initialize(); return m_Loops; }
            protected set { m_Loops = value; }
        }

        public int ScoreItem
        {
            get { Initialize(); return m_ScoreItem; }
            protected set { m_ScoreItem = value; }
        }

        /// <summary>
        /// Holds the row's own values only; GetItems applies the fallback to the pool's items when
        /// this array is empty.
        /// </summary>
        public int[] Items
        {
            get { Initialize(); return m_Items; }
            protected set { m_Items = value; }
        }

        public int[] ShowAdd
        {
            get { Initialize(); return m_ShowAdd; }
            protected set { m_ShowAdd = value; }
        }

        public bool NoDiamond
        {
            get { Initialize(); return m_NoDiamond; }
            protected set { m_NoDiamond = value; }
        }

        public string JumpType
        {
            get { Initialize(); return m_JumpType; }
            protected set { m_JumpType = value; }
        }

        public int ShowIcon
        {
            get { Initialize(); return m_ShowIcon; }
            protected set { m_ShowIcon = value; }
        }

        public int ShowBg
        {
            get { Initialize(); return m_ShowBg; }
            protected set { m_ShowBg = value; }
        }

        /// <summary>
        /// m_HasBonus is inherited from the base config; this row type starts with it cleared.
        /// </summary>
        public ThemesConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false without touching fields once m_Initialized is set; otherwise every column
        /// is read by name in one pass and the base result is returned. The setters used here do
        /// not call Initialize, so assigning does not recurse.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            GroupId = QueryInt("GroupId");
            ThemeId = QueryInt("ThemeId");
            Name = QueryString("Name");
            Desc = QueryString("Desc");
            Tips = QueryStringArrayS("Tips");
            InList = QueryBoolean("InList");
            Disable = QueryBoolean("Disable");
            GiftType = QueryString("GiftType");
            ChargeItem = QueryString("ChargeItem");
            Card = QueryInt("Card");
            RefConfig = QueryInt("RefConfig");
            Config = QueryString("Config");
            Task = QueryString("Task");
            Config2 = QueryString("Config2");
            Config3 = QueryString("Config3");
            CondType = QueryInt("CondType");
            CondValue = QueryInt("CondValue");
            CondType2 = QueryInt("CondType2");
            CondValue2 = QueryInt("CondValue2");
            Mutex = QueryBoolean("Mutex");
            AheadTime = QueryInt("AheadTime");
            ServerLower = QueryInt("ServerLower");
            ServerUpper = QueryInt("ServerUpper");
            ServerLimit = QueryInt("ServerLimit");
            OpenType = QueryInt("OpenType");
            OpenDelay = QueryInt("OpenDelay");
            StartTime = QueryInt("StartTime");
            EndTime = QueryInt("EndTime");
            Duration = QueryInt("Duration");
            // Duration, step and interval units are parsed as TimeUnitType enum values rather than
            // as raw integers.
            DurationUnit = QueryEnum<ETModel.TimeUnitType>("DurationUnit");
            Step = QueryInt("Step");
            StepUnit = QueryEnum<ETModel.TimeUnitType>("StepUnit");
            Interval = QueryInt("Interval");
            IntervalUnit = QueryEnum<ETModel.TimeUnitType>("IntervalUnit");
            Loops = QueryInt("Loops");
            ScoreItem = QueryInt("ScoreItem");
            // The S-suffixed Query helpers produce arrays for Tips, Items and ShowAdd; GetItems
            // relies on Items having a Length.
            Items = QueryIntArrayS("Items");
            ShowAdd = QueryIntArrayS("ShowAdd");
            NoDiamond = QueryBoolean("NoDiamond");
            JumpType = QueryString("JumpType");
            ShowIcon = QueryInt("ShowIcon");
            ShowBg = QueryInt("ShowBg");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Groups rows sharing a GroupId, keyed by each row's Id, with Main set to the row the group
    /// was created from.
    /// </summary>
    public class ThemeGroupConfig
    {
        private readonly Dictionary<int, ThemesConfig> m_Datas = new Dictionary<int, ThemesConfig>();

        public int Id { get; private set; }

        public bool Disabled { get; private set; }

        public ThemesConfig Main { get; private set; }

        public ThemesConfig First { get; private set; }

        public ThemesConfig FirstNonShop { get; private set; }

        /// <summary>
        /// Difference in seconds between Main's Duration and the first non-shop row's Duration; 0
        /// when they match or no non-shop row has been added.
        /// </summary>
        public int ReservedDayTime { get; private set; }

        /// <summary>
        /// Main and the Id and Disabled flags come from the creating row even if that row is not
        /// listed; it enters the lookup only when InList is set.
        /// </summary>
        public static ThemeGroupConfig Create(ThemesConfig config)
        {
            ThemeGroupConfig group = new ThemeGroupConfig();
            group.Id = config.GroupId;
            group.Disabled = config.Disable;
            group.Main = config;
            if (config.InList)
            {
                group.Add(config);
            }
            return group;
        }

        /// <summary>
        /// First and FirstNonShop are set once by the earliest qualifying Add and never replaced,
        /// so the order of Add calls decides them. Dictionary.Add throws ArgumentException if a row
        /// with the same Id was already added.
        /// </summary>
        public void Add(ThemesConfig config)
        {
            if (First == null)
            {
                First = config;
            }
            if (FirstNonShop == null && !config.IsShop)
            {
                FirstNonShop = config;
                // ReservedDayTime is computed only when FirstNonShop is first assigned; later
                // non-shop rows with other durations do not change it.
                if (Main.Duration != config.Duration)
                {
                    // Durations are multiplied by 86400 seconds per day: Main 10 and config 7 give
                    // 3 * 86400 = 259200.
                    ReservedDayTime = (Main.Duration - config.Duration) * 86400;
                }
            }
            m_Datas.Add(config.Id, config);
        }

        /// <summary>
        /// Looks up by row Id through the shared collection helper, not by ThemeId.
        /// </summary>
        public ThemesConfig GetConfig(int id)
        {
            return ETModel.CollectionHelper.GetValue<int, ThemesConfig>(m_Datas, id);
        }

        /// <summary>
        /// Linear scan matching ThemeId; if several rows share a ThemeId, the one the dictionary
        /// enumerates first is returned, and null when none match.
        /// </summary>
        public ThemesConfig GetConfigByType(int type)
        {
            foreach (ThemesConfig config in m_Datas.Values)
            {
                if (config.ThemeId == type)
                {
                    return config;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the dictionary's live key collection, so rows added later appear in it.
        /// </summary>
        public IEnumerable<int> GetKeys()
        {
            return m_Datas.Keys;
        }

        /// <summary>
        /// Live view of the stored rows, in dictionary enumeration order; it contains only rows
        /// added through Add.
        /// </summary>
        public IEnumerable<ThemesConfig> GetValues()
        {
            return m_Datas.Values;
        }

        public bool Contains(int id)
        {
            return m_Datas.ContainsKey(id);
        }
    }
}
