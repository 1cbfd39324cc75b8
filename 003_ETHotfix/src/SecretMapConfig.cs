/*
 * Describes one event placed on a secret-map cell, with its type and subtype, requirements, layer
 * levels and rewards, and movement and buff values, and answers questions about it against player
 * and map state. Every column is read lazily: each property getter calls Initialize, which loads
 * all fields once through the setters, and OnInitialized derives LvCount, NoCheckStart and IsGroup
 * from Type, SubType and the layer columns. The query methods combine these fields with the Player
 * records and items, with node state from SecretMapNodeContainer, with
 * SecretMapConfigCategory.Instance for other events, and with SingleComponent<LevelHelper> for
 * battle levels. Several arrays are packed tuples: pairs for MultiMat requirements and
 * PrePoint/FinishPoint, and groups of four for FinishEvent requirements.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public class SecretMapConfig : IConfig
    {
        #region 配置项

        public const int Empty = 20;//空事件id
        /// <summary>
        /// Event ids from TransmitStart to TransmitEnd inclusive are transmit events.
        /// GetTransmitMap turns them into map numbers 1 to 20, so id 51 gives 1 and id 70 gives 20.
        /// </summary>
        public const int TransmitStart = 51;
        public const int TransmitEnd = 70;

        protected string m_Name;
        protected string m_Content;
        protected string m_RunningTip;
        protected string m_FinishTip;
        protected int m_Type;
        protected int m_SubType;
        protected int[] m_Rewards;
        protected int m_FinishValue;
        protected int m_Time;
        protected string m_Prefab;
        protected int m_NeedCount;
        protected int[] m_NeedQualitys;
        protected int m_NeedStar;
        protected int[] m_NeedRaces;
        protected int[] m_NeedJobs;
        protected int[] m_NeedAttrs;
        protected int[] m_NeedCard;
        protected int[] m_NeedItems;
        protected string m_NeedTip;
        protected int m_NextId;
        protected int m_LvType;
        protected int m_LvID;
        protected int[] m_LvArray;
        /// <summary>
        /// Keyed layer reward data. When it has any entries, GetLayerRewards ignores the per-layer
        /// arrays LvRewards1 to LvRewards5.
        /// </summary>
        protected DData m_LvRewards;
        protected int m_Group;
        protected bool m_CanSkip;
        protected bool m_KeepPrefab;
        /// <summary>
        /// LvID1 to LvID5 and LvRewards1 to LvRewards5 are the fixed five-layer form of layer
        /// levels and rewards. They are consulted only when LvArray or LvRewards are empty.
        /// </summary>
        protected int m_LvID1;
        protected int[] m_LvRewards1;
        protected int m_LvID2;
        protected int[] m_LvRewards2;
        protected int m_LvID3;
        protected int[] m_LvRewards3;
        protected int m_LvID4;
        protected int[] m_LvRewards4;
        protected int m_LvID5;
        protected int[] m_LvRewards5;
        /// <summary>
        /// PrePoint and FinishPoint are packed pairs read by CheckPrePoint and CheckFinishPoint.
        /// SubPoint lists alternative event ids that GetCaseSatisfy tries.
        /// </summary>
        protected int[] m_PrePoint;
        protected int[] m_FinishPoint;
        protected int[] m_SubPoint;
        protected string m_ConfirmTip;
        protected string m_CancelTip;
        protected int[] m_FromPoints;
        protected int[] m_ToPoints;
        protected bool m_IsObstacle;
        protected int m_SubAround;
        protected bool m_IsRoadEvent;
        protected string m_Effect;
        protected string[] m_BuffKeys;
        protected Fix64[] m_BuffValues;
        protected string[] m_BuffIcons;
        protected float m_Speed;
        protected float m_Dist;
        protected float m_ASpeed;
        protected bool m_NoEndAnim;
        protected bool m_IsFlipX;
        protected int m_LocalId;
        /// <summary>
        /// Free-form extra data; IsNotContinue reads its IsContinue flag.
        /// </summary>
        protected DData m_Other;
        #endregion

        /// <summary>
        /// These three values are derived rather than read from the row, and are set only in
        /// OnInitialized.
        /// </summary>
        public bool NoCheckStart { get; private set; }
        public int LvCount { get; private set; }
        public bool IsGroup { get; private set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The layer count is computed only for Type 3 rows. Every other type keeps 0, which
            // makes GetLevelLv find no layer level for them.
            LvCount = 0;
            if (Type == 3)
            {
                // LvArray wins when it is present. Otherwise the highest numbered LvID with a
                // positive value sets the count, checked from 5 down. Example: LvID1 = 101, LvID2
                // = 102 and the rest 0 give 2, while a positive LvID5 gives 5 whatever the lower
                // ones hold.
                if (LvArray != null && LvArray.Length > 0)
                {
                    LvCount = LvArray.Length;
                }
                else if (LvID5 > 0)
                {
                    LvCount = 5;
                }
                else if (LvID4 > 0)
                {
                    LvCount = 4;
                }
                else if (LvID3 > 0)
                {
                    LvCount = 3;
                }
                else if (LvID2 > 0)
                {
                    LvCount = 2;
                }
                else if (LvID1 > 0)
                {
                    LvCount = 1;
                }
            }


            // Because && binds tighter than ||, this is true for an EnterLayer event with the
            // NoCheckStart subtype, or for any EndCondition event whatever its subtype.
            NoCheckStart = Type == (int)SecretMapEventType.EnterLayer
                && SubType == (int)SecretMapEnterLayerType.NoCheckStart
                || Type == (int)SecretMapEventType.EndCondition;

            // Res, Case and Toggle events are flagged as group events. Every other type is not,
            // including values outside the enum.
            switch ((SecretMapEventType)Type)
            {
                case SecretMapEventType.Res:
                case SecretMapEventType.Case:
                case SecretMapEventType.Toggle:
                    IsGroup = true;
                    break;
                default:
                    IsGroup = false;
                    break;
            }
        }

        #region 方法        
        /// <summary>
        /// Layer numbers are one-based. With a non-empty LvArray the level is LvArray[layer - 1],
        /// or 0 past its end: for {201, 202, 203}, layer 2 gives 202 and layer 4 gives 0. Without
        /// LvArray, layers 1 to 5 read LvID1 to LvID5 and any other layer gives 0.
        /// </summary>
        public int GetLayerLv(int layer)
        {
            if (LvArray != null && LvArray.Length > 0)
            {
                if (LvArray.Length >= layer)
                {
                    return LvArray[layer - 1];
                }
                else
                {
                    return 0;
                }
            }

            if (layer == 5)
            {
                return LvID5;
            }
            else if (layer == 4)
            {
                return LvID4;
            }
            else if (layer == 3)
            {
                return LvID3;
            }
            else if (layer == 2)
            {
                return LvID2;
            }
            else if (layer == 1)
            {
                return LvID1;
            }

            return 0;
        }
        /// <summary>
        /// When LvRewards has entries, this returns s_IntArray without looking at the layer.
        /// Otherwise layers 1 to 5 return LvRewards1 to LvRewards5, and any other layer also
        /// returns s_IntArray.
        /// </summary>
        public int[] GetLayerRewards(int layer)
        {
            if (LvRewards != null && LvRewards.Count > 0)
            {
                return s_IntArray;
            }
            if (layer == 5)
            {
                return LvRewards5;
            }
            else if (layer == 4)
            {
                return LvRewards4;
            }
            else if (layer == 3)
            {
                return LvRewards3;
            }
            else if (layer == 2)
            {
                return LvRewards2;
            }
            else if (layer == 1)
            {
                return LvRewards1;
            }

            return s_IntArray;
        }
        /// <summary>
        /// Special events take the map number from SubType; other events take it from their own id.
        /// Both are counted from TransmitStart. Example: a Special event with SubType 55 gives 5, a
        /// non-Special event with id 53 gives 3, and one with id 71 gives 0.
        /// </summary>
        public int GetTransmitMap()
        {
            int mapId = Id;
            if (Type == (int)SecretMapEventType.Special)
            {
                mapId = SubType - TransmitStart + 1;
            }
            else
            {
                if (mapId >= TransmitStart && mapId <= TransmitEnd)
                {
                    mapId = mapId - TransmitStart + 1;
                }
                else
                {
                    mapId = 0;
                }
            }

            return mapId;
        }
        /// <summary>
        /// An event counts as over when it is the empty event, or a Special event whose subtype is
        /// Exit, Out, Over, KillBoss or KillBossMulti. All other Special subtypes and all other
        /// types return false.
        /// </summary>
        public bool IsOver()
        {
            if (Id == Empty)
            {
                return true;
            }
            if (Type == (int)SecretMapEventType.Special)
            {
                switch ((SecretMapSpecialType)SubType)
                {
                    case SecretMapSpecialType.Exit:
                    case SecretMapSpecialType.Out:
                    case SecretMapSpecialType.Over:
                    case SecretMapSpecialType.KillBoss:
                    case SecretMapSpecialType.KillBossMulti:
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks this Case event first. If that fails, each id in SubPoint is looked up and tested
        /// as an alternative, and satisfying any one of them is enough. Ids missing from the
        /// category are skipped. The alternatives are tested with GetCaseSatisfyEx, so their own
        /// SubPoint lists are not followed.
        /// </summary>
        public bool GetCaseSatisfy(Player player)
        {
            bool result = GetCaseSatisfyEx(player);
            if (!result && SubPoint.Length > 0)
            {
                for (int i = 0; i < SubPoint.Length; i++)
                {
                    var item = SecretMapConfigCategory.Instance.Get(SubPoint[i]);
                    if (item != null && item.GetCaseSatisfyEx(player))
                    {
                        return true;
                    }
                }
            }

            return result;
        }
        bool GetCaseSatisfyEx(Player player)
        {
            // Non-Case events never satisfy, and neither does a null player.
            if (player == null || Type != (int)SecretMapEventType.Case)
            {
                return false;
            }

            bool result = false;
            switch ((SecretMapCaseType)SubType)
            {
                case SecretMapCaseType.None:
                    result = true;
                    break;
                // Every card in NeedCard must have a non-zero ObtainedUnitSlot record. Where
                // NeedQualitys has an entry at the same index, IsQualityGreater on that entry
                // against the record must also be false. An empty NeedCard fails.
                case SecretMapCaseType.Unit:
                    result = NeedCard.Length > 0;
                    for (int i = 0; i < NeedCard.Length; i++)
                    {
                        int cardID = NeedCard[i];
                        int record = player.GetRecord((int)RecordType.ObtainedUnitSlot, cardID);
                        if (record == 0 || (NeedQualitys.Length > i && NeedQualitys[i].IsQualityGreater(record)))
                        {
                            result = false;
                            break;
                        }
                    }
                    break;
                // Needs at least one item id, and the player must hold a non-zero amount of each.
                case SecretMapCaseType.Mat:
                    result = NeedItems.Length > 0;
                    for (int i = 0; i < NeedItems.Length; i++)
                    {
                        if (player.GetItemNum(NeedItems[i]) == 0)
                        {
                            result = false;
                            break;
                        }
                    }
                    break;
                // NeedItems holds item id and count pairs. Example: {1001, 5, 1002, 2} needs at
                // least 5 of item 1001 and 2 of item 1002. Fewer than two entries fail, and an odd
                // last entry is skipped by the check at the top of the loop.
                case SecretMapCaseType.MultiMat:
                    result = NeedItems.Length > 1;
                    for (int i = 0; i < NeedItems.Length; i += 2)
                    {
                        if (i == NeedItems.Length - 1)
                        {
                            break;
                        }

                        if (player.GetItemNum(NeedItems[i]) < NeedItems[i + 1])
                        {
                            result = false;
                            break;
                        }
                    }
                    break;
                // NeedItems[0] is the minimum for player.MaxPower; an empty array fails.
                case SecretMapCaseType.Power:
                    result = NeedItems.Length > 0 && player.MaxPower >= NeedItems[0];
                    break;
                case SecretMapCaseType.FinishEvent:
                    result = CheckFinishItems(player, NeedItems);
                    break;
                // NeedItems[0] and NeedItems[1] choose the type and index passed to LevelHelper,
                // each defaulting to 1 when absent. The player passes when TotalPassLevel reaches
                // the total that GetTotalLevelCount returns.
                case SecretMapCaseType.PassLv:
                    int type = 1;
                    int index = 1;
                    if (NeedItems.Length > 0)
                    {
                        type = NeedItems[0];
                    }
                    if (NeedItems.Length > 1)
                    {
                        index = NeedItems[1];
                    }
                    int count = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(type, index);
                    result = player.TotalPassLevel >= count;
                    break;
                // Passes when the player's BattleChapter is at least NeedItems[0].
                case SecretMapCaseType.PassChapter:
                    result = player.Profile.BattleChapter >= NeedItems[0];
                    break;

            }
            // Subtypes not handled above leave result false.
            return result;
        }
        /// <summary>
        /// positions holds groups of four: chapter, map, cell x and cell y. Fewer than four entries
        /// return false, and an incomplete last group is ignored. Each cell must already have a
        /// node in the player's SecretMapNodeContainer, and the first cell that fails stops the
        /// loop with false. Example: {1, 2, 3, 4} checks only cell (3, 4) of chapter 1, map 2.
        /// </summary>
        public bool CheckFinishItems(Player player, int[] positions)
        {
            if (positions == null || positions.Length < 4)
            {
                return false;
            }

            bool result = true;

            for (int i = 0; i < positions.Length; i += 4)
            {
                if (i + 3 >= positions.Length)
                {
                    break;
                }

                int chapter = positions[i];
                int map = positions[i + 1];
                int posX = positions[i + 2];
                int posY = positions[i + 3];
                Vector2Int pos = new Vector2Int(posX, posY);

                // Node state is stored under an integer key that SecretMapLvInfo.Vec2Int builds
                // from the cell position.
                int posKey = SecretMapLvInfo.Vec2Int(pos);
                SecretMapNodeEns ensInfo = player.SecretMapNodeContainer.GetNode(chapter, map, posKey);
                if (ensInfo == null)
                {
                    result = false;
                    break;
                }

                // A node marked done, or one whose config is the empty event, passes this cell.
                if (ensInfo.IsDone || ensInfo.Config == SecretMapConfig.Empty)
                {
                    continue;
                }

                // A node config of 0 falls back to the config of the same cell in the map layout
                // returned by the GetLvInfo delegate. If the delegate, the layout or the cell is
                // absent, the id stays 0.
                var lvInfo = SecretMapInfoExtension.GetLvInfo?.Invoke(chapter, map);
                var otherNodeInfo = lvInfo?.GetNode(pos);
                var configID = ensInfo.Config == 0 ? (otherNodeInfo?.Config ?? 0) : ensInfo.Config;
                var config = SecretMapConfigCategory.Instance.Get(configID);
                //判断配置是否是隐藏未完成
                bool isResExplore = false;
                // The cell still passes when the resolved config is itself done, or when it is an
                // Explore resource event whose node is on layer 1. A lookup that gives null, or
                // any other event, fails the whole check.
                if (config != null)
                {
                    if (config.IsDone()) continue;
                    else if (config.Type == (int)SecretMapEventType.Res && config.SubType == (int)SecretMapResType.Explore && ensInfo.Layer == 1) isResExplore = true;
                }

                if (!isResExplore)
                {
                    result = false;
                    break;
                }

            }
            return result;
        }
        /// <summary>
        /// A missing or too-short PrePoint passes by default, while FinishPoint fails by default.
        /// With a null player, each gives the opposite value.
        /// </summary>
        public bool CheckPrePoint(Player player, int chapter, int map)
        {
            return CheckPoint(player, chapter, map, PrePoint, true);
        }
        public bool CheckFinishPoint(Player player, int chapter, int map)
        {
            return CheckPoint(player, chapter, map, FinishPoint, false);
        }
        /// <summary>
        /// points holds pairs of node key and expected state: 1 for done, and 0 for not done or no
        /// node yet, all looked up in the given chapter and map. Example: PrePoint {305, 1, 306, 0}
        /// needs node 305 done and node 306 not done. Unlike CheckFinishItems, the key is used as
        /// stored rather than built from x and y. An odd last entry is ignored, and the first
        /// mismatch returns false.
        /// </summary>
        private bool CheckPoint(Player player, int chapter, int map, int[] points, bool defaultValue)
        {
            if (points == null || points.Length < 2)
            {
                return defaultValue;
            }

            if (player == null)
            {
                return !defaultValue;
            }

            bool result = true;

            for (int i = 0; i < points.Length; i += 2)
            {
                if (i == points.Length - 1)
                {
                    break;
                }

                var pos = points[i];
                var res = points[i + 1];
                var ensInfo = player.SecretMapNodeContainer.GetNode(chapter, map, pos);
                var record = ensInfo == null ? 0 : ensInfo.IsDone ? 1 : 0;
                if (res != record)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Monster events use LvID. Nest events use GetLayerLv only for a layer from 1 to LvCount,
        /// so the default layer 0 gives no level. Returns 0 and leaves lastEnemy at 0 when no level
        /// id is found or LevelHelper has no such level.
        /// </summary>
        public int GetLevelLv(out int lastEnemy, int layer = 0)
        {
            int lvLv = 0;
            int lvID = 0;
            lastEnemy = 0;

            SecretMapEventType eventType = (SecretMapEventType)Type;
            if (eventType == SecretMapEventType.Monster)
            {
                lvID = LvID;
            }
            else if (eventType == SecretMapEventType.Nest)
            {
                if (layer > 0 && LvCount >= layer)
                {
                    lvID = GetLayerLv(layer);
                }
            }

            if (lvID > 0)
            {
                // 55000 is the chapter used when LvType is not positive. With a positive LvType,
                // GetLevelChapter supplies the chapter and replaces lvID through its out parameter
                // before the level is fetched.
                int chapter = 55000;
                if (LvType > 0)
                {
                    chapter = SingleComponent<LevelHelper>.Instance.GetLevelChapter(lvID, out lvID);
                }
                LevelConfig level = SingleComponent<LevelHelper>.Instance.GetLevel(chapter, lvID);
                if (level != null)
                {
                    // Both outputs come from the same level config, found by the resolved chapter
                    // and id.
                    lvLv = level.GetLevelLv();

                    lastEnemy = level.GetLastEnemy();
                }
            }

            return lvLv;
        }
        /// <summary>
        /// Magnet resource events block while their node has no state or sits on layer 0. Stop
        /// special events block only when IsObstacle is set. Every other event is not a dynamic
        /// obstacle.
        /// </summary>
        public bool IsDynamicObstacle(SecretMapNodeEns ens)
        {
            if (Type == (int)SecretMapEventType.Res
               && SubType == (int)SecretMapResType.Magnet)
            {
                return ens == null || ens.Layer == 0;
            }

            if (Type == (int)SecretMapEventType.Special
                && SubType == (int)SecretMapSpecialType.Stop && IsObstacle)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for an EndCondition event whose SubType equals
        /// SecretMapEnterLayerType.BattleFinish. Also true for BattleLevelNext or
        /// BattleLevelCancelNext special events, unless Other sets IsContinue to true; that flag
        /// defaults to false.
        /// </summary>
        public bool IsNotContinue()
        {
            if (Type == (int)SecretMapEventType.EndCondition
                && SubType == (int)SecretMapEnterLayerType.BattleFinish)
            {
                return true;
            }
            else if (Type == (int)SecretMapEventType.Special && (SubType == (int)SecretMapSpecialType.BattleLevelNext || SubType == (int)SecretMapSpecialType.BattleLevelCancelNext))
            {
                if (!Other.QueryBoolean("IsContinue", false))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True for the empty event, and for Special events with the Empty, BattleLevelNext or
        /// BattleLevelCancelNext subtype. CheckFinishItems treats such configs as already finished.
        /// </summary>
        public bool IsDone()
        {
            return Id == Empty || (Type == (int)SecretMapEventType.Special && 
                (SubType == (int)SecretMapSpecialType.Empty || SubType == (int)SecretMapSpecialType.BattleLevelNext || SubType == (int)SecretMapSpecialType.BattleLevelCancelNext));
        }
        #endregion

        #region 获取
        /// <summary>
        /// Every getter below calls Initialize before returning its field, so the first read of any
        /// property loads the whole row. The setters are protected and do not trigger loading.
        /// </summary>
        public string Name
        {
            get
            {
                Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }
        public string Content
        {
            get
            {
                Initialize();
                return this.m_Content;
            }
            protected set
            {
                this.m_Content = value;
            }
        }
        public string RunningTip
        {
            get
            {
                Initialize();
                return this.m_RunningTip;
            }
            protected set
            {
                this.m_RunningTip = value;
            }
        }
        public string FinishTip
        {
            get
            {
                Initialize();
                return this.m_FinishTip;
            }
            protected set
            {
                this.m_FinishTip = value;
            }
        }
        public int Type
        {
            get
            {
                Initialize();
                return this.m_Type;
            }
            protected set
            {
                this.m_Type = value;
            }
        }
        public int SubType
        {
            get
            {
                Initialize();
                return this.m_SubType;
            }
            protected set
            {
                this.m_SubType = value;
            }
        }
        public int[] Rewards
        {
            get
            {
                Initialize();
                return this.m_Rewards;
            }
            protected set
            {
                this.m_Rewards = value;
            }
        }
        public int FinishValue
        {
            get
            {
                Initialize();
                return this.m_FinishValue;
            }
            protected set
            {
                this.m_FinishValue = value;
            }
        }
        public int Time
        {
            get
            {
                Initialize();
                return this.m_Time;
            }
            protected set
            {
                this.m_Time = value;
            }
        }
        public string Prefab
        {
            get
            {
                Initialize();
                return this.m_Prefab;
            }
            protected set
            {
                this.m_Prefab = value;
            }
        }
        public int NeedCount
        {
            get
            {
                Initialize();
                return this.m_NeedCount;
            }
            protected set
            {
                this.m_NeedCount = value;
            }
        }
        public int[] NeedQualitys
        {
            get
            {
                Initialize();
                return this.m_NeedQualitys;
            }
            protected set
            {
                this.m_NeedQualitys = value;
            }
        }
        public int NeedStar
        {
            get
            {
                Initialize();
                return this.m_NeedStar;
            }
            protected set
            {
                this.m_NeedStar = value;
            }
        }
        public int[] NeedRaces
        {
            get
            {
                Initialize();
                return this.m_NeedRaces;
            }
            protected set
            {
                this.m_NeedRaces = value;
            }
        }
        public int[] NeedJobs
        {
            get
            {
                Initialize();
                return this.m_NeedJobs;
            }
            protected set
            {
                this.m_NeedJobs = value;
            }
        }
        public int[] NeedAttrs
        {
            get
            {
                Initialize();
                return this.m_NeedAttrs;
            }
            protected set
            {
                this.m_NeedAttrs = value;
            }
        }
        public int[] NeedCard
        {
            get
            {
                Initialize();
                return this.m_NeedCard;
            }
            protected set
            {
                this.m_NeedCard = value;
            }
        }
        public int[] NeedItems
        {
            get
            {
                Initialize();
                return this.m_NeedItems;
            }
            protected set
            {
                this.m_NeedItems = value;
            }
        }
        public string NeedTip
        {
            get
            {
                Initialize();
                return this.m_NeedTip;
            }
            protected set
            {
                this.m_NeedTip = value;
            }
        }
        public int NextId
        {
            get
            {
                Initialize();
                return this.m_NextId;
            }
            protected set
            {
                this.m_NextId = value;
            }
        }
        public int LvType
        {
            get
            {
                Initialize();
                return this.m_LvType;
            }
            protected set
            {
                this.m_LvType = value;
            }
        }
        public int LvID
        {
            get
            {
                Initialize();
                return this.m_LvID;
            }
            protected set
            {
                this.m_LvID = value;
            }
        }
        public int[] LvArray
        {
            get
            {
                Initialize();
                return this.m_LvArray;
            }
            protected set
            {
                this.m_LvArray = value;
            }
        }
        public DData LvRewards
        {
            get
            {
                Initialize();
                return this.m_LvRewards;
            }
            protected set
            {
                this.m_LvRewards = value;
            }
        }
        public int Group
        {
            get
            {
                Initialize();
                return this.m_Group;
            }
            protected set
            {
                this.m_Group = value;
            }
        }
        public bool CanSkip
        {
            get
            {
                Initialize();
                return this.m_CanSkip;
            }
            protected set
            {
                this.m_CanSkip = value;
            }
        }
        public bool KeepPrefab
        {
            get
            {
                Initialize();
                return this.m_KeepPrefab;
            }
            protected set
            {
                this.m_KeepPrefab = value;
            }
        }
        public int LvID1
        {
            get
            {
                Initialize();
                return this.m_LvID1;
            }
            protected set
            {
                this.m_LvID1 = value;
            }
        }
        public int[] LvRewards1
        {
            get
            {
                Initialize();
                return this.m_LvRewards1;
            }
            protected set
            {
                this.m_LvRewards1 = value;
            }
        }
        public int LvID2
        {
            get
            {
                Initialize();
                return this.m_LvID2;
            }
            protected set
            {
                this.m_LvID2 = value;
            }
        }
        public int[] LvRewards2
        {
            get
            {
                Initialize();
                return this.m_LvRewards2;
            }
            protected set
            {
                this.m_LvRewards2 = value;
            }
        }
        public int LvID3
        {
            get
            {
                Initialize();
                return this.m_LvID3;
            }
            protected set
            {
                this.m_LvID3 = value;
            }
        }
        public int[] LvRewards3
        {
            get
            {
                Initialize();
                return this.m_LvRewards3;
            }
            protected set
            {
                this.m_LvRewards3 = value;
            }
        }
        public int LvID4
        {
            get
            {
                Initialize();
                return this.m_LvID4;
            }
            protected set
            {
                this.m_LvID4 = value;
            }
        }
        public int[] LvRewards4
        {
            get
            {
                Initialize();
                return this.m_LvRewards4;
            }
            protected set
            {
                this.m_LvRewards4 = value;
            }
        }
        public int LvID5
        {
            get
            {
                Initialize();
                return this.m_LvID5;
            }
            protected set
            {
                this.m_LvID5 = value;
            }
        }
        public int[] LvRewards5
        {
            get
            {
                Initialize();
                return this.m_LvRewards5;
            }
            protected set
            {
                this.m_LvRewards5 = value;
            }
        }
        public int[] PrePoint
        {
            get
            {
                Initialize();
                return this.m_PrePoint;
            }
            protected set
            {
                this.m_PrePoint = value;
            }
        }
        public int[] FinishPoint
        {
            get
            {
                Initialize();
                return this.m_FinishPoint;
            }
            protected set
            {
                this.m_FinishPoint = value;
            }
        }
        public int[] SubPoint
        {
            get
            {
                Initialize();
                return this.m_SubPoint;
            }
            protected set
            {
                this.m_SubPoint = value;
            }
        }
        public string ConfirmTip
        {
            get
            {
                Initialize();
                return this.m_ConfirmTip;
            }
            protected set
            {
                this.m_ConfirmTip = value;
            }
        }
        public string CancelTip
        {
            get
            {
                Initialize();
                return this.m_CancelTip;
            }
            protected set
            {
                this.m_CancelTip = value;
            }
        }
        public int[] FromPoints
        {
            get
            {
                Initialize();
                return this.m_FromPoints;
            }
            protected set
            {
                this.m_FromPoints = value;
            }
        }
        public int[] ToPoints
        {
            get
            {
                Initialize();
                return this.m_ToPoints;
            }
            protected set
            {
                this.m_ToPoints = value;
            }
        }
        public bool IsObstacle
        {
            get
            {
                Initialize();
                return this.m_IsObstacle;
            }
            protected set
            {
                this.m_IsObstacle = value;
            }
        }
        public int SubAround
        {
            get
            {
                Initialize();
                return this.m_SubAround;
            }
            protected set
            {
                this.m_SubAround = value;
            }
        }
        public bool IsRoadEvent
        {
            get
            {
                Initialize();
                return this.m_IsRoadEvent;
            }
            protected set
            {
                this.m_IsRoadEvent = value;
            }
        }
        public string Effect
        {
            get
            {
                Initialize();
                return this.m_Effect;
            }
            protected set
            {
                this.m_Effect = value;
            }
        }
        public string[] BuffKeys
        {
            get
            {
                Initialize();
                return this.m_BuffKeys;
            }
            protected set
            {
                this.m_BuffKeys = value;
            }
        }
        public Fix64[] BuffValues
        {
            get
            {
                Initialize();
                return this.m_BuffValues;
            }
            protected set
            {
                this.m_BuffValues = value;
            }
        }
        public string[] BuffIcons
        {
            get
            {
                Initialize();
                return this.m_BuffIcons;
            }
            protected set
            {
                this.m_BuffIcons = value;
            }
        }
        public float Speed
        {
            get
            {
                Initialize();
                return this.m_Speed;
            }
            protected set
            {
                this.m_Speed = value;
            }
        }
        public float Dist
        {
            get
            {
                Initialize();
                return this.m_Dist;
            }
            protected set
            {
                this.m_Dist = value;
            }
        }
        public float ASpeed
        {
            get
            {
                Initialize();
                return this.m_ASpeed;
            }
            protected set
            {
                this.m_ASpeed = value;
            }
        }
        public bool NoEndAnim
        {
            get
            {
                Initialize();
                return this.m_NoEndAnim;
            }
            protected set
            {
                this.m_NoEndAnim = value;
            }
        }
        public bool IsFlipX
        {
            get
            {
                Initialize();
                return this.m_IsFlipX;
            }
            protected set
            {
                this.m_IsFlipX = value;
            }
        }
        public int LocalId
        {
            get
            {
                Initialize();
                return this.m_LocalId;
            }
            protected set
            {
                this.m_LocalId = value;
            }
        }
        public DData Other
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
        #endregion

        public SecretMapConfig()
        {
            m_HasBonus = false;
        }


        /// <summary>
        /// 子类可以复写这个方法！返回值表示是否真的执行！如果你的子类不调用这个方法，请返回false
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // Once m_Initialized is set, repeated calls return false at once, so the lazy getters
            // do no further work after the first load.
            if (m_Initialized)
            {
                return false;
            }

            // Fields are filled through the setters, which do not call Initialize, so loading a
            // row does not re-enter this method.
            Name = QueryString("Name");
            Content = QueryString("Content");
            RunningTip = QueryString("RunningTip");
            FinishTip = QueryString("FinishTip");
            Type = QueryInt("Type");
            SubType = QueryInt("SubType");
            Rewards = QueryIntArrayS("Rewards");
            FinishValue = QueryInt("FinishValue");
            Time = QueryInt("Time");
            Prefab = QueryString("Prefab");
            NeedCount = QueryInt("NeedCount");
            NeedQualitys = QueryIntArrayS("NeedQualitys");
            NeedStar = QueryInt("NeedStar");
            NeedRaces = QueryIntArrayS("NeedRaces");
            NeedJobs = QueryIntArrayS("NeedJobs");
            NeedAttrs = QueryIntArrayS("NeedAttrs");
            NeedCard = QueryIntArrayS("NeedCard");
            NeedItems = QueryIntArrayS("NeedItems");
            NeedTip = QueryString("NeedTip");
            NextId = QueryInt("NextId");
            LvType = QueryInt("LvType");
            LvID = QueryInt("LvID");
            LvArray = QueryIntArrayS("LvArray");
            LvRewards = QueryDataS("LvRewards");
            Group = QueryInt("Group");
            CanSkip = QueryBoolean("CanSkip");
            KeepPrefab = QueryBoolean("KeepPrefab");
            LvID1 = QueryInt("LvID1");
            LvRewards1 = QueryIntArrayS("LvRewards1");
            LvID2 = QueryInt("LvID2");
            LvRewards2 = QueryIntArrayS("LvRewards2");
            LvID3 = QueryInt("LvID3");
            LvRewards3 = QueryIntArrayS("LvRewards3");
            LvID4 = QueryInt("LvID4");
            LvRewards4 = QueryIntArrayS("LvRewards4");
            LvID5 = QueryInt("LvID5");
            LvRewards5 = QueryIntArrayS("LvRewards5");
            PrePoint = QueryIntArrayS("PrePoint");
            FinishPoint = QueryIntArrayS("FinishPoint");
            SubPoint = QueryIntArrayS("SubPoint");
            ConfirmTip = QueryString("ConfirmTip");
            CancelTip = QueryString("CancelTip");
            FromPoints = QueryIntArrayS("FromPoints");
            ToPoints = QueryIntArrayS("ToPoints");
            IsObstacle = QueryBoolean("IsObstacle");
            SubAround = QueryInt("SubAround");
            IsRoadEvent = QueryBoolean("IsRoadEvent");
            Effect = QueryString("Effect");
            BuffKeys = QueryStringArrayS("BuffKeys");
            BuffValues = QueryFix64ArrayS("BuffValues");
            BuffIcons = QueryStringArrayS("BuffIcons");
            Speed = QueryFloat("Speed");
            Dist = QueryFloat("Dist");
            ASpeed = QueryFloat("ASpeed");
            NoEndAnim = QueryBoolean("NoEndAnim");
            IsFlipX = QueryBoolean("IsFlipX");
            LocalId = QueryInt("LocalId");
            Other = QueryDataS("Other");

            // base.Initialize runs only after all fields are filled, and its return value becomes
            // the result.
            return base.Initialize();
        }
    }
}
