/*
 * Loads the figure item table and builds lookup tables from its rows once they are in.
 * OnInitialized walks every row to record the highest id per ChildType, the ids per ChildType and
 * the distinct unlock values per unlock type. It also records, for ChildType 1 rows, the unit icon
 * map and the unit-free ids kept as player images. The query methods read those tables and filter
 * by each row's own flags, ItemOpenConfigCategory, unit and dress configs, and the player's or
 * legion's state. FigureItemConfig holds one row, and FigureUnlock names its unlock types.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{

    [ConfigAttribute(-1073741568)]
    public class FigureItemConfigCategory : ACategory<FigureItemConfig>
    {
        public const float s_OutlineDistance = 1.5f;
        public const int GenerateIconCount = 44;
        public const int GenerateFrameCount = 5;
        public const string UIAppellationText = "UIAppellationText";

        /// <summary>
        /// OnInitialized rebuilds all five tables from scratch, and the query methods only read
        /// them, so they are null before it runs.
        /// </summary>
        protected Dictionary<int, int> m_MaxDict;
        protected Dictionary<int, int> m_Unit2Icon;
        protected Dictionary<int, List<int>> m_Groups;
        protected Dictionary<int, List<int>> m_UnlockGroups;
        protected List<int> m_PlayerImage;

        public static FigureItemConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_MaxDict = new Dictionary<int, int>();
            m_Unit2Icon = new Dictionary<int, int>();
            m_Groups = new Dictionary<int, List<int>>();
            m_UnlockGroups = new Dictionary<int, List<int>>();
            m_PlayerImage = new List<int>();
            foreach (var figureItemConfig in dict.Values)
            {
                var childtype = figureItemConfig.ChildType;

                // Raises the stored value whenever this Id is larger, so each ChildType ends with
                // the largest Id seen. For example, ids 30001, 30005 and 30003 of one type leave
                // 30005 for GetMaxId.
                if (m_MaxDict.GetValue(childtype) < figureItemConfig.Id)
                    m_MaxDict[childtype] = figureItemConfig.Id;

                // This Add takes an int value, so it is an extension on the list dictionary rather
                // than Dictionary.Add; it files the Id under its ChildType.
                m_Groups.Add(childtype, figureItemConfig.Id);

                // Rows with unlock type None are skipped. For other types each unlock value is
                // recorded once, so every type builds a list of distinct values in visiting order.
                if (figureItemConfig.UnlockType != FigureUnlock.None)
                {
                    var unlockGroupValues = m_UnlockGroups.GetValue(figureItemConfig.UnlockType);
                    if (unlockGroupValues == null)
                    {
                        unlockGroupValues = new List<int>();
                        m_UnlockGroups.Add(figureItemConfig.UnlockType, unlockGroupValues);
                    }
                    if (!unlockGroupValues.Contains(figureItemConfig.UnlockValue))
                    {
                        unlockGroupValues.Add(figureItemConfig.UnlockValue);
                    }
                }

                // Only ChildType 1 rows feed the unit icon map and the player image list. A UnitId
                // of 0 marks a row tied to no unit, which goes to m_PlayerImage for GetPlayerImage
                // to filter.
                if (childtype == 1)
                {
                    if (figureItemConfig.UnitId == 0)
                    {
                        m_PlayerImage.Add(figureItemConfig.Id);
                    }
                    else if (!m_Unit2Icon.ContainsKey(figureItemConfig.Id))
                    {
                        m_Unit2Icon[figureItemConfig.UnitId] = figureItemConfig.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Checks every hero id from UnitConfigCategory against the unit icon map. It logs an error
        /// naming the hero's id and name for each one without a row here, and does not throw, so
        /// loading continues.
        /// </summary>
        public override void Validate()
        {
            foreach (var id in UnitConfigCategory.Instance.GetAllHero())
            {
                if (!m_Unit2Icon.ContainsKey(id))
                {
                    var unitConfig = UnitConfigCategory.Instance.Get(id);
                    Log.Error(new System.NotImplementedException($"{unitConfig.Id}/{unitConfig.Name}未在{ConfigFile}配置头像。"));
                }
            }
        }

        public override System.Type ConfigType => typeof(FigureItemConfig);
        public override string ConfigFile => "FigureItemConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        public int GetUnitIcon(int unitId)
        {
            return m_Unit2Icon.GetValue(unitId);
        }

        /// <summary>
        /// A classId of 0 is read as 30001, the same value as FigureItemConfig.InitIcon. A row with
        /// a positive UnitId resolves through UnitDressConfigCategory: if that UnitId has a dress
        /// row, the dress's UnitID is returned, otherwise the UnitId itself. A missing row or a
        /// UnitId of 0 or less yields 0, since the lifted comparison on null is false.
        /// </summary>
        public int GetUnitId(int classId)
        {
            if (classId == 0)
                classId = 30001;
            var figureItemConfig = Get(classId);
            if (figureItemConfig?.UnitId > 0)
            {
                var dress = UnitDressConfigCategory.Instance.Get(figureItemConfig.UnitId);
                if (dress != null)
                    return dress.UnitID;
                return figureItemConfig.UnitId;
            }
            return 0;
        }

        /// <summary>
        /// Resolves like GetUnitId, except that a dress yields the dress row's own Id and a row
        /// with UnitId 0 yields its Icon. Only a missing row or a negative UnitId gives 0; for
        /// example, classId 0 reads row 30001 and, if its UnitId has no dress, returns that UnitId.
        /// </summary>
        public int GetUnitIdOrDress(int classId)
        {
            if (classId == 0)
                classId = 30001;
            var figureItemConfig = Get(classId);
            if (figureItemConfig?.UnitId > 0)
            {
                var dress = UnitDressConfigCategory.Instance.Get(figureItemConfig.UnitId);
                if (dress != null)
                    return dress.Id;
                return figureItemConfig.UnitId;
            }
            else if (figureItemConfig?.UnitId == 0)
            {
                return figureItemConfig.Icon;
            }
            return 0;
        }

        public int GetMaxId(int type)
        {
            return m_MaxDict.GetValue(type);
        }

        public List<int> GetGroup(int type)
        {
            return m_Groups.Get(type);
        }

        /// <summary>
        /// Appends to result without clearing it, so callers pass an empty list or expect ids to
        /// accumulate. Every branch drops disabled rows, and every branch except type 4 also
        /// requires ItemOpenConfigCategory to enable the id.
        /// </summary>
        public void GetGroup(int type, List<int> result, Player player, Legion legion = null)
        {
            switch (type)
            {
                case 1:
                    foreach (var id in m_Groups.Get(type))
                    {
                        var config = Get(id);
                        if (!config.Disable && ItemOpenConfigCategory.Instance.IsEnable(config.Id))
                        {
                            // For a unit-linked row whose UnitId has a dress, the row is hidden
                            // while the player is in review-hide mode; otherwise the dress's
                            // UnitID is checked instead. The row is then dropped when that unit is
                            // disabled for the player.
                            if (config.UnitId > 0)
                            {
                                var unitId = config.UnitId;
                                var dress = UnitDressConfigCategory.Instance.Get(unitId);
                                if (dress != null)
                                {
                                    if (player.IsInReviewHide)
                                    {
                                        continue;
                                    }
                                    unitId = dress.UnitID;
                                }
                                if (UnitConfigCategory.Instance.IsUnitDisable(unitId, player))
                                {
                                    continue;
                                }
                            }
                            result.Add(id);
                        }
                    }
                    break;
                // Type 4 rows are filtered only by Disable and the legion unlock. legion defaults
                // to null, and IsUnlock reads it for the LegionLevel and LegionBonus types, so it
                // must be passed whenever such rows exist.
                case 4:
                    foreach (var id in m_Groups.Get(type))
                    {
                        var config = Get(id);
                        if (!config.Disable && config.IsUnlock(legion))
                        {
                            result.Add(id);
                        }
                    }
                    break;
                case 6:
                    foreach (var id in m_Groups.Get(type))
                    {
                        var config = Get(id);
                        if (!config.Disable && ItemOpenConfigCategory.Instance.IsEnable(config.Id))
                        {
                            // A row marked IsOld stays listed only if player.Appellation.GetEns
                            // returns an entry for its id.
                            if (!config.IsOld || player.Appellation.GetEns(config.Id) != null)
                            {
                                result.Add(id);
                            }
                        }
                    }
                    break;
                case 2:
                    foreach (var id in m_Groups.Get(type))
                    {
                        var config = Get(id);
                        if (!config.Disable && ItemOpenConfigCategory.Instance.IsEnable(config.Id))
                        {
                            // Likewise, an old row stays only when the player's profile already
                            // has that head frame.
                            if (!config.IsOld || player.Profile.HasHeadFrame(config.Id))
                            {
                                result.Add(id);
                            }
                        }
                    }
                    break;
                default:
                    foreach (var id in m_Groups.Get(type))
                    {
                        var config = Get(id);
                        if (!config.Disable && ItemOpenConfigCategory.Instance.IsEnable(config.Id))
                        {
                            result.Add(id);
                        }
                    }
                    break;
            }
        }

        public List<int> GetUnlockGroup(int type)
        {
            return m_UnlockGroups.Get(type);
        }

        /// <summary>
        /// 角色头像以外的头像部分
        /// </summary>
        public List<int> GetPlayerImage(Player player)
        {
            // Builds a new list on each call, keeping the unit-free ChildType 1 ids that the
            // player's profile has as head icons, in m_PlayerImage order.
            List<int> result = new List<int>();
            foreach (var id in m_PlayerImage)
            {
                if (player.Profile.HasHeadIcon(id))
                    result.Add(id);
            }
            return result;
        }
    }

    public class FigureItemConfig : IConfig
    {
        public const int InitIcon = 30001;
        public const int InitImage = 80001;
        public const int InitHead = 36001;
        public const int VipHead = 36048;
        public const int InitChat = 37001;
        public const int VipChat = 37006;

        public const int InitLegion = 38001;

        public const int InitAppellation = 60001;

        protected string m_Name;
        protected ItemType m_ItemType;
        protected int m_ChildType;
        protected int m_UnitId;
        protected int m_Icon;
        protected string m_TColor;
        protected string m_BColor;
        protected string m_SColor;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected int m_Quality;
        protected int m_TimeLimitType;
        protected int m_TimeLimit;
        protected string m_Attr1;

        protected float m_AttrValue1;

        protected string m_Attr2;

        protected float m_AttrValue2;

        protected bool m_Disable;

        protected int m_Sort;

        protected bool m_IsEffect;

        protected bool m_IsOld;

        protected bool m_CantFlip;

        /// <summary>
        /// True only for rows with no unlock requirement. Unlike the legion overload, it treats
        /// LegionLevel and LegionBonus rows as locked.
        /// </summary>
        public bool IsUnlock()
        {
            return UnlockType == FigureUnlock.None;
        }

        /// <summary>
        /// LegionLevel compares the legion's level with UnlockValue, so UnlockValue 5 opens at
        /// legion level 5 and above. LegionBonus asks the legion about this row's Id, and None or
        /// any other type counts as unlocked.
        /// </summary>
        public bool IsUnlock(Legion legion)
        {
            switch (UnlockType)
            {
                case FigureUnlock.LegionLevel:
                    return legion.Level >= UnlockValue;
                case FigureUnlock.LegionBonus:
                    return legion.CheckBonusIcon(Id);
                default:
                    return true;
            }
        }

        /// <summary>
        /// TimeLimitType 1 returns TimeLimit as stored. Type 2 reads TimeLimit as an activity id
        /// and returns that activity's reset time, or 0 when the role has no such activity; any
        /// other type, including 0, returns 0.
        /// </summary>
        public long GetTimeLimitValue(Player player)
        {
            switch (TimeLimitType)
            {
                case 1:
                    return TimeLimit;
                case 2:
                    var activity = player.Role.GetActivity(TimeLimit);
                    if (activity != null)
                    {
                        return activity.GetResetTime();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Any nonzero TimeLimitType counts as time-limited, including types that GetTimeLimitValue
        /// maps to 0.
        /// </summary>
        public bool IsTimeLimit()
        {
            return TimeLimitType != 0;
        }

        public string Name
        {
            get { Initialize(); return m_Name; }
            protected set { m_Name = value; }
        }

        public ItemType ItemType
        {
            get { Initialize(); return m_ItemType; }
            protected set { m_ItemType = value; }
        }

        public int ChildType
        {
            get { Initialize(); return m_ChildType; }
            protected set { m_ChildType = value; }
        }

        public int UnitId
        {
            get { Initialize(); return m_UnitId; }
            protected set { m_UnitId = value; }
        }

        public int Icon
        {
            get { Initialize(); return m_Icon; }
            protected set { m_Icon = value; }
        }

        public string TColor
        {
            get { Initialize(); return m_TColor; }
            protected set { m_TColor = value; }
        }

        public string BColor
        {
            get { Initialize(); return m_BColor; }
            protected set { m_BColor = value; }
        }

        public string SColor
        {
            get { Initialize(); return m_SColor; }
            protected set { m_SColor = value; }
        }

        public int UnlockType
        {
            get { Initialize(); return m_UnlockType; }
            protected set { m_UnlockType = value; }
        }

        public int UnlockValue
        {
            get { Initialize(); return m_UnlockValue; }
            protected set { m_UnlockValue = value; }
        }

        public int Quality
        {
            get { Initialize(); return m_Quality; }
            protected set { m_Quality = value; }
        }

        public int TimeLimitType
        {
            get { Initialize(); return m_TimeLimitType; }
            protected set { m_TimeLimitType = value; }
        }

        public int TimeLimit
        {
            get { Initialize(); return m_TimeLimit; }
            protected set { m_TimeLimit = value; }
        }

        public string Attr1
        {
            get { Initialize(); return m_Attr1; }
            protected set { m_Attr1 = value; }
        }

        public float AttrValue1
        {
            get { Initialize(); return m_AttrValue1; }
            protected set { m_AttrValue1 = value; }
        }

        public string Attr2
        {
            get { Initialize(); return m_Attr2; }
            protected set { m_Attr2 = value; }
        }

        public float AttrValue2
        {
            get { Initialize(); return m_AttrValue2; }
            protected set { m_AttrValue2 = value; }
        }

        public bool Disable
        {
            get { Initialize(); return m_Disable; }
            protected set { m_Disable = value; }
        }

        public int Sort
        {
            get { Initialize(); return m_Sort; }
            protected set { m_Sort = value; }
        }

        public bool IsEffect
        {
            get { Initialize(); return m_IsEffect; }
            protected set { m_IsEffect = value; }
        }

        public bool IsOld
        {
            get { Initialize(); return m_IsOld; }
            protected set { m_IsOld = value; }
        }

        public bool CantFlip
        {
            get { Initialize(); return m_CantFlip; }
            protected set { m_CantFlip = value; }
        }

        public FigureItemConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads every column once; ItemType is parsed as an enum, and the two attribute values are
        /// read as floats.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Name = QueryString("Name");
            ItemType = QueryEnum<ItemType>("ItemType");
            ChildType = QueryInt("ChildType");
            UnitId = QueryInt("UnitId");
            Icon = QueryInt("Icon");
            TColor = QueryString("TColor");
            BColor = QueryString("BColor");
            SColor = QueryString("SColor");
            UnlockType = QueryInt("UnlockType");
            UnlockValue = QueryInt("UnlockValue");
            Quality = QueryInt("Quality");
            TimeLimitType = QueryInt("TimeLimitType");
            TimeLimit = QueryInt("TimeLimit");
            Attr1 = QueryString("Attr1");
            AttrValue1 = QueryFloat("AttrValue1");
            Attr2 = QueryString("Attr2");
            AttrValue2 = QueryFloat("AttrValue2");
            Disable = QueryBoolean("Disable");
            Sort = QueryInt("Sort");
            IsEffect = QueryBoolean("IsEffect");
            IsOld = QueryBoolean("IsOld");
            CantFlip = QueryBoolean("CantFlip");
            return base.Initialize();
        }
    }

    /// <summary>
    /// Unlock type codes stored in FigureItemConfig.UnlockType. 0 means no requirement, and it is
    /// also the value that m_UnlockGroups skips.
    /// </summary>
    public class FigureUnlock
    {
        public const int None = 0;

        public const int LegionLevel = 1;

        public const int LegionBonus = 2;
    }
}
