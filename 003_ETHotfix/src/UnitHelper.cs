/*
 * Holds the unit rules that sit on top of the config tables: portrait ids, star and quality
 * conversions, upgrade costs and how many levels a player can afford, breakthrough material
 * checks, display names, skill target selection and applying skill or buff feature values. Skill
 * targeting works by name: InvokeSkillSite maps a SkillSite value to a SkillSite_* method found by
 * reflection on this singleton and caches it, so Awake must run first. Each selector appends unit
 * ids to a LongArray the caller owns, most of them by walking the castle teams of a camp, and some
 * add dead units through SkillSite_FillDead. The feature methods turn encoded config numbers into
 * real values through GetRealValue and write them into BattleData, abilities or attribute groups,
 * and can return an Action that undoes the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using ETModel;
using UnityEngine;
using SkillEffectConfig = ETModel.SkillEffectConfig;

namespace ETHotfix
{
    #region Helper

    /// <summary>
    /// 单位帮助
    /// </summary>
    [HideInHierarchy]
    public class UnitHelper : SingleComponent<UnitHelper>
    {
        #region 全局技能位置方法缓存

        /// <summary>
        /// Caches the reflected SkillSite_* method for each integer SkillSite value. A null entry
        /// records a name that was looked up and not found, so that reflection is not repeated for
        /// it. InvokeSkillSite locks on this dictionary, so it must stay non-null while selectors
        /// are being resolved.
        /// </summary>
        private Dictionary<int, MethodInfo> m_SkillSiteMethodDict;

        private object[] m_Args;

        /// <summary>
        /// Runtime type of this instance, taken with GetType in InitMethod, so reflection searches
        /// the real class of the singleton rather than a fixed type.
        /// </summary>
        private Type m_Type;

        public void Awake()
        {
            // Creates the reflection cache. InvokeSkillSite locks on and reads that dictionary, so
            // Awake has to run before any skill site is resolved.
            InitMethod();
        }

        #endregion

        #region 英雄形象

        /// <summary>
        /// Builds a portrait id from the unit id and a slot index. Indices up to 2 give
        /// unitId*100+20+index, and larger even indices give unitId*100+21+index/2. Indices 3 and 5
        /// map to shared ids that do not depend on the unit. For unitId 12: index 1 gives 1221 and
        /// index 4 gives 1200+21+2 = 1223. Odd indices above 5 match no branch and return 0.
        /// </summary>
        public int GetHeroFeatureId(int unitId, int index)
        {
            int result = 0;
            // Zero and negative indices also take this branch, so index 0 gives unitId*100+20.
            if (index <= 2)
            {
                result = unitId * 100 + 20 + index;
            }
            else if (index % 2 == 0)
            {
                result = unitId * 100 + 21 + index / 2;
            }
            else if (index == 3)
            {
                result = 1000101;
            }
            else if (index == 5)
            {
                // The offset starts at 1 for every job not listed below, and also when the unit
                // config is missing. Summoner and Mage raise it to 3 and Archer to 2, so a Mage at
                // index 5 returns 1000104.
                int add = 1;
                UnitConfig config = UnitConfigCategory.Instance.Get(unitId);
                if (config != null)
                {
                    switch (config.UnitJob)
                    {
                        case UnitJob.Summoner:
                        case UnitJob.Mage:
                            add = 3;
                            break;
                        case UnitJob.Archer:
                            add = 2;
                            break;
                    }
                }

                result = 1000101 + add;
            }

            return result;
        }

        #endregion

        #region 品质

        /// <summary>
        /// Converts a quality into the star count shown for it. Qualities below RedPlus use the raw
        /// star from the quality table. Qualities below Gold subtract the star of quality 3, and
        /// all higher qualities subtract the star of quality 5, so the count starts again within
        /// each tier.
        /// </summary>
        public int GetStar(int quality)
        {
            if (quality.IsQualitySmaller(Quality.RedPlus))
            {
                return CollectionUtil.Instance.GetHeroQualityStar(quality);
            }

            if (quality.IsQualitySmaller(Quality.Gold))
            {
                return CollectionUtil.Instance.GetHeroQualityStar(quality) -
                       CollectionUtil.Instance.GetHeroQualityStar(3);
            }

            return CollectionUtil.Instance.GetHeroQualityStar(quality) -
                   CollectionUtil.Instance.GetHeroQualityStar(5);
        }

        /// <summary>
        /// Qualities up to 10 always give 1 star. Above 10 the last digit is the star, plus one
        /// below 41. For example, 23 gives 3+1 = 4, 40 gives 0+1 = 1, 41 gives 1 and 45 gives 5.
        /// </summary>
        public int GetPartStar(int quality)
        {
            if (quality > 10)
            {
                return quality % 10 + (quality >= 41 ? 0 : 1);
            }

            return 1;
        }

        public int GetQuality(int star)
        {
            // Clamping makes out-of-range stars pick the first or last quality, so star 0 returns
            // HeroQualities[0]. The list must not be empty: with a count of zero the clamp gives 0
            // and the index becomes -1.
            star = Mathf.Clamp(star, 1, CollectionUtil.Instance.HeroQualities.Count);
            return CollectionUtil.Instance.HeroQualities[star - 1];
        }

        #endregion

        #region 升级消耗

        /// <summary>
        /// Only Hero and Spirit start from the grow-factor gold table. Armor and Amplifier go
        /// through their own player cost modifiers starting from 0, and any other type returns 0.
        /// growLv is the number of levels being bought in one step, passed straight to the table.
        /// </summary>
        public int GetUpgradeCostGold(Player player, int type, int level, int growLv = 1)
        {
            int cost = 0;
            if ((UnitType) type == UnitType.Hero || (UnitType) type == UnitType.Spirit)
            {
                cost = UnitGrowFactorConfigCategory.Instance.GetGold(level, growLv);
            }

            switch (type)
            {
                case (int) UnitType.Hero:
                case (int) UnitType.Spirit:
                    cost = player.GetHeroUpgradeCostGold(cost);
                    break;
                case (int) UnitType.Armor:
                    cost = player.GetArmorUpgradeCostGold(cost);
                    break;
                case (int) UnitType.Amplifier:
                    cost = player.GetAmplifierUpgradeCostGold(cost);
                    break;
            }

            return cost;
        }

        /// <summary>
        /// Experience cost for upgrading. It is non-zero only for Hero and Spirit, and unlike gold
        /// it has no player modifier.
        /// </summary>
        public int GetUpgradeCostExp(Player player, int type, int level, int growLv = 1)
        {
            int cost = 0;
            if ((UnitType) type == UnitType.Hero || (UnitType) type == UnitType.Spirit)
            {
                cost = UnitGrowFactorConfigCategory.Instance.GetUnitExp(level, growLv);
            }

            return cost;
        }

        /// <summary>
        /// Dust cost, again only for Hero and Spirit. GetIsEnough compares it against the count of
        /// item 1239 supplied by the callers.
        /// </summary>
        public int GetUpgradeCostDust(Player player, int type, int level, int growLv = 1)
        {
            int cost = 0;
            if ((UnitType) type == UnitType.Hero || (UnitType) type == UnitType.Spirit)
            {
                cost = UnitGrowFactorConfigCategory.Instance.GetHeroDust(level, growLv);
            }

            return cost;
        }

        /// <summary>
        /// 根据品质获取快速升级最大等级
        /// </summary>
        /// <param name="player"></param>
        /// <param name="unitIID"></param>
        /// <returns></returns>
        public int GetMaxQuickLevel(Player player, long unitIID)
        {
            // A missing unit gives 0, so callers can treat it the same as "no quick level
            // available".
            UnitEns unitEns = player.GetUnit(unitIID);
            if (unitEns == null) return 0;
            // Here the quality cap is passed in the growLv slot. GetMaxUpgradeLevelEx trims it to
            // the headroom above the current level and returns how many levels the player's gold,
            // experience and item 1239 can pay for.
            int level = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitEns.Config().GetUnitForce(),
                unitEns.Quality);
            long gold = player.Profile.Gold;
            long exp = player.Profile.UnitExp;
            long dust = player.GetItemNum(1239);
            level = GetMaxUpgradeLevelEx(player, unitEns.UnitId, (int) unitEns.Config().UnitType, unitEns.Quality,
                unitEns.Level, level, gold, exp, dust);
            // The affordable step count is turned back into an absolute level. That level is then
            // capped by player record 1014.
            level += unitEns.Level;
            int record = player.GetRecord(1014);
            if (level > record)
                level = record;
            int resultLv = 0;
            // Picks the largest entry of QuickLevelUpList that does not exceed the reachable
            // level. The loop stops at the first larger entry, so the list has to be ascending.
            // With {10,20,30} and level 25 the result is 20. With level 5 nothing qualifies and 0
            // is returned.
            for (int i = 0; i < CommonConfig.QuickLevelUpList.Length; i++)
            {
                if (level < CommonConfig.QuickLevelUpList[i])
                    break;
                resultLv = CommonConfig.QuickLevelUpList[i];
            }

            return resultLv;
        }

        /// <summary>
        /// The cap here comes from UnitLvConfigCategory.GetUpper and not from the quality table.
        /// When one step or less remains, the answer is 1 or 0 from the level alone, without
        /// checking resources. Otherwise the player's current stock is read and the search is done
        /// by GetMaxUpgradeLevelEx.
        /// </summary>
        public int GetMaxUpgradeLevel(Player player, int unitId, int type, int quality, int level, int growLv = 1)
        {
            int lvLimit1 = UnitLvConfigCategory.Instance.GetUpper(unitId, level, quality);
            growLv = Mathf.Min(growLv, lvLimit1 - level);
            if (growLv <= 1)
            {
                return level >= lvLimit1 ? 0 : 1;
            }

            long gold = player.Profile.Gold;
            long exp = player.Profile.UnitExp;
            long dust = player.GetItemNum(1239);
            return GetMaxUpgradeLevelEx(player, unitId, type, quality, level, growLv, gold, exp, dust);
        }

        /// <summary>
        /// Returns how many levels, from 0 to growLv, the given stock can pay for, once growLv is
        /// trimmed to the quality cap. It probes single and full steps first and then
        /// binary-searches the rest, which relies on cost growing with the number of levels bought.
        /// The have* arguments default to 0, so callers must pass real amounts.
        /// </summary>
        public int GetMaxUpgradeLevelEx(Player player, int unitId, int type, int quality, int level, int growLv = 1,
            long haveGold = 0, long haveExp = 0, long haveDust = 0)
        {
            int lvLimit1 = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitId, quality);
            growLv = Mathf.Min(growLv, lvLimit1 - level);
            if (growLv <= 1)
            {
                // With one or fewer levels of headroom, that headroom is returned as is (0 or 1)
                // without any cost check.
                return growLv > 0 ? growLv : 0;
            }

            // Probes a single level first. -1 means not even one level can be paid, and 0 means
            // exactly one level is covered, which ends the search early.
            int compare = GetIsEnough(player, type, level, 0, haveGold, haveExp, haveDust);
            if (compare < 0)
                return 0;
            if (compare == 0)
                return 1;
            // If the whole trimmed range is affordable, it is returned without searching.
            if (GetIsEnough(player, type, level, 0, haveGold, haveExp, haveDust, growLv) >= 0)
                return growLv;

            // The full range failed, so the answer lies in [1, growLv-1], and 1 is known to be
            // affordable. Example with growLv 10 and enough for exactly 4 levels: mid 5 fails so
            // right = 4; mid 2 and mid 3 pass so result = 3 and left = 4; mid 4 compares equal and
            // gives 4.
            int left = 1;
            int right = growLv - 1;
            int result = left;

            while (left <= right)
            {
                int mid = (left + right) / 2;
                int res = GetIsEnough(player, type, level, 0, haveGold, haveExp, haveDust, mid);
                
                // An exact match means the next level cannot be paid, so the search stops here.
                if (res == 0)
                {
                    result = mid;
                    break;
                }
                else if (res > 0)
                {
                    result = mid;
                    left = mid + 1;
                }
                else
                {
                    right = mid - 1;
                }
            }

            return result;
        }

        /// <summary>
        /// 返回-1表示不够，0表示够升1级，1表示够升N级
        /// </summary>
        /// <param name="player"></param>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <param name="levelStep"></param>
        /// <param name="growLv"></param>
        /// <param name="haveGold"></param>
        /// <param name="haveExp"></param>
        /// <param name="haveDust"></param>
        /// <returns></returns>
        int GetIsEnough(Player player, int type, int level, int levelStep, long haveGold = 0, long haveExp = 0,
            long haveDust = 0, int growLv = 1)
        {
            // Resolves the grow config row for this level. Its Id is used as the level key for all
            // three cost tables, and the costs are fetched through the singleton instance.
            int growLevel = UnitGrowFactorConfigCategory.Instance.GetConfig(level, levelStep).Id;
            int needGold = UnitHelper.Instance.GetUpgradeCostGold(player, type, growLevel, growLv);
            int needExp = UnitHelper.Instance.GetUpgradeCostExp(player, type, growLevel, growLv);
            int needDust = UnitHelper.Instance.GetUpgradeCostDust(player, type, growLevel, growLv);
            // Each CompareTo gives -1, 0 or 1 for short, exact or surplus.
            int a = haveGold.CompareTo((long) needGold);
            int b = haveExp.CompareTo((long) needExp);
            int c = haveDust.CompareTo((long) needDust);
            // Dust only affects the result when it is short. With gold 1, exp 1 and dust 0 the
            // result is still 1, while any dust shortfall forces -1. Gold exactly met and exp in
            // surplus gives 0.
            if (c >= 0)
                return Mathf.Min(a, b);
            return Mathf.Min(a, b, c);
        }

        #endregion

        #region 包括所有逻辑

        /// <summary>
        /// Checks whether a unit can break through to the next quality from material units. The
        /// unit must not be at the quality cap and must not be of the OtherWorld race. The config
        /// requirement blocks are then checked in order: same unit, pooled units, race units and
        /// any hero. Locked units and the unit itself are never counted as material. isQuick turns
        /// away some cases that need several copies once quality is 3 or more.
        /// </summary>
        public bool CanQualityUp(Player player, int quality, int unitId, long unitIID, bool isQuick)
        {
            if (UnitQualityConfigCategory.Instance.GetIsMaxQuality(unitId, quality))
                return false;

            UnitEns unitEns = player.GetUnit(unitIID);
            if (unitEns == null)
                return false;

            // 精灵不可升级
            if (unitEns.Config().UnitRace == UnitRace.OtherWorld)
            {
                return false;
            }

            UnitQualityConfig config = UnitQualityConfigCategory.Instance.GetConfig(unitEns.Config().GetUnitForce(),
                quality);
            UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitEns.UnitId);
            if (config == null || unitConfig == null)
            {
                return false;
            }

            // Pooled dictionary of material IIDs already claimed. It stops the race and any-hero
            // passes from counting a unit twice, and it must go back to the pool on every exit
            // path.
            Dictionary<long, int> temp = Pools.GetDict<long, int>();
            // Each block runs only while needCount is 0. A block that cannot fill its quota leaves
            // needCount positive, which skips every later block and makes the method return false.
            int needCount = 0;

            #region 突破消耗

            // Self holds [quality, count]: copies of this same unit id at that quality.
            if (needCount == 0 && config.Self.Length > 1)
            {
                #region 精英卡灵魂校验

                List<long> list = player.GetUnitList(unitId);
                needCount = config.Self[1];
                // The unit's own copy is in this list and is skipped below, so one entry is left
                // out of the count check. In quick mode, needing more than one copy at quality 3
                // or above is refused.
                if (list == null || list.Count - 1 < needCount || (isQuick && needCount > 1 && unitEns.Quality >= 3))
                {
                    Pools.Release(temp);
                    temp = null;
                    return false; // too less
                }

                for (int i = 0; i < list.Count; ++i)
                {
                    UnitEns unit = player.GetUnit(list[i]);
                    if (unit == null || unit.Lock) continue;
                    if (unit.IID == unitIID) continue;
                    if (unit.Quality == config.Self[0])
                    {
                        needCount--;
                        temp[list[i]] = 1;
                        if (needCount == 0)
                            break;
                    }
                }

                #endregion
            }

            // Appoint holds [quality, count] for units of the pool named by the unit config's
            // Appoint. Its count check does not subtract an entry for the unit itself.
            if (needCount == 0 && config.Appoint.Length > 1)
            {
                #region 卡池灵魂校验

                List<long> list = player.GetUnitList(unitConfig.Appoint);
                needCount = config.Appoint[1];
                if (list == null || list.Count < needCount)
                {
                    Pools.Release(temp);
                    temp = null;
                    return false; // too less
                }

                for (int i = 0; i < list.Count; ++i)
                {
                    UnitEns unit = player.GetUnit(list[i]);
                    if (unit == null || unit.Lock) continue;
                    if (unit.IID == unitIID) continue;
                    if (unit.Quality == config.Appoint[0])
                    {
                        needCount--;
                        temp[list[i]] = 1;
                        if (needCount == 0)
                            break;
                    }
                }

                #endregion
            }

            // Race holds pairs of (quality, count), and every pair must be met in turn. The loop
            // moves to the next pair only after needCount falls back to 0, so a shortfall ends it
            // with needCount positive. The array length must be even, because k+1 is read for each
            // k.
            if (needCount == 0 && config.Race.Length > 1)
            {
                #region 种族灵魂校验

                if (isQuick && unitEns.Quality >= 3)
                {
                    Pools.Release(temp);
                    temp = null;
                    return false;
                }

                // Scans every unit id of the same race, then each owned copy of it, until the
                // current pair's quota is met.
                List<int> list = UnitConfigCategory.Instance.GetUnitListByRace((int) unitConfig.UnitRace);
                for (int k = 0; k < config.Race.Length && needCount <= 0; k += 2)
                {
                    needCount = config.Race[k + 1];

                    for (int index = 0; index < list.Count; ++index)
                    {
                        List<long> itemList = player.GetUnitList(list[index]);
                        if (itemList != null)
                        {
                            for (int i = 0; i < itemList.Count; ++i)
                            {
                                UnitEns unit = player.GetUnit(itemList[i]);
                                if (unit == null || unit.Lock) 
                                    continue;
                                if (unit.IID == unitIID) 
                                    continue;
                                if (temp.ContainsKey(unit.IID)) 
                                    continue;
                                if (unit.Quality == config.Race[k])
                                {
                                    temp[itemList[i]] = 1;
                                    needCount--;
                                    if (needCount == 0)
                                        break;
                                }
                            }

                            if (needCount == 0)
                                break;
                        }
                    }
                }

                #endregion
            }

            // Any holds [quality, count] and draws from all owned units of that quality, but only
            // heroes count.
            if (needCount == 0 && config.Any.Length != 0)
            {
                #region 全灵魂校验

                if (isQuick && unitEns.Quality >= 3)
                {
                    Pools.Release(temp);
                    temp = null;
                    return false;
                }

                needCount = config.Any[1];
                List<long> list = player.UnitContainer.GetQualityList(config.Any[0]);
                for (int i = 0; i < list.Count; ++i)
                {
                    UnitEns unit = player.GetUnit(list[i]);
                    if (unit == null || unit.Lock) continue;
                    if (unit.IID == unitIID) continue;
                    if (temp.ContainsKey(unit.IID)) continue;
                    if (unit.IsHero())
                    {
                        temp[list[i]] = 1;
                        needCount--;
                        if (needCount == 0)
                            break;
                    }
                }

                #endregion
            }

            #endregion

            Pools.Release(temp);
            temp = null;
            return needCount <= 0;
        }

        #endregion

        #region 名字

        /// <summary>
        /// Builds "Heading·Name", joining the two with a middle dot only when both are present.
        /// Heroes of quality 0 or below show only the heading. An unknown id gives the id as text,
        /// and a config with neither part gives an empty string.
        /// </summary>
        public string GetUnitFullName(int id)
        {
            UnitConfig config = UnitConfigCategory.Instance.Get(id);
            if (config == null)
            {
                return id.ToString();
            }

            string name = string.Empty;
            if (!string.IsNullOrEmpty(config.Heading))
                name += config.Heading;
            if (!config.IsHero || config.Quality.IsQualityGreater(0))
            {
                if (!string.IsNullOrEmpty(config.Name))
                {
                    if (!string.IsNullOrEmpty(name))
                        name += "·";
                    name += config.Name;
                }
            }

            return name;
        }

        public string GetUnitTopName(int id)
        {
            UnitConfig config = UnitConfigCategory.Instance.Get(id);
            // Prefers the heading and falls back to the name, which may be null. An unknown id
            // becomes its numeric text.
            return config != null ? string.IsNullOrEmpty(config.Heading) ? config.Name : config.Heading : id.ToString();
        }

        public string GetName(int id)
        {
            UnitConfig config = UnitConfigCategory.Instance.Get(id);
            // A known config never gives null here, because a missing name becomes an empty
            // string.
            return config != null ? config.Name ?? "" : id.ToString();
        }

        #endregion

        #region 玩法能力技能位置

        private void InitMethod()
        {
            m_SkillSiteMethodDict = new Dictionary<int, MethodInfo>();
            m_Args = new object[3];
            m_Type = GetType();
        }

        /// <summary>
        /// Drops the reflection cache. After this, InvokeSkillSite would lock on null, which
        /// throws.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();
            m_SkillSiteMethodDict = null;
        }

        /// <summary>
        /// 执行技能位置方法
        /// </summary>
        /// <param name="type">技能位置</param>
        /// <param name="args">传入的参数</param>
        /// <returns>执行结果</returns>
        public bool InvokeSkillSite(SkillSite type, params object[] args)
        {
            // Resolves "SkillSite_" plus the enum name against this class with
            // CommonUtil.MethodFlag and caches the result, including a null result for a missing
            // method. The args go to the method unchanged, and selectors take (LongArray,
            // battleType, camp, fromUnit, containDead). Its return value is discarded: true only
            // means a method was found and invoked. Exceptions from the target arrive wrapped in
            // TargetInvocationException, as reflection invocation does.
            var need = (int)type;
            lock (m_SkillSiteMethodDict)
            {
                if (!m_SkillSiteMethodDict.ContainsKey(need))
                {
                    string funcName = $"SkillSite_{type}";
                    MethodInfo method = m_Type.GetMethod(funcName, CommonUtil.MethodFlag);
                    m_SkillSiteMethodDict[need] = method;
                }

                if (null == m_SkillSiteMethodDict[need])
                {
                    return false;
                }

                m_SkillSiteMethodDict[need]?.Invoke(this, args);

                return true;
            }
        }

        /// <summary>
        /// 获取当前战场的左中右三个单位的对应的Id
        /// </summary>
        /// <param name="site">位置</param>
        /// <param name="array">输出数组</param>
        /// <param name="camp">阵营</param>
        /// <param name="fromUnit">触发源头</param>
        /// <param name="containDead">是否包含死亡</param>
        /// <param name="func">筛选函数</param>
        public void GetSiteUnits(int site, LongArray array, int camp, SubUnit fromUnit, bool containDead,
            Func<SubUnit, int, bool> func = null, int value = 0)
        {
            // Adds the ids on one site list of the camp, in list order. A unit is dropped when the
            // caster's CheckCampEnable rejects it, when it is disabled and containDead is false,
            // or when the optional predicate (given value) returns false. The site must be a key
            // of the camp dictionary, or the indexer throws.
            BaseBattleField battle = fromUnit.BattleField;
            Dictionary<int, LongArray> dict = battle.BattleUnit.GetUnitsByCamp(camp);
            for (int i = 0; i < dict[site].Length; i++)
            {
                long id = dict[site][i];
                SubUnit unit = battle.GetUnit(id);
                if (!fromUnit.CheckCampEnable(unit) || (!unit.Enable && !containDead) ||
                    (func != null && !func.Invoke(unit, value)))
                {
                    continue;
                }

                array.Add(id);
            }
        }

        /// <summary>
        /// 地面
        /// </summary>
        bool SkillSite_Land_Check(SubUnit unit, int value)
        {
            // Predicate for SkillSite_FillDead, so only dead units whose data site is Land are
            // added.
            return unit.UnitData.Site == (int) SiteType.Land;
        }

        public void SkillSite_Land(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // The live units come from the Left, Center and Right lists. Dead ones come only from
            // the die list, filtered by the Land site.
            GetSiteUnits((int) SiteType.Left, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Center, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Right, array, camp, fromUnit, containDead);
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead, SkillSite_Land_Check);
        }

        /// <summary>
        /// 空中
        /// </summary>
        bool SkillSite_Air_Check(SubUnit unit, int value)
        {
            // Predicate for SkillSite_FillDead, so only dead units whose data site is Air are
            // added.
            return unit.UnitData.Site == (int) SiteType.Air;
        }

        public void SkillSite_Air(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Same as Land, except that the Air list replaces Center.
            GetSiteUnits((int) SiteType.Left, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Air, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Right, array, camp, fromUnit, containDead);
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead, SkillSite_Air_Check);
        }

        /// <summary>
        /// 全部位
        /// </summary>
        public void SkillSite_All(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Gathers all four site lists. Dead units are added without a predicate, so every dead
            // unit of the camp is included.
            GetSiteUnits((int) SiteType.Left, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Center, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Air, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Right, array, camp, fromUnit, containDead);
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead);
        }

        /// <summary>
        /// 目标
        /// </summary>
        public void SkillSite_Target(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Only the caster's current enemy from the fight component. It is skipped when
            // missing, or when it is disabled and containDead is false.
            SubUnit target = fromUnit.BattleField.FightComponent.GetEnemyUnit(fromUnit.Id);
            if (target != null && (target.Enable || containDead))
            {
                array.Add(target.Id);
            }
        }

        /// <summary>
        /// 自身
        /// </summary>
        public void SkillSite_Self(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            array.Add(fromUnit.Id);
        }

        /// <summary>
        /// 城堡
        /// </summary>
        public void SkillSite_Castle(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Unlike most selectors, this one uses GetCampTeams without the caster, and then adds
            // the castle unit of each castle team.
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeams((BattleCamp) camp);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                SubUnit castleUnit = teamData.Castle?.SubUnit;
                if (castleUnit != null)
                {
                    array.Add(castleUnit.Id);
                }
            }
        }

        /// <summary>
        /// 军营
        /// </summary>
        public void SkillSite_Army(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // For each castle team, every child of the army still present on the field is added.
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // The army must be a PartUnit to expose Children. A child id is added only while
                // the battle still resolves it to a unit; this does not check Enable or
                // containDead.
                PartUnit armyUnit = teamData.Army?.SubUnit as PartUnit;
                if (armyUnit?.Children != null)
                {
                    int count = armyUnit.Children.Count;
                    for (int j = 0; j < count; ++j)
                    {
                        if (battle.GetUnit(armyUnit.Children[j]) != null)
                        {
                            array.Add(armyUnit.Children[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 核心
        /// </summary>
        public void SkillSite_Comp(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // Looks only at slot 302 of each castle team, and the unit there must be flagged
                // IsAttackComp.
                SubUnit unit = teamData.GetUnitBySlot(302)?.SubUnit;
                if (unit != null && unit.UnitData.IsAttackComp)
                {
                    array.Add(unit.Id);
                }
            }
        }

        /// <summary>
        /// 英雄
        /// </summary>
        public void SkillSite_Hero(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;
                
                {
                    // The team builds a new hero list. After its ids are copied into the result it
                    // is disposed here, so each selector that takes one releases it.
                    LongArray heros = teamData.GetBattleHeros(containDead);
                    if (heros != null)
                    {
                        array.AddRange(heros, true);
                        heros.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 护卫
        /// </summary>
        public void SkillSite_Guard(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // Guards are requested with 0 as the first argument. The copied list is disposed,
                // as with heroes.
                LongArray heros = teamData.GetBattleGuards(0, containDead);
                if (heros != null)
                {
                    array.AddRange(heros, true);
                    heros.Dispose();
                }
            }
        }

        /// <summary>
        /// 领队
        /// </summary>
        public void SkillSite_Leader(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                {
                    LongArray heros = teamData.GetBattleLeaders(containDead);
                    if (heros != null)
                    {
                        array.AddRange(heros, true);
                        heros.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 主力军
        /// </summary>
        public void SkillSite_MainArmy(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // Adds the army unit of each castle team. It is not filtered by Enable or
                // containDead.
                SubUnit unit = teamData.Army?.SubUnit;
                if (unit != null)
                {
                    array.Add(unit.Id);
                }
            }
        }
        
        /// <summary>
        /// 子军队
        /// </summary>
        public void SkillSite_ChildArmy(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // A child army unit selects only itself. Any other caster falls back to every child of
            // the castle armies.
            if (fromUnit != null && fromUnit.UnitData.IsChildArmy)
            {
                array.Add(fromUnit.Id);
            }
            else
            {
                SkillSite_Army(array, battleType, camp, fromUnit, containDead);
            }
        }

        /// <summary>
        /// 城堡目标
        /// </summary>
        public void SkillSite_CastleTarget(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // The list of castle targets comes from the team and is disposed here after its
                // ids are copied.
                LongArray targets = teamData.GetBattleCastleTarget(containDead);
                if (targets != null)
                {
                    array.AddRange(targets, true);
                    targets.Dispose();
                }
            }
        }

        /// <summary>
        /// 底部部队
        /// </summary>
        public void SkillSite_BottomPart(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // At most one bottom unit per castle team is added.
                SubUnit unit = teamData.GetBattleBottom(containDead);
                if (unit != null)
                {
                    array.Add(unit.Id);
                }
            }
        }

        /// <summary>
        /// 物理英雄
        /// </summary>
        public void SkillSite_PhysicsHero(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // GetAtkTypeUnits takes ownership of this list and disposes it, including when it
                // has no entries.
                LongArray heros = teamData.GetBattleHeros(containDead);

                {
                    GetAtkTypeUnits(array, heros, AtkType.Physics, fromUnit);
                }
            }
        }

        /// <summary>
        /// 魔法英雄
        /// </summary>
        public void SkillSite_MagicHero(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleHeros(containDead);

                {
                    GetAtkTypeUnits(array, heros, AtkType.Magic, fromUnit);
                }
            }
        }

        /// <summary>
        /// 符合召唤物
        /// </summary>
        public bool SkillSite_Summon_Check(SubUnit unit, int value)
        {
            // Filter used by GetSiteUnits and SkillSite_FillDead, so only summoned units are
            // added.
            return unit.UnitData.IsSummon;
        }

        /// <summary>
        /// 召唤物
        /// </summary>
        public void SkillSite_Summon(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Searches only the Center and Air lists, plus dead summons when containDead is set.
            GetSiteUnits((int) SiteType.Center, array, camp, fromUnit, containDead, SkillSite_Summon_Check);
            GetSiteUnits((int) SiteType.Air, array, camp, fromUnit, containDead, SkillSite_Summon_Check);
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead, SkillSite_Summon_Check);
        }

        /// <summary>
        /// 地方召唤物与主将
        /// </summary>
        public void SkillSite_LandTarget(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Summons on the Center list, then the team leaders, then dead summons.
            GetSiteUnits((int) SiteType.Center, array, camp, fromUnit, containDead, SkillSite_Summon_Check);
            SkillSite_Leader(array, battleType, camp, fromUnit, containDead);
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead, SkillSite_Summon_Check);
        }

        /// <summary>
        /// 战场前排守卫
        /// </summary>
        public void SkillSite_FrontGuard(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp)camp, fromUnit);
            // The highest floor seen so far is shared across all castle teams. A guard is added
            // only when its floor is higher than every floor before it, so the output climbs
            // strictly. Floors [1,1,2,3,2] add the first, third and fourth guard. A floor of 0 or
            // below is never added.
            int floor = 0;
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleGuards(0, containDead);
                if (heros != null)
                {
                    for (int j = 0; j < heros.Count; j++)
                    {
                        SubUnit unit = battle.GetUnit(heros[j]);
                        if (unit != null && unit.UnitData.Floor > floor)
                        {
                            floor = unit.UnitData.Floor;
                            array.Add(heros[j]);
                        }
                    }

                    heros.Dispose();
                }
            }
        }

        /// <summary>
        /// 战场后排守卫
        /// </summary>
        /// <param name="array"></param>
        /// <param name="battleType"></param>
        /// <param name="camp"></param>
        /// <param name="fromUnit"></param>
        /// <param name="containDead"></param>
        void SkillSite_RailGuard(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp)camp, fromUnit);
            // The mirror of the front selector: guards are walked backwards and added only when
            // their floor is lower than all before, starting from 99. Reversed floors [3,3,2,1]
            // add the first 3, then 2, then 1.
            int floor = 99;
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleGuards(0, containDead);
                if (heros != null)
                {
                    for (int j = heros.Count - 1; j >= 0; j--)
                    {
                        SubUnit unit = battle.GetUnit(heros[j]);
                        if (unit != null && unit.UnitData.Floor < floor)
                        {
                            floor = unit.UnitData.Floor;
                            array.Add(heros[j]);
                        }
                    }

                    heros.Dispose();
                }
            }
        }

        /// <summary>
        /// 物理护卫
        /// </summary>
        public void SkillSite_PhysicsGuard(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleGuards(0, containDead);
                // Keeps only the guards that use physical attacks, and the helper disposes the
                // list.
                GetAtkTypeUnits(array, heros, AtkType.Physics, fromUnit);
            }
        }

        /// <summary>
        /// 魔法护卫
        /// </summary>
        public void SkillSite_MagicGuard(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleGuards(0, containDead);
                GetAtkTypeUnits(array, heros, AtkType.Magic, fromUnit);
            }
        }

        /// <summary>
        /// Copies the ids whose unit data has the given AtkType. It then disposes the source list,
        /// so the caller must not use longArray afterwards. A null list is ignored.
        /// </summary>
        void GetAtkTypeUnits(LongArray array, LongArray longArray, AtkType atkType, SubUnit fromUnit)
        {
            if (longArray == null)
                return;

            for (int j = 0; j < longArray.Count; j++)
            {
                SubUnit unit = fromUnit.BattleField.GetUnit(longArray[j]);
                if (unit != null && unit.UnitData.AtkType == atkType)
                {
                    array.Add(longArray[j]);
                }
            }

            longArray.Dispose();
        }

        #region 种族层获取

        /// <summary>
        /// 装甲
        /// </summary>
        public void SkillSite_FloorNone(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // None works as a wildcard in GetSkillSite_FloorRace, so this returns every unit on
            // the caster's floor regardless of race.
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.None);
        }

        /// <summary>
        /// 亚人种层
        /// </summary>
        public void SkillSite_FloorDemigod(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Demigod);
        }

        /// <summary>
        /// 人类种层
        /// </summary>
        public void SkillSite_FloorHuman(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Human);
        }

        /// <summary>
        /// 魔族种层
        /// </summary>
        public void SkillSite_FloorDemon(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Demon);
        }

        /// <summary>
        /// 自然种层
        /// </summary>
        public void SkillSite_FloorElf(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Elf);
        }

        /// <summary>
        /// 暗夜种层
        /// </summary>
        public void SkillSite_FloorDarkin(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Darkin);
        }

        /// <summary>
        /// 机械种层
        /// </summary>
        public void SkillSite_FloorMachinery(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.Machinery);
        }

        /// <summary>
        /// 异界种层
        /// </summary>
        public void SkillSite_FloorOtherWorld(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            GetSkillSite_FloorRace(array, camp, fromUnit, containDead, UnitRace.OtherWorld);
        }

        public void GetSkillSite_FloorRace(LongArray array, int camp, SubUnit fromUnit, bool containDead,
            UnitRace targetRace)
        {
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp)camp, fromUnit);
            // The floor comes from the caster's own unit data, so the result depends on where
            // fromUnit stands.
            int targetFloor = fromUnit.UnitData.Floor;

            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                List<long> units = teamData.GetFloorUnits(targetFloor);
                for (int j = 0; j < units.Count; j++)
                {
                    SubUnit unit = battle.GetUnit(units[j]);
                    // Dead units are added only when containDead is set, and None skips the race
                    // comparison.
                    if (unit != null && (!unit.IsDie || containDead))
                    {
                        if (targetRace == UnitRace.None || unit.UnitData.Race == targetRace)
                        {
                            array.Add(unit.Id);
                        }
                    }
                }
            }
        }

        #endregion

        #region 目标类型

        /// <summary>
        /// 亚人
        /// </summary>
        public void SkillSite_Demigod(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Demigod);
        }

        /// <summary>
        /// 人类
        /// </summary>
        public void SkillSite_Human(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Human);
        }

        /// <summary>
        /// 魔族
        /// </summary>
        public void SkillSite_Demon(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Demon);
        }

        /// <summary>
        /// 自然
        /// </summary>
        public void SkillSite_Elf(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Elf);
        }

        /// <summary>
        /// 暗夜
        /// </summary>
        public void SkillSite_Darkin(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Darkin);
        }

        /// <summary>
        /// 机械
        /// </summary>
        public void SkillSite_Machinery(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.Machinery);
        }

        /// <summary>
        /// 异界
        /// </summary>
        public void SkillSite_OtherWorld(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Race(array, camp, fromUnit, containDead, UnitRace.OtherWorld);
        }

        public void GetSkillSite_Race(LongArray array, int camp, SubUnit fromUnit, bool containDead,
            UnitRace targetRace)
        {
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);

            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                {
                    // Checks liveness again with IsDie even though containDead is already passed
                    // to GetBattleHeros. The list is disposed after the scan.
                    LongArray heros = teamData.GetBattleHeros(containDead);
                    for (int j = 0; j < heros.Count; j++)
                    {
                        SubUnit unit = battle.GetUnit(heros[j]);
                        if (unit != null && (!unit.IsDie || containDead) && unit.UnitData.Race == targetRace)
                        {
                            array.Add(unit.Id);
                        }
                    }

                    heros.Dispose();
                }
            }
        }
        #endregion

        #region 英雄职业

        /// <summary>
        /// 召唤师
        /// </summary>
        public void SkillSite_Summoner(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Job(array, camp, fromUnit, containDead, (int) UnitJob.Summoner);
        }

        /// <summary>
        /// 法师
        /// </summary>
        public void SkillSite_Mage(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Job(array, camp, fromUnit, containDead, (int) UnitJob.Mage);
        }

        /// <summary>
        /// 弓箭手
        /// </summary>
        public void SkillSite_Archer(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Job(array, camp, fromUnit, containDead, (int) UnitJob.Archer);
        }

        /// <summary>
        /// 守护者
        /// </summary>
        public void SkillSite_Guardian(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // The Guardian site selects the Guardian job.
            GetSkillSite_Job(array, camp, fromUnit, containDead, (int) UnitJob.Guardian);
        }

        /// <summary>
        /// Same walk as the race selector, but the hero's UnitJob is compared as an int against
        /// targetJob.
        /// </summary>
        public void GetSkillSite_Job(LongArray array, int camp, SubUnit fromUnit, bool containDead, int targetJob)
        {
            BaseBattleField battle = fromUnit.BattleField;
            List<TeamData> allCampTeams = battle.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);

            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                {
                    LongArray heros = teamData.GetBattleHeros(containDead);
                    for (int j = 0; j < heros.Count; j++)
                    {
                        SubUnit unit = battle.GetUnit(heros[j]);
                        if (unit != null && (!unit.IsDie || containDead) && (int) unit.UnitData.UnitJob == targetJob)
                        {
                            array.Add(unit.Id);
                        }
                    }

                    heros.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// 阵前-逻辑楼层
        /// </summary>
        public void SkillSite_FloorOne(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Logical floor 1, with matching units appended by the team itself.
            GetSkillSite_Floor(array, camp, fromUnit, containDead, 1);
        }

        /// <summary>
        /// 阵中-逻辑楼层
        /// </summary>
        public void SkillSite_FloorTwo(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Floor(array, camp, fromUnit, containDead, 2);
        }

        /// <summary>
        /// 阵后-逻辑楼层
        /// </summary>
        public void SkillSite_FloorThree(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Floor(array, camp, fromUnit, containDead, 3);
        }

        /// <summary>
        /// TeamData.GetBattleFloorUnits writes straight into array, so there is no temporary list
        /// to dispose here.
        /// </summary>
        public void GetSkillSite_Floor(LongArray array, int camp, SubUnit fromUnit, bool containDead,
            int targetFloor)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                teamData.GetBattleFloorUnits(targetFloor, containDead, array);
            }
        }

        /// <summary>
        /// 左侧-逻辑列
        /// </summary>
        public void SkillSite_ColumnOne(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Column(array, camp, fromUnit, containDead, 1);
        }

        /// <summary>
        /// 正中-逻辑列
        /// </summary>
        public void SkillSite_ColumnTwo(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Column(array, camp, fromUnit, containDead, 2);
        }

        /// <summary>
        /// 右侧-逻辑列
        /// </summary>
        public void SkillSite_ColumnThree(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_Column(array, camp, fromUnit, containDead, 3);
        }

        /// <summary>
        /// Column 1, 2 or 3 of each castle team, appended by the team itself.
        /// </summary>
        public void GetSkillSite_Column(LongArray array, int camp, SubUnit fromUnit, bool containDead,
            int targetColumn)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                teamData.GetBattleColumnUnits(targetColumn, containDead, array);
            }
        }


        /// <summary>
        /// 阵前-实际楼层
        /// </summary>
        public void SkillSite_RealFloor1(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_RealFloor(array, camp, fromUnit, containDead, 1);
        }

        /// <summary>
        /// 阵中-实际楼层
        /// </summary>
        public void SkillSite_RealFloor2(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_RealFloor(array, camp, fromUnit, containDead, 2);
        }

        /// <summary>
        /// 阵后-实际楼层
        /// </summary>
        public void SkillSite_RealFloor3(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            GetSkillSite_RealFloor(array, camp, fromUnit, containDead, 3);
        }

        bool SkillSite_RealFloor_Check(SubUnit unit, int value)
        {
            return unit.BattleUnitData.RealFloor == value;
        }

        /// <summary>
        /// The Left and Right lists are always included, whatever the floor. Center is added only
        /// for real floor 1, and Air units only when their BattleUnitData.RealFloor matches. For
        /// floor 2 this gives left and right units plus the air units on floor 2.
        /// </summary>
        public void GetSkillSite_RealFloor(LongArray array, int camp, SubUnit fromUnit, bool containDead,
            int targetRealFloor)
        {
            BaseBattleField battle = fromUnit.BattleField;
            GetSiteUnits((int) SiteType.Left, array, camp, fromUnit, containDead);
            GetSiteUnits((int) SiteType.Right, array, camp, fromUnit, containDead);
            if (targetRealFloor == 1)
            {
                GetSiteUnits((int) SiteType.Center, array, camp, fromUnit, containDead);
            }

            // This bypasses GetSiteUnits because the floor check reads BattleUnitData.RealFloor,
            // which the predicate-based helper would also allow.
            LongArray airs = fromUnit.BattleField.BattleUnit.GetUnitsByCamp(camp)[(int) SiteType.Air];
            for (int i = 0; i < airs.Count; i++)
            {
                long id = airs[i];
                SubUnit unit = battle.GetUnit(id);
                if (!fromUnit.CheckCampEnable(unit) || (!unit.Enable && !containDead))
                {
                    continue;
                }

                if (unit.BattleUnitData.RealFloor == targetRealFloor)
                {
                    array.Add(id);
                }
            }

            // Dead units are filtered by the same real floor, through the value passed to the
            // predicate.
            SkillSite_FillDead(array, camp, fromUnit.BattleField, containDead, SkillSite_RealFloor_Check,
                targetRealFloor);
        }

        /// <summary>
        /// 死亡的英雄
        /// </summary>
        public void SkillSite_DeadHero(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                {
                    // Always asks for dead heroes as well and keeps only those with IsDie, so
                    // containDead does not affect this selector.
                    LongArray heros = teamData.GetBattleHeros(true);
                    for (int j = 0; j < heros.Count; j++)
                    {
                        SubUnit unit = fromUnit.BattleField.GetUnit(heros[j]);
                        if (unit != null && unit.IsDie)
                        {
                            array.Add(unit.Id);
                        }
                    }

                    heros.Dispose();
                }
            }
        }

        /// <summary>
        /// Each castle team adds its heroes, then its bottom unit.
        /// </summary>
        public void SkillSite_HeroAndArmor(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                LongArray heros = teamData.GetBattleHeros(containDead);
                if (heros != null)
                {
                    array.AddRange(heros, true);
                    heros.Dispose();
                }
                
                SubUnit unit = teamData.GetBattleBottom(containDead);
                if (unit != null)
                {
                    array.Add(unit.Id);
                }
            }
        }
        
        public void SkillSite_AllSameUnit(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Selects every unit on the field whose UnitId matches the caster's, including the
            // caster.
            GetAllUnit((BattleCamp)camp, fromUnit, containDead, fromUnit.UnitId, array);
        }
        
        /// <summary>
        /// Predicate that matches on UnitId, with value carrying the unit id to compare.
        /// </summary>
        bool SkillSite_AllUnit_Check(SubUnit unit, int value)
        {
            return unit.UnitId == value;
        }

        /// <summary>
        /// Collects units whose UnitId equals unitId or appears in unitIds, across every site in
        /// BattleUnitComponent.UnitSites and, when containDead is set, the die list. When array is
        /// null a new LongArray of capacity 8 is created on the first match and returned. The
        /// caller then owns it, and the result is null if nothing matched.
        /// </summary>
        public LongArray GetAllUnit(BattleCamp camp, SubUnit fromUnit, bool containDead, int unitId, LongArray array = null, List<int> unitIds = null)
        {
            BaseBattleField battle = fromUnit.BattleField;
            Dictionary<int, LongArray> dict = battle.BattleUnit.GetUnitsByCamp(camp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; ++i)
            {
                LongArray longArray = dict[BattleUnitComponent.UnitSites[i]];
                for (int j = 0; j < longArray.Length; j++)
                {
                    long id = longArray[j];
                    SubUnit unit = battle.GetUnit(id);
                    // Live-site units need the caster's camp check and must be enabled, or
                    // containDead must be set.
                    if (fromUnit.CheckCampEnable(unit) && (unit.Enable || containDead))
                    {
                        if (unit.UnitId == unitId || unitIds != null && unitIds.Contains(unit.UnitId))
                        {
                            if (array == null)
                            {
                                array = LongArray.Create(8, true);
                            }

                            array.Add(id);
                        }
                    }
                }
            }
            
            if (containDead)
            {
                LongArray deadLongArray = battle.BattleUnit.DieUnitArray;
                if (deadLongArray != null)
                {
                    for (int i = 0; i < deadLongArray.Count; ++i)
                    {
                        long id = deadLongArray[i];
                        SubUnit unit = battle.GetUnit(id);
                        if (fromUnit.CheckCampEnable(unit) && unit.IsDie)
                        {
                            if (unit.UnitId == unitId || unitIds != null && unitIds.Contains(unit.UnitId))
                            {
                                if (array == null)
                                {
                                    array = LongArray.Create(8, true);
                                }

                                array.Add(id);
                            }
                        }
                    }
                }
            }
            
            return array;
        }

        public void SkillSite_Master(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Only a summon has a master, so any other caster selects nothing.
            if (!fromUnit.IsSummon)
                return;
            SubUnit unit = fromUnit.BattleField.GetUnit(fromUnit.MasterID);
            if (unit != null && (!unit.IsDie || containDead))
            {
                array.Add(fromUnit.MasterID);
            }
        }
        
        public void SkillSite_FightUnits(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            BaseBattleField battle = fromUnit.BattleField;
            // The current enemy goes first, unless it is marked CantSelected.
            long id = battle.FightComponent.GetEnemyUnitId(fromUnit.Id, false);
            SubUnit enemy = battle.GetUnit(id, false);
            if (enemy != null && !enemy.CantSelected)
            {
                array.Add(id);
            }

            Fix64 atkArea = fromUnit.UnitData.AtkArea;
            // The fight-info list is released at the end of the method, so none of its ids may be
            // kept beyond this call.
            List<long> fightInfos = battle.FightComponent.GetFightInfos(fromUnit.Id);
            for (int i = 0; i < fightInfos.Count; ++i)
            {
                // Stops adding once the caster has died during selection.
                if (fromUnit.IsDie)
                {
                    break;
                }

                SubUnit fInfo = battle.GetUnit(fightInfos[i]);
                if (fInfo == enemy || fInfo == null || fInfo.CantSelected)
                    continue;

                // Guards are skipped while their team still has a bottom unit on the field.
                if (fInfo.IsGuard && fInfo.TeamData.ExistBattleBottom())
                    continue;

                // The castle bonus is added to the range for a castle-vs-castle pair only.
                Fix64 range = atkArea;
                if (fromUnit.UnitData.IsCastleUnit && fInfo.IsCastleUnit)
                {
                    range += GlobalConstant.CastleAtkArea;
                }

                // A unit is added when it is strictly inside the range. Castle units also add it
                // regardless of distance when the battle sets IgnoreDistance.
                if (FixHelper.GetArea(fInfo.Position, fromUnit.Position) < range ||
                    fromUnit.IsCastleUnit && battle.IgnoreDistance)
                {
                    array.Add(fightInfos[i]);
                }
            }

            battle.FightComponent.ReleaseFightInfos(fromUnit.Id);
        }
        
        public void SkillSite_SameSlot(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            int slot = fromUnit.UnitData.Slot;
            // A slot of 0 or below means the caster has no slot to match, so nothing is added.
            if (slot <= 0)
            {
                return;
            }
            List<TeamData> allCampTeams = fromUnit.BattleField.GetCampTeamsByUnit((BattleCamp) camp, fromUnit);
            for (int i = 0; i < allCampTeams.Count; ++i)
            {
                TeamData teamData = allCampTeams[i];
                if (teamData == null || !teamData.IsCastle)
                    continue;

                // One unit per castle team: the one in the caster's slot. It must be enabled, or
                // containDead must be set.
                SubUnit unit = teamData.GetUnitBySlot(slot)?.SubUnit;
                if (unit != null)
                {
                    if (unit.Enable || containDead)
                    {
                        array.Add(unit.Id);
                    }
                }
            }
        }
        
        /// <summary>
        /// 主将目标
        /// </summary>
        public void SkillSite_MasterTarget(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // Picks the current enemy of a summon's master. The master must be alive, or
            // containDead set, and the same liveness rule applies to the target.
            if (!fromUnit.IsSummon)
                return;

            BaseBattleField battle = fromUnit.BattleField;
            SubUnit master = battle.GetUnit(fromUnit.MasterID);
            if (master != null && (!master.IsDie || containDead))
            {
                SubUnit target = battle.FightComponent.GetEnemyUnit(master.Id);
                if (target != null && (target.Enable || containDead))
                {
                    array.Add(target.Id);
                }
            }
        }

        /// <summary>
        /// 自身上挂的召唤物
        /// </summary>
        public void SkillSite_SelfSummons(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            /*召唤技能召唤的随从也算自身上挂的召唤物*/
            List<SkillData> skills = fromUnit.SkillComponent?.SkillDatas;
            // A caster without a skill component or skill list selects nothing.
            if (skills == null)
            {
                return;
            }

            for (int i = 0; i < skills.Count; i++)
            {
                SkillData skill = skills[i];

                if (skill != null && skill.Config.SkillType == SkillType.Summon && skill.SummonUnit != null)
                {
                    // Refreshes the summon list before copying, so only the summons the skill
                    // currently holds are added.
                    skill.RefreshSummon();
                    array.AddRange(skill.SummonUnit, true);
                }
            }
        }

        public void SkillSite_MathSiteEnemy(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            // Adds units that can attack and pass the camp check, when their SkillSite matches the
            // caster through UnitData.MatchSite. Units without unit data are skipped.
            BaseBattleField battle = fromUnit.BattleField;
            Dictionary<int, LongArray> dict = battle.BattleUnit.GetUnitsByCamp(camp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; ++i)
            {
                LongArray longArray = dict[BattleUnitComponent.UnitSites[i]];
                for (int j = 0; j < longArray.Length; j++)
                {
                    long id = longArray[j];
                    SubUnit unit = battle.GetUnit(id);
                    if (unit?.UnitData == null || !unit.UnitData.CanAttack || !fromUnit.CheckCampEnable(unit))
                        continue;
                    if (unit.Enable || containDead)
                    {
                        if (!fromUnit.UnitData.MatchSite(unit.UnitData.SkillSite))
                            continue;
                        if (array == null)
                        {
                            array = LongArray.Create(8, true);
                        }

                        array.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// 自身和自身上挂的召唤物
        /// </summary>
        public void SkillSite_SelfAndSummon(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            // The caster comes first, followed by its summons.
            SkillSite_Self(array, battleType, camp, fromUnit, containDead);
            SkillSite_SelfSummons(array, battleType, camp, fromUnit, containDead);
        }

        /*绑定目标：最后选择*/
        public void SkillSite_BindUnit(LongArray array, int battleType, int camp, SubUnit fromUnit, bool containDead)
        {
            // The bound target id is stored in the caster's BattleData under "BindId". Zero or a
            // negative value means nothing is bound.
            long bindId = fromUnit.BattleData.QueryLong("BindId");
            if (bindId > 0)
            {
                SubUnit unit = fromUnit.BattleField.GetUnit(bindId, false);
                if (unit != null && (unit.Enable || containDead))
                {
                    array.Add(unit.Id);
                }
            }
        }

        /*自己和绑定目标：最后选择*/
        public void SkillSite_SelfAndBindUnit(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            // The caster first, then its bound unit. A null caster selects nothing.
            if (fromUnit != null)
            {
                SkillSite_Self(array, battleType, camp, fromUnit, containDead);
                SkillSite_BindUnit(array, battleType, camp, fromUnit, containDead);
            }
        }

        /// <summary>
        /// 技能单位绑定目标，在临时目标中根据BattleData(TempSkillBindId)的值，可取技能对应的(SkillBindId...)
        /// </summary>
        public void SkillSite_SkillBindUnit(LongArray array, int battleType, int camp, SubUnit fromUnit,
            bool containDead)
        {
            // Two-step lookup: TempSkillBindId picks which SkillBindId key to read, so a value of
            // 3 reads "SkillBindId3". A zero or negative selector, or a missing bound id, adds
            // nothing.
            int tempSkillBindId = fromUnit.BattleData.QueryInt("TempSkillBindId");
            if (tempSkillBindId <= 0)
            {
                return;
            }

            long bindId = fromUnit.BattleData.QueryLong($"SkillBindId{tempSkillBindId}");
            if (bindId > 0)
            {
                SubUnit unit = fromUnit.BattleField.GetUnit(bindId, false);
                if (unit != null && (unit.Enable || containDead))
                {
                    array.Add(unit.Id);
                }
            }
        }

        /// <summary>
        /// 填充死亡
        /// </summary>
        public void SkillSite_FillDead(LongArray array, int camp, BaseBattleField battleField, bool containDead,
            Func<SubUnit, int, bool> func = null, int value = 0)
        {
            // Dead units are added only when the caller asked for them. Otherwise every site
            // selector gives live units only.
            if (!containDead)
                return;

            LongArray longArray = battleField.BattleUnit.DieUnitArray;
            if (longArray != null)
            {
                for (int i = 0; i < longArray.Count; ++i)
                {
                    long id = longArray[i];
                    SubUnit unit = battleField.GetUnit(id);
                    // Only dead units of the requested camp pass. The optional predicate gets
                    // value, which lets the real-floor selector pass its floor.
                    if (unit != null && unit.IsDie && (int) unit.BattleCamp == camp)
                    {
                        if (func == null || func.Invoke(unit, value))
                        {
                            if (array == null)
                            {
                                array = LongArray.Create(8, true);
                            }

                            array.Add(id);
                        }
                    }
                }
            }
        }

        #endregion

        #region 行为相关通用函数

        /// <summary>
        /// 获取具体值
        /// </summary>
        public Fix64 GetRealValue(UnitData unitData, Fix64 configValue, UnitSkillConfig skillConfig,
            bool percent = true)
        {
            // Decodes a config number. An absolute value of 99000 or more refers to a unit
            // attribute: the attribute is (|value| - 99000) and the sign is kept. Types 200–226
            // read a skill attribute, types under 50 a long attribute, and types 50–199 a double
            // attribute. Types of 227 or more keep the raw number. For example, -99012 reads long
            // attribute 12 and negates it. When unitData is null the raw value comes back
            // unchanged.
            if (configValue == Fix64.zero)
            {
                return Fix64.zero;
            }

            Fix64 value = configValue;
            Fix64 temp = Fix64.Abs(value);

            if (temp >= 99000 && unitData != null)
            {
                // int_value takes the integer part, so any fraction in the encoded number is
                // ignored.
                int type = temp.int_value - 99000;

                int dit = value > 0 ? 1 : -1;

                if (type < 227)
                {
                    if (type >= 200)
                    {
                        /*英雄技能值*/
                        /*特殊逻辑，改变技能中的值*/
                        if (skillConfig != null)
                        {
                            value = SkillHelper.Instance.GetSkillAttrValue(skillConfig, (UnitAttribute) type,
                                unitData.SkillUp);
                            value *= dit;
                        }
                    }
                    else if (type < 50)
                    {
                        /*读具体long值*/
                        value = Fix64.New((int) unitData.GetLong((UnitAttribute) type) * dit);
                    }
                    else
                    {
                        /*读具体double值*/
                        value = unitData.GetDouble((UnitAttribute) type) * dit;
                    }
                }

                // The division by 100 applies only to decoded references, including raw numbers of
                // 227 or more. Plain values below 99000 are never scaled.
                if (percent)
                {
                    value /= Fix64.hundred;
                }
            }

            return value;
        }

        /// <summary>
        /// 获取具体值
        /// </summary>
        private int GetRealValue(UnitData unitData, int value, UnitSkillConfig skillConfig)
        {
            if (value == 0)
            {
                return 0;
            }

            float temp = Mathf.Abs(value);
            if (temp >= 99000f)
            {
                int type = (int) (temp - 99000f);

                int dit = value > 0 ? 1 : -1;

                if (type < 227)
                {
                    if (skillConfig != null && type >= 200)
                    {
                        value = SkillHelper.Instance.GetSkillAttrValue(skillConfig, (UnitAttribute) type,
                            unitData.SkillUp).int_value;
                        value *= dit;
                    }
                    else if (type < 50)
                    {
                        value = (int) unitData.GetLong((UnitAttribute) type) * dit;
                    }
                    else
                    {
                        value = unitData.GetDouble((UnitAttribute) type).int_value * dit;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Applies other at full strength, using a percent of one.
        /// </summary>
        public void Feature_RefOther(BattleData bData, long attribType, UnitData unitData, DData other,
            UnitSkillConfig skillConfig)
        {
            Feature_RefOther(bData, attribType, unitData, other, skillConfig, Fix64.one);
        }

        /// <summary>
        /// 技能，Buff对数据的修改与维护方法
        /// </summary>
        public void Feature_RefOther(BattleData bData, long attribType, UnitData unitData, DData other,
            UnitSkillConfig skillConfig, Fix64 percent)
        {
            // Writes every entry of other into battle data, scaled by percent after decoding.
            // "Hatred" is added to the unit's hatred. Keys unknown to GlobalAttrHelper are stored
            // as other-values on the unit's BattleData, and known keys are applied into the
            // attribType group of bData. Nothing happens without groups or entries.
            if (other == null || other.Count == 0 || bData.Groups == null)
            {
                return;
            }

            // A zero attribType builds a group key from 100 and the skill id, and that group is
            // cleared first so that reapplying replaces the earlier values. skillConfig must then
            // be non-null.
            if (attribType == 0)
            {
                attribType = AttrType.BuildKey(100, skillConfig.Id);
                bData.Groups.Clear(attribType);
            }

            foreach (string key in other.Keys)
            {
                if (key == "Array")
                    continue;

                BattleData tempBData = bData;
                Fix64 refValue = percent * GetRealValue(unitData, other.QueryFix64(key), skillConfig, false);

                if (key == "Hatred")
                {
                    unitData.BattleData.Hatred += refValue.int_value;
                }
                else if (!GlobalAttrHelper.Instance.ExistKey(key))
                {
                    unitData.BattleData.SetOther(key, refValue);
                }
                else
                {
                    GlobalAttrHelper.Instance.Invoke(tempBData, key, refValue, attribType);
                }
            }

            // The "Array" sub-data holds flat pairs of (subId, value) for each key. [3, 50, 7,
            // 99020] applies 50*percent to sub id 3 and the decoded attribute-20 value to sub id
            // 7.
            DData data = other.QueryData("Array");
            if (data != null && data.Count > 0)
            {
                foreach (string key in data.Keys)
                {
                    Fix64[] arrayValue = data.QueryFix64Array(key, false);
                    if (arrayValue == null)
                    {
                        continue;
                    }

                    if (!GlobalAttrHelper.Instance.ExistKey(key))
                    {
                        unitData.BattleData.SetOther(key, arrayValue);
                    }
                    else
                    {
                        // A trailing odd element has no partner value and is ignored.
                        for (int i = 0; i < arrayValue.Length; i += 2)
                        {
                            if (i == arrayValue.Length - 1)
                            {
                                break;
                            }

                            GlobalAttrHelper.Instance.Invoke(bData, key, arrayValue[i].int_value,
                                percent * GetRealValue(unitData, arrayValue[i + 1], skillConfig, false),
                                attribType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a list of feature entries to bData or ability. isReset sets values instead of
        /// adding them. With isClear, an Action is built up that reverses each change, and it is
        /// null when isClear is off or nothing was recorded. Encoded values are decoded against the
        /// target's unit data, while percent-based entries read from self. Each loop pass declares
        /// its own value and featureData, so every undo lambda captures that entry's figures.
        /// </summary>
        public Action Feature_RefOther(BattleData bData, CharacterAbility ability, long attribType,
            SubUnit self, SubUnit target, List<FeatureData> featureDatas, UnitSkillConfig skillConfig,
            Fix64 percent, bool isReset, bool isClear = false)
        {
            if (bData.Groups == null)
            {
                return null;
            }

            if (featureDatas == null)
            {
                return null;
            }

            if (featureDatas.Count <= 0)
                return null;

            Action action = null;
            bool anyOtherChange = false;

            for (int j = 0; j < featureDatas.Count; j++)
            {
                FeatureData featureData = featureDatas[j];
                // Array features apply flat (subId, value) pairs through GlobalAttrHelper. Any
                // pair marks the group as changed, so clearing wipes the whole attribType group.
                if (featureData.IsArray)
                {
                    if (featureData.Values.Count > 0)
                    {
                        for (int i = 0; i < featureData.Values.Count; i += 2)
                        {
                            if (i == featureData.Values.Count - 1)
                            {
                                break;
                            }

                            Fix64 tempValue = percent * GetRealValue(target.UnitData, (Fix64) featureData.Values[i + 1],
                                skillConfig, false);
                            GlobalAttrHelper.Instance.Invoke(bData, featureData.FinalKey, (int) featureData.Values[i],
                                tempValue, attribType);
                            anyOtherChange = true;
                        }
                    }
                }
                else
                {
                    int subId = featureData.SubId;

                    Fix64 value;
                    // Percent features derive their value from a source figure rather than from
                    // percent. FromType -1 reads CustomFeature and -2 reads FinalKey from self's
                    // battle data; both are multiplied by PercentValue/100. For example, an
                    // attribute of 2000 at 15 gives 300.
                    if (featureData.GetIsPercent)
                    {
                        /*按比例属性计算*/
                        if (featureData.FromType == -1)
                        {
                            value = self.UnitData.BattleData.QueryFix64(featureData.CustomFeature) *
                                    Fix64.New(featureData.PercentValue) / Fix64.hundred;
                        }
                        else if (featureData.FromType == -2)
                        {
                            value = self.UnitData.BattleData.QueryFix64(featureData.FinalKey) *
                                    Fix64.New(featureData.PercentValue) / Fix64.hundred;
                        }
                        else if (featureData.FromType == (int) UnitAttribute.Armor)
                        {
                            // Armor uses GlobalConstant.GetArmorAddition for self's quality times
                            // PercentValue, with no division by 100.
                            value = GlobalConstant.GetArmorAddition(self.UnitData.Quality) *
                                    Fix64.New(featureData.PercentValue);
                        }
                        else
                        {
                            value = (float) self.UnitData.GetLong((UnitAttribute) featureData.FromType) *
                                    Fix64.New(featureData.PercentValue) / Fix64.hundred;
                        }
                    }
                    else
                    {
                        value = percent *
                                GetRealValue(target.UnitData, (Fix64) featureData.Value, skillConfig, false);
                    }

                    // On reset, a positive Upper caps the value directly. When adding, the cap is
                    // enforced further down as the headroom left below Upper.
                    if (featureData.Upper > 0)
                    {
                        if (isReset && value > featureData.Upper)
                        {
                            value = featureData.Upper;
                        }
                    }

                    // The undo for Hatred subtracts the same value even when the reset branch
                    // overwrote the previous hatred.
                    if (featureData.FinalKey == "Hatred")
                    {
                        if (isReset)
                        {
                            bData.Hatred = value.int_value;
                        }
                        else
                        {
                            bData.Hatred += value.int_value;
                        }

                        if (isClear)
                        {
                            action += () => { bData.Hatred -= value.int_value; };
                        }
                    }
                    else if (featureData.SelectAbility > 0)
                    {
                        if (isReset)
                        {
                            if (subId > 0)
                                ability.SetAbility((AbilityTag) featureData.SelectAbility, subId, value);
                            else
                            {
                                // Ability tags from OtherSetCooldownBegin onward are logged as
                                // needing a sub type when none is given, but the value is still
                                // added without one.
                                if (featureData.SelectAbility >= (int) AbilityTag.OtherSetCooldownBegin)
                                {
                                    Log.Error($"尝试刷新有子类型的能力: {(AbilityTag) featureData.SelectAbility}  {value}");
                                }

                                ability.AddAbility((AbilityTag) featureData.SelectAbility, value);
                            }
                        }
                        else if (subId > 0)
                            ability.AddAbility((AbilityTag) featureData.SelectAbility, subId, value);
                        else
                        {
                            if (featureData.SelectAbility >= (int) AbilityTag.OtherSetCooldownBegin)
                            {
                                Log.Error($"尝试刷新有子类型的能力: {(AbilityTag) featureData.SelectAbility}  {value}");
                            }

                            ability.AddAbility((AbilityTag) featureData.SelectAbility, value);
                        }

                        if (isClear)
                        {
                            // The undo mirrors the sub-typed path by adding -value, and otherwise
                            // calls SubAbility.
                            action += () =>
                            {
                                if (subId > 0)
                                    ability.AddAbility((AbilityTag) featureData.SelectAbility, subId, -value);
                                else
                                    ability.SubAbility((AbilityTag) featureData.SelectAbility, value);
                            };
                        }
                    }
                    else if (!GlobalAttrHelper.Instance.ExistKey(featureData.FinalKey))
                    {
                        if (featureData.GetCustomDamageType)
                        {
                            int mainType = featureData.CustomDamageMainType;
                            int matchType = BehaviourHelper.GetExtAttr(featureData.SelectTarget);
                            int conditionType = featureData.CustomDamageType;
                            string customKey = featureData.CustomComposeKey;
                            // Custom damage entries are stored as fractions, so the value is
                            // divided by 100 before being composed.
                            Fix64 tempValue = value / Fix64.hundred;
                            Fix64 limit = featureData.Limit;
                            Fix64 upper = featureData.Upper;
                            // FromType 1001 uses the skill id returned by bData.QuerySkillId for
                            // "RealDamageType" as the key. Other types use subId together with
                            // CustomComposeKey.
                            if (featureData.FromType == 1001 /*按技能查找对应的技能属性配置*/)
                            {
                                long skillId =
                                    bData.QuerySkillId("RealDamageType", featureData.FromType == 1001);
                                bData.UpdateComposeBattleAttr2(attribType, mainType, matchType, conditionType, skillId,
                                    tempValue, limit, upper, isReset);
                                if (isClear)
                                {
                                    // The undo for a reset entry writes zero back. The undo for an
                                    // added entry subtracts the same fraction.
                                    if (isReset)
                                    {
                                        action += () =>
                                        {
                                            bData.UpdateComposeBattleAttr2(attribType, mainType, matchType,
                                                conditionType, skillId,
                                                Fix64.zero, limit, upper, isReset);
                                        };
                                    }
                                    else
                                    {
                                        action += () =>
                                        {
                                            bData.UpdateComposeBattleAttr2(attribType, mainType, matchType,
                                                conditionType, skillId,
                                                -tempValue, limit, upper, false);
                                        };
                                    }
                                }
                            }
                            else
                            {
                                bData.UpdateComposeBattleAttr(attribType, mainType, matchType, conditionType, subId,
                                    customKey,
                                    tempValue, limit, upper, isReset);
                                if (isClear)
                                {
                                    if (isReset)
                                    {
                                        action += () =>
                                        {
                                            bData.UpdateComposeBattleAttr(attribType, mainType, matchType,
                                                conditionType, subId,
                                                customKey, Fix64.zero, limit, upper, isReset);
                                        };
                                    }
                                    else
                                    {
                                        action += () =>
                                        {
                                            bData.UpdateComposeBattleAttr(attribType, mainType, matchType,
                                                conditionType, subId,
                                                customKey, -tempValue, limit, upper, false);
                                        };
                                    }
                                }
                            }
                        }
                        else if (featureData.FinalKey == "OnceAtkSkill")
                        {
                            // Stored as an integer and set outright, and no undo is registered for
                            // it.
                            bData.SetOther(featureData.FinalKey, value.int_value);
                        }
                        else
                        {
                            if (isReset)
                            {
                                bData.SetOther(featureData.FinalKey, value);
                            }
                            else
                            {
                                // The addition is limited to the room left under Upper, and the
                                // entry is skipped when there is none. With Upper 50, a current 40
                                // and value 20, only 10 is added.
                                if (featureData.Upper > Fix64.zero)
                                {
                                    Fix64 t = featureData.Upper - bData.QueryFix64(featureData.FinalKey);
                                    value = Fix64.Min(t, value);
                                    if (value <= Fix64.zero)
                                        continue;
                                }

                                bData.AddOther(featureData.FinalKey, value);
                            }

                            if (isClear)
                            {
                                // The undo removes the amount actually added after clamping, not
                                // the raw feature value.
                                action += () => { bData.AddOther(featureData.FinalKey, -value); };
                            }
                        }
                    }
                    else
                    {
                        // Known global attributes go into the attribType group, and the group is
                        // flagged so that clearing drops it.
                        anyOtherChange = true;
                        if (!isReset && featureData.Upper > 0)
                        {
                            bool isValue =
                                AttrConfigCategory.Instance.GetConfig(featureData.FinalKey)?.IsValue == true;
                            Fix64 origin = bData.Groups.GetGroup(attribType, false)?.GetValue(featureData.FinalKey) ??
                                           Fix64.zero;
                            // Group values for non-value attributes are held as fractions, so they
                            // are scaled by 100 before being compared with Upper. With Upper 30
                            // and a stored 0.2, only 10 more can be added. Headroom within
                            // GlobalConstant.Fix64TOLERANCE counts as none.
                            Fix64 t = featureData.Upper - (isValue ? Fix64.one : Fix64.hundred) * origin;
                            value = Fix64.Min(t, value);
                            if (value <= GlobalConstant.Fix64TOLERANCE)
                                continue;
                        }

                        GlobalAttrHelper.Instance.Invoke(bData, featureData.FinalKey, featureData.SubId, value,
                            attribType);
                    }
                }
            }

            if (isClear)
            {
                if (anyOtherChange)
                {
                    // A single undo clears the whole group instead of reversing each entry, so
                    // anything else written to the same attribType is removed as well.
                    action += () => { bData.Groups.Clear(attribType); };
                }
            }

            return action;
        }

        public void Feature_Bind(SubUnit self, SubUnit target, bool bindTarget, bool bindSelf, Action clearAction)
        {
        }

        #endregion

        #region 杂

        /// <summary>
        /// The factor defaults to 1. Hero-type units multiply by the quality table value, and only
        /// when that value is positive, so a missing or zero entry leaves the factor unchanged.
        /// </summary>
        public Fix64 GetQualityFactor(UnitType unitType, int unitId, int quality, string type)
        {
            Fix64 qualityFactor = Fix64.one;
            if (unitType.IsHero())
            {
                Fix64 value = UnitQualityConfigCategory.Instance.GetValue(unitId, quality, type);
                if (value > Fix64.zero)
                {
                    qualityFactor *= value;
                }
            }

            return qualityFactor;
        }

        /// <summary>
        /// Hero and Spirit read their factor from the grow table at this level and step. Every
        /// other type scales linearly as level - 1, so level 1 gets only the base value.
        /// </summary>
        public Fix64 GetGrowFactor(UnitType unitType, int level, int lvStep, string type)
        {
            Fix64 growFactor = Fix64.one;
            if (unitType == UnitType.Hero || unitType == UnitType.Spirit)
            {
                growFactor = UnitGrowFactorConfigCategory.Instance.GetConfig(level, lvStep).GetValue(type);
            }
            else
            {
                growFactor = level - 1;
            }

            return growFactor;
        }

        public Fix64 GetConfigAttr(string type, Fix64 baseValue, Fix64 growValue, Fix64 qualityFactor,
            Fix64 growFactor)
        {
            // Example: base 100, grow 10, grow factor 4 and quality factor 1.5 give 210.
            Fix64 value = (baseValue + growValue * growFactor) * qualityFactor;
            AttrConfig attrConfig = AttrConfigCategory.Instance.GetConfig(type);
            // Attributes not flagged IsValue are kept as fractions, so 210 becomes 2.1. Value
            // attributes, and types missing from AttrConfig, are truncated to their integer part
            // instead, so 210.75 becomes 210.
            if (attrConfig != null && !attrConfig.IsValue)
            {
                value /= Fix64.hundred;
                return value;
            }

            return value.int_value;
        }

        #endregion
    }

    #endregion
}
