/*
 * Loads every UnlockConfig once into lookup tables and answers whether a player meets a feature's
 * unlock conditions. It can also unlock every newly qualifying feature for one condition type. The
 * awake system calls Awake, which must run before any other method because the tables are only
 * created there. CheckUnlockConfig first applies the version and review hiding rules and the
 * Disable flag, then evaluates up to two conditions with CheckUnlock and joins them by AND or OR.
 * GetUnlockList filters the per-condition-type lists built in Awake through CheckUnlockConfig, and
 * DoUnlock awaits the player's unlock for each result in that list's order.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 解锁辅助类
    /// </summary>
    [ObjectSystem]
    public class UnlockHelperAwakeSystem : AwakeSystem<UnlockHelper>
    {
        /// <summary>
        /// Forwards the framework awake to the instance so the tables are built when the component
        /// is added.
        /// </summary>
        public override void Awake(UnlockHelper self)
        {
            self.Awake();
        }
    }

    [HideInHierarchy]
    public class UnlockHelper : SingleComponent<UnlockHelper>
    {
        public const string Unlock_BattleLevel = "Unlock_BattleLevel";
        public const string Unlock_BattleLevelAndAdvLevel = "Unlock_BattleLevelAndAdvLevel";

        /// <summary>
        /// Holds config Types whose first or second condition is castle Level or MapLevel, kept in
        /// config load order.
        /// </summary>
        private List<int> m_SortUnlocks;
        private Dictionary<int, UnlockConfig> m_UnlockConfigs;
        /// <summary>
        /// Keyed by condition type; a config appears under its first and under its second condition
        /// type, and twice in one list if both conditions share a type.
        /// </summary>
        private Dictionary<int, List<UnlockConfig>> m_UnlockTypeConfigs;
        /// <summary>
        /// Keyed by PreUnlockType; every loaded config is placed in exactly one of these lists.
        /// </summary>
        private Dictionary<int, List<UnlockConfig>> m_PreUnlockTypeConfigs;
        /// <summary>
        /// Maps a castle level to the Id of a ShowUnlock config reached at that level; a later
        /// config with the same level overwrites an earlier one.
        /// </summary>
        private Dictionary<int, int> m_ShowUnlockDict;
        private Dictionary<int, bool> m_IsBuildingDict;
        /// <summary>
        /// Only building configs get an entry, so a missing key means the Type is not a building.
        /// </summary>
        private Dictionary<int, bool> m_IsShowDict;

        public void Awake()
        {
            m_SortUnlocks = new List<int>();
            m_UnlockConfigs = new Dictionary<int, UnlockConfig>();
            m_UnlockTypeConfigs = new Dictionary<int, List<UnlockConfig>>();
            m_PreUnlockTypeConfigs = new Dictionary<int, List<UnlockConfig>>();
            m_ShowUnlockDict = new Dictionary<int, int>();
            m_IsBuildingDict = new Dictionary<int, bool>();
            m_IsShowDict = new Dictionary<int, bool>();
            // Needs the ConfigComponent to be on the scene with UnlockConfig data loaded before
            // this component awakes.
            var list = ConfigComponentHelper.GetAll(Game.Scene.GetComponent<ConfigComponent>(), typeof(UnlockConfig));
            foreach (UnlockConfig config in list)
            {
                // Dictionary.Add throws on a repeated key, so every UnlockConfig must have a
                // distinct Type.
                m_UnlockConfigs.Add(config.Type, config);
                m_IsBuildingDict.Add(config.Type, config.IsBuilding);
                if (config.IsBuilding) m_IsShowDict.Add(config.Type, config.IsShow);
                if (m_PreUnlockTypeConfigs.ContainsKey(config.PreUnlockType) == false)
                {
                    m_PreUnlockTypeConfigs[config.PreUnlockType] = new List<UnlockConfig>();
                }
                if (config.ShowUnlock)
                {
                    // The first condition wins: if both are Level, only UnlockValue is used as the
                    // key.
                    if (config.UnlockType == (int)UnlockType.Level)
                    {
                        m_ShowUnlockDict[config.UnlockValue] = config.Id;
                    }
                    else if (config.UnlockType2 == (int)UnlockType.Level)
                    {
                        m_ShowUnlockDict[config.UnlockValue2] = config.Id;
                    }
                }
                if (config.UnlockType == (int)UnlockType.Level
                    || config.UnlockType == (int)UnlockType.MapLevel
                    || config.UnlockType2 == (int)UnlockType.Level
                    || config.UnlockType2 == (int)UnlockType.MapLevel)
                {
                    m_SortUnlocks.Add(config.Type);
                }
                // Condition type 0 is never indexed, so configs with no condition cannot be found
                // through GetUnlockList.
                if (config.UnlockType > 0)
                {
                    if (m_UnlockTypeConfigs.ContainsKey(config.UnlockType) == false)
                    {
                        m_UnlockTypeConfigs[config.UnlockType] = new List<UnlockConfig>();
                    }
                    m_UnlockTypeConfigs[config.UnlockType].Add(config);
                }
                if (config.UnlockType2 > 0)
                {
                    if (m_UnlockTypeConfigs.ContainsKey(config.UnlockType2) == false)
                    {
                        m_UnlockTypeConfigs[config.UnlockType2] = new List<UnlockConfig>();
                    }
                    m_UnlockTypeConfigs[config.UnlockType2].Add(config);
                }
                m_PreUnlockTypeConfigs[config.PreUnlockType].Add(config);
            }
            foreach (var datas in m_UnlockTypeConfigs)
            {
                // Sorts each per-type list by a packed ulong key, with the Id written in the low
                // bit range and the condition value in the range starting at bit 20.
                datas.Value.SortQ(v =>
                {
                    ulong a = 0;
                    a.SetSortValueBits(0, 20, v.Id);
                    int b = v.UnlockValue;
                    // Uses the value of whichever condition matches this list's type; if both
                    // conditions share the type, UnlockValue2 is the one used.
                    if (v.UnlockType2 == datas.Key)
                    {
                        b = v.UnlockValue2;
                    }
                    a.SetSortValueBits(20, 40, b);
                    return a;
                });
            }
        }

        /// <summary>
        /// Returns null for an unknown Type; pass showTip false when a missing config is expected
        /// and should not be logged as an error.
        /// </summary>
        public UnlockConfig GetConfig(int key, bool showTip = true)
        {
            if (m_UnlockConfigs.ContainsKey(key) == false)
            {
                if (showTip) Log.Error($"不包含指定{key}的UnlockConfig配置");
                return null;
            }
            return m_UnlockConfigs[key];
        }

        public bool ExistUnlockKind(int key)
        {
            return m_UnlockConfigs.ContainsKey(key);
        }

        /// <summary>
        /// The result depends only on the event type: only Flag is hidden.
        /// </summary>
        public bool HideInReview(Player player, AssistantChallengeEvent eventType)
        {
            bool inReview = player.IsInReviewHide;
            if (eventType == AssistantChallengeEvent.Flag) return true;
            return false;
        }

        public bool HideInReview(Player player, int unlockKind)
        {
            return HideInReview(unlockKind, player.IsInReviewHide);
        }

        /// <summary>
        /// Checks run in a fixed order. Without zone support, five kinds are always hidden. Abyss,
        /// ProvestAlter, Wish, LadderChallenge and CryptBookCondition are hidden in every case.
        /// Outside review, only UnlockCryptBook is also hidden. In review, the listed kinds are
        /// hidden and any other kind stays visible.
        /// </summary>
        public bool HideInReview(int unlockKind, bool isInReview)
        {
            if (VER.IsSupportZone == false)
            {
                switch (unlockKind)
                {
                    case UnlockKind.UnlockSupportArcade:
                    case UnlockKind.UnlockGuard:
                    case UnlockKind.UnlockFairyGoldExplore:
                    case UnlockKind.UnlockFairyFeatherExplore:
                    case UnlockKind.UnlockWrothMission:
                        return true;
                }
            }
            if (unlockKind == UnlockKind.UnlockLadderChallenge)
            {
                return true;
            }
            switch (unlockKind)
            {
                case UnlockKind.UnlockAbyss:
                case UnlockKind.UnlockProvestAlter:
                case UnlockKind.UnlockWish:
                    return true;
                case UnlockKind.UnlockLadderChallenge:
                case UnlockKind.CryptBookCondition:
                    return true;
                default:
                    if (!isInReview)
                    {
                        if (unlockKind == UnlockKind.UnlockCryptBook)
                            return true;
                        return false;
                    }
                    switch (unlockKind)
                    {
                        case UnlockKind.UnlockMail:
                        case UnlockKind.UnlockFriend:
                        case UnlockKind.UnlockCastleWorship:
                        case UnlockKind.UnlockRankMilitaryRank:
                        case UnlockKind.UnlockReinforcement:
                        case UnlockKind.UnlockMagicLab:
                        case UnlockKind.UnlockLegacyStone:
                        case UnlockKind.UnlockStarDisk:
                        case UnlockKind.UnlockSupportZone:
                        case UnlockKind.UnlockArtifact:
                        case UnlockKind.UnlockTrialTower:
                        case UnlockKind.UnlockNewYearDay:
                        case UnlockKind.UnlockArkLab:
                        case UnlockKind.UnlockEndless:
                        case UnlockKind.UnlockSupportArcade:
                        case UnlockKind.UnlockGuard:
                        case UnlockKind.UnlockTheaterFlag:
                        case UnlockKind.UnlockLT13:
                        case UnlockKind.UnlockLC14:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        /// <summary>
        /// 检测解锁
        /// </summary>
        public bool CheckUnlockConfig(Player player, UnlockConfig config)
        {
            string msg = null;
            // Overload for callers that do not need the failure message key.
            return CheckUnlockConfig(player, config, ref msg);
        }

        /// <summary>
        /// 检测解锁
        /// </summary>
        public bool CheckUnlockConfig(Player player, UnlockConfig config, ref string msg)
        {
            // A hidden kind fails with "Unlock_Function" whatever the player's progress.
            if (HideInReview(player, config.Type))
            {
                msg = "Unlock_Function";
                return false;
            }
            // A disabled config fails without touching msg.
            if (config.Disable) return false;
            string msg1 = null;
            string msg2 = null;
            bool unlock1 = CheckUnlock(player, (UnlockType)config.UnlockType, config.UnlockValue, ref msg1);
            bool unlock2 = CheckUnlock(player, (UnlockType)config.UnlockType2, config.UnlockValue2, ref msg2);
            // msg reports the first condition's failure if it failed, otherwise whatever the
            // second set. Because CheckUnlock leaves msg alone on success, msg stays null when
            // both pass. An IsOr config that passes only through its second condition still
            // returns the first condition's message.
            if (unlock1 == false) msg = msg1;
            else msg = msg2;
            // Since a None condition passes, an IsOr config whose second type is None is always
            // unlocked, while an AND config reduces to its first condition.
            if (config.IsOr) return unlock1 || unlock2;
            return unlock1 && unlock2;
        }

        /// <summary>
        /// Sets msg only in the cases that assign it on failure; cases without a message leave msg
        /// unchanged. db is only used by ArtifactChip.
        /// </summary>
        public bool CheckUnlock(Player player, UnlockType type, int value, ref string msg, DData db = null)
        {
            if (type == UnlockType.None) return true;
            bool result = false;
            switch (type)
            {
                case UnlockType.Gold:
                    result = player.Profile.Gold >= value;
                    if (result == false) msg = "NotEnough_Gold";
                    break;
                case UnlockType.Diamond:
                    result = player.Profile.Diamond >= value;
                    if (result == false) msg = "NotEnough_Diamond";
                    break;
                case UnlockType.Level:
                    result = player.Level >= value;
                    if (result == false) msg = "Unlock_NotEnough_CastleLevel";
                    break;
                case UnlockType.MapLevel:
                    result = player.TotalCheckLevel >= value;
                    if (result == false) msg = "Unlock_NotEnough_MapLevel";
                    break;
                // PassLevel failures reuse the MapLevel message key.
                case UnlockType.PassLevel:
                    result = player.TotalPassLevel >= value;
                    if (result == false) msg = "Unlock_NotEnough_MapLevel";
                    break;
                case UnlockType.MapChapter:
                    result = player.Profile.BattleChapter >= value;
                    break;
                case UnlockType.ArtifactChip:
                    // Without db, result stays false and the check fails with "Data_Error".
                    if (db != null) result = player.GetItemNum(ItemHelper.GetPieceId(db.QueryInt("id"))) >= value;
                    if (result == false) msg = "Data_Error";
                    break;
                case UnlockType.LadderGrade:
                    result = player.LadderInfo.Score >= value;
                    if (result == false) msg = "Unlock_NotEnough_LadderGrade";
                    break;
                case UnlockType.GoblinBox:
                    // Ignores value and checks a fixed unlock kind on the player.
                    result = player.IsUnlock(9);
                    break;
                case UnlockType.SlotUnlock:
                    // Value 1 maps to SlotType.Heros and value n to the slot n - 1 after it. For
                    // example, value 3 checks Heros + 2.
                    result = player.IsSlotUnlock(value + SlotType.Heros - 1);
                    break;
                case UnlockType.Tower:
                    result = player.Profile.TowerLevel >= value;
                    if (result == false) msg = "Unlock_NotEnough_TowerLevel";
                    break;
                case UnlockType.AdventureLv:
                    result = player.Charge.Level >= value;
                    break;
                case UnlockType.ServerDay:
                    result = player.Daily.ServerDay >= value;
                    break;
                case UnlockType.PictureScore:
                    result = player.Role.GetPictureScore() >= value;
                    break;
                case UnlockType.HeroQuality:
                    result = player.GetRecord(RecordType.EmbattleHeroQualityMax).IsQualityGreaterOrEqual(value);
                    break;
                case UnlockType.HeroStar:
                    result = SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(player.GetRecord(RecordType.EmbattleHeroQualityMax)) >= value;
                    break;
                case UnlockType.MaxHeroLevel:
                    result = player.GetRecord(RecordType.MaxLevelHero) >= value;
                    break;
                case UnlockType.RaceTower:
                    //多个种族/任意一个种族通关即为开启
                    for (int i = 0; i < CommonConfig.RaceTowerOpenRaces.Length; i++)
                    {
                        if (player.GetRecord(RecordType.RaceTowerReachMaxFloor, CommonConfig.RaceTowerOpenRaces[i]) + 1 >= value)
                        {
                            result = true;
                            break;
                        }
                    }
                    break;
                case UnlockType.LegionBossTimes:
                    result = player.GetRecord(RecordType.LegionAttackTimes) >= value;
                    break;
                case UnlockType.DiceMapLv:
                    result = player.DiceMapInfo.Level >= value;
                    break;
                case UnlockType.MaxCollectionStar:
                    // Here value selects a star count as the record key, and the condition holds
                    // once that record is at least 1.
                    result = player.GetRecord(RecordType.MaxStarCollection, value) >= 1;
                    break;
                // These numeric condition types pass unconditionally, while any type not listed in
                // this switch falls to default and fails.
                case (UnlockType)7:
                case (UnlockType)8:
                case (UnlockType)9:
                case (UnlockType)11:
                case (UnlockType)13:
                case (UnlockType)97:
                case (UnlockType)98:
                case (UnlockType)99:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing qualifies, so callers must
        /// null-check. Already unlocked and tutorial configs are skipped, and the order follows the
        /// sort made in Awake.
        /// </summary>
        public List<int> GetUnlockList(Player player, int unlockType)
        {
            List<int> list = null;
            if (m_UnlockTypeConfigs != null && m_UnlockTypeConfigs.TryGetValue(unlockType, out List<UnlockConfig> lst))
            {
                foreach (var item in lst)
                {
                    if (player.IsUnlock(item.Type)) continue;
                    if (item.IsTutorial) continue;
                    if (!CheckUnlockConfig(player, item)) continue;
                    if (list == null) list = new List<int>();
                    list.Add(item.Type);
                }
            }
            return list;
        }

        /// <summary>
        /// Awaits each unlock in turn, so they are applied one after another in list order. Returns
        /// the same list, or null, to the caller.
        /// </summary>
        public async ETTask<List<int>> DoUnlock(Player player, int unlockType)
        {
            List<int> unlockList = GetUnlockList(player, unlockType);
            if (unlockList != null)
            {
                for (int i = 0; i < unlockList.Count; i++)
                {
                    await player.DoUnlock(unlockList[i]);
                }
            }
            return unlockList;
        }
   }
}
