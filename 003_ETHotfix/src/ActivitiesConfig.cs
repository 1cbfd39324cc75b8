/*
 * Holds one row of the activity type table and exposes its columns as lazily loaded properties.
 * Every property getter first calls Initialize. On its first run, Initialize reads each named
 * column through the base IConfig query helpers, stores it in the matching m_ field and then
 * defers to base.Initialize. The integer constants are activity type ids, and the string constants
 * are localization keys that the static mail helpers pass to ETModel.Mail.Localize. Helper methods
 * pair the main gift type and charge item with the parallel GiftTypes and ChargeItems arrays, and
 * turn the Config, Task and ShareTask names into config categories.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// 活动类型表
    /// </summary>
    public class ActivitiesConfig : ETModel.IConfig
    {
        /// <summary>
        /// None is 0, a number that none of the activity type ids below reuse.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Localization keys; the static GetMail helpers hand them, with an activity name, to
        /// ETModel.Mail.Localize to build mail titles and bodies.
        /// </summary>
        public const string Mail_ActivityTitle = "Mail_ActivityTitle";
        public const string Mail_ActivityTitleD = "Mail_ActivityTitleD";
        public const string Mail_ActivityContent = "Mail_ActivityContent";
        public const string Mail_ActivityRank = "Mail_ActivityRank";
        public const string Mail_ActivityOverflow = "Mail_ActivityOverflow";
        public const string Mail_ItemExpiredTitle = "Mail_ItemExpiredTitle";
        public const string Mail_ItemExpiredContent = "Mail_ItemExpiredContent";

        /// <summary>
        /// Activity type ids. They are compile-time constants, so any comparison against one embeds
        /// the number, and renumbering an id changes which activity that comparison matches.
        /// </summary>
        public const int Charge = 1;
        public const int VipCard = 2;
        public const int Daily = 3;
        public const int Weekly = 4;
        public const int PassTrial = 5;
        public const int PassFight = 6;
        public const int Monthly = 7;
        public const int FreeDraw = 8;
        public const int FeatureCard = 9;
        public const int SevenLogin = 10;
        public const int FirstCharge = 11;
        public const int Ads = 13;
        public const int DailySign = 14;
        public const int Adventure = 15;
        public const int PowerSprint = 16;
        public const int GrowSprint = 17;
        public const int NoviceGift = 18;
        public const int FundTower = 19;
        public const int FundChapter = 20;
        public const int WeChat = 21;
        public const int TapSign = 22;
        public const int Shape = 23;
        public const int Hero = 24;
        public const int Weekend = 25;
        public const int DailyCharge = 26;
        public const int SupplyNormal = 27;
        public const int SupplySuper = 28;
        public const int GiftGrow = 29;
        public const int QQGroup = 30;
        public const int RemnantExplore = 31;
        public const int RemnantGift = 32;
        public const int RemnantShop = 33;
        public const int RemnantShow = 34;
        public const int RemnantDaily = 35;
        public const int RemnantPresent = 36;
        public const int GloryJourney = 37;
        public const int NewJump = 38;
        public const int DressShop = 39;

        public const int DailyChargeShop1 = 40;
        public const int DailyChargeShop2 = 41;
        public const int DailyChargeShop3 = 42;
        public const int DiamondMonthlyCard = 43;
        
        public const int FundFishing = 44;
        public const int FundTitle = 45;
        public const int FishGift = 46;
        public const int DevelopSpecialOffer = 47;
        public const int ChallengeDungeon = 48;
        public const int StrategyStation = 49;
        public const int Maze = 50;
        public const int Discord = 51;
        public const int FaceBookSign = 52;
        public const int HeroSpirit = 53;


        /// <summary>
        /// Review sits at 999, far above the consecutive ids, so new ids can keep counting up from
        /// 53 without meeting it.
        /// </summary>
        public const int Review = 999;

        /// <summary>
        /// 停用
        /// </summary>
        protected bool m_Disable;

        /// <summary>
        /// 名称
        /// </summary>
        protected string m_Name;

        /// <summary>
        /// 卡池ID
        /// </summary>
        protected int m_Card;

        /// <summary>
        /// 礼包类型
        /// </summary>
        protected string m_GiftType;

        /// <summary>
        /// 消耗道具
        /// </summary>
        protected string m_ChargeItem;

        /// <summary>
        /// 活动配置
        /// </summary>
        protected string m_Config;

        /// <summary>
        /// 任务组
        /// </summary>
        protected string m_Task;

        /// <summary>
        /// 分享任务组
        /// </summary>
        protected string m_ShareTask;

        /// <summary>
        /// 客户端类型
        /// </summary>
        protected string m_ClientEntity;

        /// <summary>
        /// 服务端类型
        /// </summary>
        protected string m_Entity;

        /// <summary>
        /// 客户端数据操作类型
        /// </summary>
        protected string m_Handler;

        /// <summary>
        /// 界面类型（-1-无任何功能，1-签到，2-活动，3-系列活动，4-网页相关活动，5-客服接入，6-跳转）
        /// </summary>
        protected int m_ViewType;

        /// <summary>
        /// 默认界面ID
        /// </summary>
        protected int m_ViewValue;

        /// <summary>
        /// 开启条件（1-达等级累加），其它条件及条件值全部置0时均视为解锁
        /// </summary>
        protected int m_CondType;

        /// <summary>
        /// 开启条件值
        /// </summary>
        protected int m_CondValue;

        /// <summary>
        /// 开启时间模式（1-时间戳，2-开启时长，3-周期循环）
        /// </summary>
        protected int m_OpenType;

        /// <summary>
        /// 延迟开启天数
        /// </summary>
        protected int m_OpenDelay;

        /// <summary>
        /// 开始标记
        /// </summary>
        protected int m_StartTime;

        /// <summary>
        /// 结束标记
        /// </summary>
        protected int m_EndTime;

        /// <summary>
        /// 持续时间
        /// </summary>
        protected int m_Duration;

        /// <summary>
        /// 时间单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        protected ETModel.TimeUnitType m_DurationUnit;

        /// <summary>
        /// 步进时长
        /// </summary>
        protected int m_Step;

        /// <summary>
        /// 步进单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        protected ETModel.TimeUnitType m_StepUnit;

        /// <summary>
        /// 间隔时长
        /// </summary>
        protected int m_Interval;

        /// <summary>
        /// 间隔单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        protected ETModel.TimeUnitType m_IntervalUnit;

        /// <summary>
        /// 开启次数
        /// </summary>
        protected int m_Loops;

        /// <summary>
        /// 可用道具
        /// </summary>
        protected int m_Item;

        /// <summary>
        /// 礼包类型2
        /// </summary>
        protected string[] m_GiftTypes;

        /// <summary>
        /// 消耗道具2
        /// </summary>
        protected string[] m_ChargeItems;

		/// <summary>
		/// Read from the NeedTip column; ActivitiesConfigCategory gathers every row with this flag
		/// set into the list that GetTipConfig scans.
		/// </summary>
		protected bool m_NeedTip;

        /// <summary>
        /// 赠送钻石
        /// </summary>
        protected int m_FreeDiamond;

        /// <summary>
        /// 限时礼包没弹窗
        /// </summary>
        protected bool m_NoUnlockPop;

        /// <summary>
        /// True when the ShareTask column names a group; reading ShareTask runs Initialize first,
        /// so this works before any other property has been touched.
        /// </summary>
        public bool HasShareTask => !string.IsNullOrEmpty(ShareTask);

        public static string GetMailTitle(string name)
        {
            return ETModel.Mail.Localize(Mail_ActivityTitle, name);
        }

        public static string GetMailDailyTitle(string name)
        {
            return ETModel.Mail.Localize(Mail_ActivityTitle, name);
        }

        public static string GetMailContent(string name)
        {
            return ETModel.Mail.Localize(Mail_ActivityContent, name);
        }

        public static string GetMailOverflow(string name)
        {
            return ETModel.Mail.Localize(Mail_ActivityOverflow, name);
        }

        public static string GetMailExpiredTitle(string name)
        {
            return ETModel.Mail.Localize(Mail_ItemExpiredTitle);
        }

        public static string GetMailExpiredContent(string name)
        {
            return ETModel.Mail.Localize(Mail_ItemExpiredContent, name);
        }

        /// <summary>
        /// Passes this row's CondType and CondValue, with a fixed 0 as the last argument, to
        /// ActivityUnlock.IsUnlock and returns its answer; the attribute only asks the JIT to
        /// inline this thin wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool IsUnlock(ETModel.Role role)
        {
            return ActivityUnlock.IsUnlock(role, CondType, CondValue, 0);
        }

        /// <summary>
        /// Returns the same key whatever the row, so every locked activity reports one message; the
        /// key is returned as is, not localized here.
        /// </summary>
        public string GetUnlockError()
        {
            return "Activity_Locked";
        }

        /// <summary>
        /// Index 0, or any negative index, selects the main GiftType; an index n above 0 selects
        /// GiftTypes[n - 1], so index 1 is the first extra type. An index past the array end, or a
        /// positive index while GiftTypes is null, throws.
        /// </summary>
        public string GetGiftType(int index)
        {
            if (index > 0)
            {
                return GiftTypes[index - 1];
            }

            return GiftType;
        }

        /// <summary>
        /// Mirrors GetGiftType: the default 0 gives ChargeItem, and n above 0 gives ChargeItems[n -
        /// 1], so a gift type and its charge item share one index.
        /// </summary>
        public string GetChargeItem(int index = 0)
        {
            if (index > 0)
            {
                return ChargeItems[index - 1];
            }

            return ChargeItem;
        }

        /// <summary>
        /// Finds the charge item paired with a gift type: the main GiftType maps to ChargeItem, and
        /// GiftTypes[i] maps to ChargeItems[i]. For example, with GiftTypes {"a","b"} and
        /// ChargeItems {"x","y"}, "b" is found at 1 and gives "y". An unknown type yields null, and
        /// Array.IndexOf throws ArgumentNullException if the main type did not match and GiftTypes
        /// is null.
        /// </summary>
        public string GetChargeItem(string giftType)
        {
            if (GiftType == giftType)
            {
                return ChargeItem;
            }

            int index = Array.IndexOf(GiftTypes, giftType);
            if (index >= 0)
            {
                return ChargeItems[index];
            }

            return null;
        }

        /// <summary>
        /// Inverse of GetGiftType: the main type gives 0 and GiftTypes[i] gives i + 1, so the
        /// second extra type gives 2. A type found in neither place also gives 0, because IndexOf
        /// returns -1 and 1 is added.
        /// </summary>
        public int GetGiftTypeIndex(string giftType)
        {
            if (GiftType == giftType)
            {
                return 0;
            }

            return Array.IndexOf(GiftTypes, giftType) + 1;
        }

        /// <summary>
        /// Fetches, from the shared ConfigComponent instance, the ActivityConfigCategory selected
        /// by this row's Config string. The two task methods below do the same for the Task and
        /// ShareTask strings, returning ActivityTaskConfigCategory.
        /// </summary>
        public ActivityConfigCategory GetCategory()
        {
            return ConfigComponentHelper.GetCategory<ActivityConfigCategory>(
                ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, Config);
        }

        public ActivityTaskConfigCategory GetTaskCategory()
        {
            return ConfigComponentHelper.GetCategory<ActivityTaskConfigCategory>(
                ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, Task);
        }

        /// <summary>
        /// Check HasShareTask first; for a row without a share task, this lookup is handed a null
        /// or empty name.
        /// </summary>
        public ActivityTaskConfigCategory GetShareTaskCategory()
        {
            return ConfigComponentHelper.GetCategory<ActivityTaskConfigCategory>(
                ETModel.SingleComponent<ETModel.ConfigComponent>.Instance, ShareTask);
        }

        /// <summary>
        /// 停用
        /// </summary>
        public bool Disable
        {
            // Every getter in this class has this shape: Initialize runs first, so the field is
            // filled from the row on first access. The setters are protected and write only the
            // field, which lets Initialize fill values without calling back into itself.
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set { this.m_Disable = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set { this.m_Name = value; }
        }

        /// <summary>
        /// 卡池ID
        /// </summary>
        public int Card
        {
            get
            {
                Initialize();
                return m_Card;
            }
            protected set { this.m_Card = value; }
        }

        /// <summary>
        /// 礼包类型
        /// </summary>
        public string GiftType
        {
            get
            {
                // ActivitiesConfigCategory puts a non-empty GiftType, along with every GiftTypes
                // entry, into one gift-to-id map, so each value must be unique across the whole
                // table.
                Initialize();
                return m_GiftType;
            }
            protected set { this.m_GiftType = value; }
        }

        /// <summary>
        /// 消耗道具
        /// </summary>
        public string ChargeItem
        {
            get
            {
                // A non-empty ChargeItem is what ActivitiesConfigCategory.CanUpgrade reports as
                // true for this row's id.
                Initialize();
                return m_ChargeItem;
            }
            protected set { this.m_ChargeItem = value; }
        }

        /// <summary>
        /// 活动配置
        /// </summary>
        public string Config
        {
            get
            {
                Initialize();
                return m_Config;
            }
            protected set { this.m_Config = value; }
        }

        /// <summary>
        /// 任务组
        /// </summary>
        public string Task
        {
            get
            {
                Initialize();
                return m_Task;
            }
            protected set { this.m_Task = value; }
        }

        /// <summary>
        /// 分享任务组
        /// </summary>
        public string ShareTask
        {
            get
            {
                Initialize();
                return m_ShareTask;
            }
            protected set { this.m_ShareTask = value; }
        }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public string ClientEntity
        {
            get
            {
                Initialize();
                return m_ClientEntity;
            }
            protected set { this.m_ClientEntity = value; }
        }

        /// <summary>
        /// 服务端类型
        /// </summary>
        public string Entity
        {
            get
            {
                Initialize();
                return m_Entity;
            }
            protected set { this.m_Entity = value; }
        }

        /// <summary>
        /// 客户端数据操作类型
        /// </summary>
        public string Handler
        {
            get
            {
                Initialize();
                return m_Handler;
            }
            protected set { this.m_Handler = value; }
        }

        /// <summary>
        /// 界面类型（-1-无任何功能，1-签到，2-活动，3-系列活动，4-网页相关活动，5-客服接入，6-跳转）
        /// </summary>
        public int ViewType
        {
            get
            {
                Initialize();
                return m_ViewType;
            }
            protected set { this.m_ViewType = value; }
        }

        /// <summary>
        /// 默认界面ID
        /// </summary>
        public int ViewValue
        {
            get
            {
                Initialize();
                return m_ViewValue;
            }
            protected set { this.m_ViewValue = value; }
        }

        /// <summary>
        /// 开启条件（1-达等级累加），其它条件及条件值全部置0时均视为解锁
        /// </summary>
        public int CondType
        {
            get
            {
                Initialize();
                // Besides feeding IsUnlock, ActivitiesConfigCategory.GetTipConfig reads this and
                // acts only on the values 2 and 8.
                return m_CondType;
            }
            protected set { this.m_CondType = value; }
        }

        /// <summary>
        /// 开启条件值
        /// </summary>
        public int CondValue
        {
            get
            {
                Initialize();
                // GetTipConfig compares this directly with a pass level for CondType 2, and first
                // converts it through LevelHelper.GetPreLevelCount for CondType 8.
                return m_CondValue;
            }
            protected set { this.m_CondValue = value; }
        }

        /// <summary>
        /// 开启时间模式（1-时间戳，2-开启时长，3-周期循环）
        /// </summary>
        public int OpenType
        {
            get
            {
                Initialize();
                return m_OpenType;
            }
            protected set { this.m_OpenType = value; }
        }

        /// <summary>
        /// 延迟开启天数
        /// </summary>
        public int OpenDelay
        {
            get
            {
                Initialize();
                return m_OpenDelay;
            }
            protected set { this.m_OpenDelay = value; }
        }

        /// <summary>
        /// 开始标记
        /// </summary>
        public int StartTime
        {
            get
            {
                Initialize();
                return m_StartTime;
            }
            protected set { this.m_StartTime = value; }
        }

        /// <summary>
        /// Counterpart of StartTime, read as an int from the EndTime column.
        /// </summary>
        public int EndTime
        {
            get
            {
                Initialize();
                return m_EndTime;
            }
            protected set { this.m_EndTime = value; }
        }

        /// <summary>
        /// 持续时间
        /// </summary>
        public int Duration
        {
            get
            {
                Initialize();
                return m_Duration;
            }
            protected set { this.m_Duration = value; }
        }

        /// <summary>
        /// 时间单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        public ETModel.TimeUnitType DurationUnit
        {
            get
            {
                Initialize();
                // Read with QueryEnum, so the column value arrives as ETModel.TimeUnitType; Step
                // and Interval carry their own units in the same way.
                return m_DurationUnit;
            }
            protected set { this.m_DurationUnit = value; }
        }

        /// <summary>
        /// 步进时长
        /// </summary>
        public int Step
        {
            get
            {
                Initialize();
                return m_Step;
            }
            protected set { this.m_Step = value; }
        }

        /// <summary>
        /// 步进单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        public ETModel.TimeUnitType StepUnit
        {
            get
            {
                Initialize();
                return m_StepUnit;
            }
            protected set { this.m_StepUnit = value; }
        }

        /// <summary>
        /// 间隔时长
        /// </summary>
        public int Interval
        {
            get
            {
                Initialize();
                return m_Interval;
            }
            protected set { this.m_Interval = value; }
        }

        /// <summary>
        /// 间隔单位类型（1-秒，2-分钟，3-小时，4-天，5-月）
        /// </summary>
        public ETModel.TimeUnitType IntervalUnit
        {
            get
            {
                Initialize();
                return m_IntervalUnit;
            }
            protected set { this.m_IntervalUnit = value; }
        }

        /// <summary>
        /// 开启次数
        /// </summary>
        public int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set { this.m_Loops = value; }
        }

        /// <summary>
        /// 可用道具
        /// </summary>
        public int Item
        {
            get
            {
                // ActivitiesConfigCategory maps each positive Item to this row's id, so two rows
                // with the same positive Item make that map's Add throw during category setup.
                Initialize();
                return m_Item;
            }
            protected set { this.m_Item = value; }
        }

        /// <summary>
        /// 礼包类型2
        /// </summary>
        public string[] GiftTypes
        {
            get
            {
                // May be null, which the category checks for; GetGiftType and GetGiftTypeIndex
                // index or search it directly once the main type does not apply.
                Initialize();
                return m_GiftTypes;
            }
            protected set { this.m_GiftTypes = value; }
        }

        /// <summary>
        /// 消耗道具2
        /// </summary>
        public string[] ChargeItems
        {
            get
            {
                // Parallel to GiftTypes: entry i belongs to GiftTypes[i], so both arrays need the
                // same order and ChargeItems at least the same length.
                Initialize();
                return m_ChargeItems;
            }
            protected set { this.m_ChargeItems = value; }
        }

        public bool NeedTip
        {
            get
            {
                Initialize();
                return m_NeedTip;
            }
            protected set { this.m_NeedTip = value; }
        }

        /// <summary>
        /// 赠送钻石
        /// </summary>
        public int FreeDiamond
        {
            get
            {
                Initialize();
                return m_FreeDiamond;
            }
            protected set { this.m_FreeDiamond = value; }
        }

        /// <summary>
        /// 限时礼包没弹窗
        /// </summary>
        public bool NoUnlockPop
        {
            get
            {
                // ActivitiesConfigCategory.NoUnlockPop returns this flag, or true when no row
                // exists for the id.
                Initialize();
                return m_NoUnlockPop;
            }
            protected set { this.m_NoUnlockPop = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public ActivitiesConfig()
        {
            // m_HasBonus is a base field; this table sets it false, whereas
            // ActivityAdventureConfig sets it true.
            this.m_HasBonus = false;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override bool Initialize()
        {
            // Guard for the lazy load: while m_Initialized is set, the getters' calls return false
            // at once and leave the loaded fields alone.
            if (m_Initialized)
            {
                return false;
            }

            // Column names match the property names one for one, and lookup is by name, so
            // renaming a property also needs the matching string changed.
            this.Disable = base.QueryBoolean("Disable");
            this.Name = base.QueryString("Name");
            this.Card = base.QueryInt("Card");
            this.GiftType = base.QueryString("GiftType");
            this.ChargeItem = base.QueryString("ChargeItem");
            this.Config = base.QueryString("Config");
            this.Task = base.QueryString("Task");
            this.ShareTask = base.QueryString("ShareTask");
            this.ClientEntity = base.QueryString("ClientEntity");
            this.Entity = base.QueryString("Entity");
            this.Handler = base.QueryString("Handler");
            this.ViewType = base.QueryInt("ViewType");
            this.ViewValue = base.QueryInt("ViewValue");
            this.CondType = base.QueryInt("CondType");
            this.CondValue = base.QueryInt("CondValue");
            this.OpenType = base.QueryInt("OpenType");
            this.OpenDelay = base.QueryInt("OpenDelay");
            this.StartTime = base.QueryInt("StartTime");
            this.EndTime = base.QueryInt("EndTime");
            this.Duration = base.QueryInt("Duration");
            this.DurationUnit = base.QueryEnum<ETModel.TimeUnitType>("DurationUnit");
            this.Step = base.QueryInt("Step");
            this.StepUnit = base.QueryEnum<ETModel.TimeUnitType>("StepUnit");
            this.Interval = base.QueryInt("Interval");
            this.IntervalUnit = base.QueryEnum<ETModel.TimeUnitType>("IntervalUnit");
            this.Loops = base.QueryInt("Loops");
            this.Item = base.QueryInt("Item");
            // Both arrays come from their columns through QueryStringArrayS; the category treats a
            // null GiftTypes as meaning no extra types.
            this.GiftTypes = base.QueryStringArrayS("GiftTypes");
            this.ChargeItems = base.QueryStringArrayS("ChargeItems");
            this.NeedTip = base.QueryBoolean("NeedTip");
            this.FreeDiamond = base.QueryInt("FreeDiamond");
            this.NoUnlockPop = base.QueryBoolean("NoUnlockPop");
            // The base Initialize runs last, after every field is filled, and its result is what
            // the first load returns.
            return base.Initialize();
        }
    }
}
