using System;
using System.Collections.Generic;
using System.Reflection;
using ETModel;
using NPBehave;
using Action = System.Action;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// One shared instance through SingleComponent&lt;SkillHelper&gt;. Awake builds the
    /// summon-animation delegate cache and OnDisposed empties it, so InvokeSummonAnim works only
    /// between those two calls.
    /// </summary>
    [HideInHierarchy]
    public class SkillHelper : SingleComponent<SkillHelper>
    {
        /// <summary>
        /// Type searched by reflection when a summon animation key is first used; it is set to
        /// SkillHelper itself, so only methods declared here can be found.
        /// </summary>
        private Type m_Type;
        /// <summary>
        /// Lazily filled map from summon animation key to a bound ExecuteSummonAnim delegate. A key
        /// whose lookup failed is stored with a null value, so reflection runs once per key and
        /// later calls only log the error.
        /// </summary>
        private Dictionary<string, Delegate> m_MethodDict;

        /// <summary>
        /// Must run before any InvokeSummonAnim call: until InitMethod sets m_MethodDict it is
        /// null, and a lock on a null reference throws.
        /// </summary>
        public void Awake()
        {
            InitMethod();
        }

        #region 技能相关

        /// <summary>
        /// Base skill id of a unit is the unit id times 100 plus 1, e.g. unit 1234 gives 123401.
        /// IsCanAppoint counts upward from this value (123402, 123403, ...) to walk the unit's
        /// further skills.
        /// </summary>
        public static int GetUnitSkillId(int unitId) { return unitId * 100 + 1; }

        /// <summary>
        /// 技能唯一id
        /// </summary>
        public static int GetSkillId(int mainId, int level)
        {
            // Level 1 or lower maps to the main id itself, e.g. GetSkillId(50001, 1) returns
            // 50001.
            if (level <= 1) { return mainId; }

            // Above level 1 the level is appended as an extra decimal digit, e.g. main id 50001 at
            // level 3 gives 500013.
            return mainId * 10 + level;
        }

        /// <summary>
        /// 获取技能
        /// </summary>
        public UnitSkillConfig GetSkillConfig(UnitData unitData, UnitSkillConfig config)
        {
            // A null config is handed straight back, so callers still receive null.
            if (config == null) { return config; }

            // newDb stays null until some modifier matches this skill. A null value at the end
            // means nothing upgrades the skill, and the original config is returned without
            // building a clone.
            DData newDb = null;

            // First pass over the unit's battle skills: key is a skill id, and only entries whose
            // value is positive are considered.
            unitData.BattleData.Skills.Foreach((key, value) =>
            {
                if (value > 0)
                {
                    UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.GetSkill(key);

                    // Only skills whose RefTriggerType is Update act as modifiers of another
                    // skill; every other trigger type is ignored here.
                    if (skillConfig != null && skillConfig.RefTriggerType == RefTriggerType.Update)
                    {
                        // A modifier matches when its RefSkill equals the base MainID. Failing
                        // that, its Other "RefUpdateSkill" int array is searched for MainID, so
                        // one modifier can upgrade several skills.
                        bool isFind = skillConfig.RefSkill == config.MainID;

                        if (!isFind)
                        {
                            int[] array = skillConfig.Other.QueryIntArray("RefUpdateSkill");

                            if (array != null && array.Length > 0)
                            {
                                for (int i = 0; i < array.Length; i++)
                                {
                                    isFind = array[i] == config.MainID;

                                    if (isFind) { break; }
                                }
                            }
                        }

                        if (isFind)
                        {
                            // The first match seeds newDb with a copy of the base config's data,
                            // so later modifiers are layered onto the base values in a separate
                            // DData rather than written into the base config.
                            if (newDb == null)
                            {
                                newDb = new DData();
                                config.CopyDB(newDb);
                            }

                            // With "RefAdd" set, AddDB adds the modifier's values onto the merged
                            // data. Otherwise CopyDB, the same call used to seed newDb from the
                            // base config, writes the modifier's data over it. Because of that,
                            // the order in which modifiers are visited decides which CopyDB write
                            // lands last.
                            if (skillConfig.Other.QueryBoolean("RefAdd"))
                            {
                                skillConfig.AddDB(newDb);
                            }
                            else
                            {
                                skillConfig.CopyDB(newDb);
                            }
                        }
                    }
                }
            });

            // Second pass applies the same matching to the unit's behaviour ids, whose configs
            // come from BehaviourComponent.ExportSkillConfig. It runs after the skill pass, so a
            // behaviour modifier's CopyDB writes override skill modifiers. A null Behaves list
            // skips this pass.
            List<string> behaviorIds = unitData.BattleData.Behaves;
            if (behaviorIds != null)
            {
                for (int i = 0; i < behaviorIds.Count; i++)
                {
                    UnitSkillConfig skillConfig = BehaviourComponent.Instance.ExportSkillConfig(behaviorIds[i]);

                    if (skillConfig != null && skillConfig.RefTriggerType == RefTriggerType.Update)
                    {
                        bool isFind = skillConfig.RefSkill == config.MainID;

                        if (!isFind)
                        {
                            int[] array = skillConfig.Other.QueryIntArray("RefUpdateSkill");

                            if (array != null && array.Length > 0)
                            {
                                for (int j = 0; j < array.Length; j++)
                                {
                                    isFind = array[j] == config.MainID;

                                    if (isFind) { break; }
                                }
                            }
                        }

                        if (isFind)
                        {
                            if (newDb == null)
                            {
                                newDb = new DData();
                                config.CopyDB(newDb);
                            }

                            if (skillConfig.Other.QueryBoolean("RefAdd"))
                            {
                                skillConfig.AddDB(newDb);
                            }
                            else
                            {
                                skillConfig.CopyDB(newDb);
                            }
                        }
                    }
                }
            }

            // After merging, identity and display fields are forced back to the base config's
            // values. A modifier copied over with CopyDB therefore cannot change the clone's Id,
            // attribute type, advance tip/args, icon, ref link, trigger type or behaviour id.
            if (newDb != null)
            {
                newDb.SetInt(nameof(UnitSkillConfig.Id), config.Id);
                newDb.Set(nameof(UnitSkillConfig.AttrType), config.AttrType);
                newDb.SetString(nameof(UnitSkillConfig.AdvanceTip), config.AdvanceTip);
                newDb.Set(nameof(UnitSkillConfig.AdvanceArgs), config.AdvanceArgs);
                newDb.SetInt(nameof(UnitSkillConfig.Icon), config.Icon);
                newDb.SetInt(nameof(UnitSkillConfig.RefSkill), config.RefSkill);
                newDb.Set(nameof(UnitSkillConfig.RefTriggerType), config.RefTriggerType);
                newDb.SetString(nameof(UnitSkillConfig.BehaviorId), config.BehaviorId);
                // The merged data becomes a new config through UnitSkillConfigCategory.Create, and
                // SetExtra is given the base MainID before the clone is returned.
                UnitSkillConfig cloneConfig = UnitSkillConfigCategory.Instance.Create(newDb);
                cloneConfig.SetExtra(config.MainID);

                return cloneConfig;
            }

            // With no matching modifier the caller gets the very same config instance, not a copy.
            return config;
        }

        /// <summary>
        /// Returns an additive damage bonus fraction for a skill. It has side effects: each call on
        /// a main skill advances and may dispose OnceMainSkillDamageUp buffs, so calling it twice
        /// for one hit consumes those buffs twice.
        /// </summary>
        public Fix64 GetDamagePercent(UnitSkillConfig skillConfig, UnitData unitData)
        {
            Fix64 percent = Fix64.zero;
            // Non-damage skills get no bonus at all, and none of the buffs below are touched.
            if (!skillConfig.IsDamageSkill) { return percent; }
            // Main skills are the Active and MainPassive release types. Only they receive buff
            // value 333, the once-only damage buffs and custom buff 4; every damage skill gets
            // SkillDamage and custom buff 2.
            bool isMain = skillConfig.SkillReleaseType == SkillReleaseType.Active || skillConfig.SkillReleaseType == SkillReleaseType.MainPassive;

            percent += unitData.SkillDamage;

            if (isMain)
            {
                percent += unitData.GetBuffValue(333);

                UnitBuffComponent buffComponent = unitData.SubUnit?.BuffComponent;

                if (buffComponent != null)
                {
                    // Each OnceMainSkillDamageUp buff adds Value/100 and counts one use in
                    // LastIntValue. When the count reaches DamagePercent's integer value the buff
                    // is disposed. With Value 20 and DamagePercent 3, three main-skill damage
                    // calls each add 0.2 and the third one disposes it.
                    var buffIds = buffComponent.GetBuffList(BuffType.OnceMainSkillDamageUp);

                    if (buffIds != null)
                    {
                        // Walked from the end of the list, so if Dispose removes the current
                        // entry, the entries not yet visited keep their indices.
                        for (int i = buffIds.Count - 1; i >= 0; i--)
                        {
                            var buff = buffComponent.GetBuff(buffIds[i]);

                            if (buff != null && !buff.IsDisposed)
                            {
                                buff.LastIntValue++;
                                percent += buff.Value / 100;

                                if (buff.LastIntValue >= buff.DamagePercent.int_value)
                                {
                                    buff.Dispose();
                                }
                            }
                        }
                    }
                }

                percent += unitData.GetCustomBuffValue(unitData.SubUnit, 4);
            }

            percent += unitData.GetCustomBuffValue(unitData.SubUnit, 2);

            // The result is a fraction to add to 1, e.g. SkillDamage 0.1 plus a once buff of 0.2
            // gives 0.3.
            return percent;
        }

        /// <summary>
        /// Applies GetDamagePercent as a multiplier, so the same buff side effects occur. Only a
        /// positive bonus is applied: 100 with 0.3 becomes 130, while a bonus of -0.2 leaves 100
        /// unchanged.
        /// </summary>
        public Fix64 GetDamagePercent(UnitSkillConfig skillConfig, UnitData unitData, Fix64 value)
        {
            Fix64 percent = GetDamagePercent(skillConfig, unitData);

            if (percent > 0)
            {
                value *= (1 + percent);
            }

            return value;
        }

        /// <summary>
        /// Resolves one skill attribute for a given skill level. Growing values use base + grow ×
        /// level, with an optional limit that caps them (or floors them for cool time). An
        /// attribute not handled by the switch yields zero.
        /// </summary>
        public Fix64 GetSkillAttrValue(UnitSkillConfig skillConfig, UnitAttribute attr, Fix64 level)
        {
            Fix64 value = Fix64.zero;

            switch (attr)
            {
                case UnitAttribute.SkillValue:
                    // A positive Value wins. Otherwise, if ValueAttr is positive, it is
                    // reinterpreted as another UnitAttribute and resolved recursively at the same
                    // level. If both are zero or less, the result stays zero.
                    if (skillConfig.Value > 0)
                    {
                        value = skillConfig.Value;
                    }
                    else if (skillConfig.ValueAttr > 0)
                    {
                        value = GetSkillAttrValue(skillConfig, (UnitAttribute)skillConfig.ValueAttr, level);
                    }

                    break;
                case UnitAttribute.SkillDamagePercent:
                    // Grows linearly with level and is capped only when LimitDamagePercent is
                    // positive, e.g. 100 + 10 × 3 = 130, and with limit 120 the result is 120.
                    value = skillConfig.DamagePercent + skillConfig.GrowDamamgePercent * level;

                    if (skillConfig.LimitDamagePercent > 0)
                    {
                        value = Fix64.Min(value, skillConfig.LimitDamagePercent);
                    }

                    break;
                case UnitAttribute.SkillSummonNum:
                    // Same growth-and-cap rule for summon count: SummonNum + SummonGrowNum ×
                    // level, capped by SummonLimitNum when it is positive.
                    value = skillConfig.SummonNum + skillConfig.SummonGrowNum * level;

                    if (skillConfig.SummonLimitNum > 0)
                    {
                        value = Fix64.Min(value, skillConfig.SummonLimitNum);
                    }

                    break;
                case UnitAttribute.SkillSummonTime:

                    // Summon duration follows the same linear rule, capped by SummonLimitTime when
                    // it is positive.
                    value = skillConfig.SummonTime + skillConfig.SummonGrowTime * level;

                    if (skillConfig.SummonLimitTime > 0)
                    {
                        value = Fix64.Min(value, skillConfig.SummonLimitTime);
                    }

                    break;
                case UnitAttribute.SkillLastTime:
                    // Skill duration grows with level, capped by LimitLastTime when it is
                    // positive.
                    value = skillConfig.LastTime + skillConfig.GrowLastTime * level;

                    if (skillConfig.LimitLastTime > 0)
                    {
                        value = Fix64.Min(value, skillConfig.LimitLastTime);
                    }

                    break;
                case UnitAttribute.SkillArea:
                    value = skillConfig.Area;
                    break;
                case UnitAttribute.SkillWave:
                    // A wave count of zero or less is reported as one wave, so callers can
                    // multiply by it safely.
                    if (skillConfig.SkillWave <= 0)
                    {
                        value = Fix64.one;
                    }
                    else
                    {
                        value = skillConfig.SkillWave;
                    }

                    break;
                case UnitAttribute.SkillHitBack:
                    value = skillConfig.HitBackDist;
                    break;
                case UnitAttribute.SkillCoolTime:

                    // Cool time shrinks with level, and LimitCoolTime works as a floor rather than
                    // a cap, e.g. 10 - 0.5 × 4 = 8, and with limit 9 the result is 9.
                    value = skillConfig.CoolTime - skillConfig.GrowCoolTime * level;

                    if (skillConfig.LimitCoolTime > 0)
                    {
                        value = Fix64.Max(value, skillConfig.LimitCoolTime);
                    }

                    break;
                case UnitAttribute.SkillCount:
                    value = skillConfig.SkillCount;
                    break;
                case UnitAttribute.SkillOtherValue:
                    // The limit's direction follows the sign of the growth: negative growth treats
                    // LimitOtherValue as a floor, otherwise as a cap. For example, 50 + (-5) × 4 =
                    // 30 with limit 40 gives 40.
                    value = skillConfig.OtherValue + skillConfig.GrowOtherValue * level;

                    if (skillConfig.LimitOtherValue > 0)
                    {
                        if (skillConfig.GrowOtherValue < 0)
                        {
                            value = Fix64.Max(value, skillConfig.LimitOtherValue);
                        }
                        else
                        {
                            value = Fix64.Min(value, skillConfig.LimitOtherValue);
                        }
                    }

                    break;
                case UnitAttribute.SkillSummonUpper:
                    // A summon upper bound of zero or less is reported as one.
                    if (skillConfig.SummonUpper <= 0)
                    {
                        value = Fix64.one;
                    }
                    else
                    {
                        value = skillConfig.SummonUpper;
                    }

                    break;
                case UnitAttribute.SkillCheckTime:
                    value = skillConfig.CheckTime;
                    break;
                case UnitAttribute.SkillCheckCount:
                    // Number of damage checks over the skill's duration, rounded down, e.g.
                    // LastTime 5 with CheckTime 1.5 gives 3.
                    value = (Fix64.Floor(skillConfig.LastTime / skillConfig.CheckTime));
                    break;
                case UnitAttribute.SkillCheckDamage:
                    value = skillConfig.CheckDamge;
                    break;
                case UnitAttribute.SkillStartTime:
                    value = skillConfig.StartTime;
                    break;
                case UnitAttribute.SkillShootCount:
                    // Total shots are waves × skill count × ShootCount, with waves and count
                    // defaulting to one. Wave 0, count 3 and ShootCount 2 give 6.
                    int wave = skillConfig.SkillWave > 0 ? skillConfig.SkillWave : 1;
                    int count = skillConfig.SkillCount > 0 ? skillConfig.SkillCount : 1;
                    value = (wave * count * skillConfig.ShootCount);
                    break;
                case UnitAttribute.SkillMaxDamage:
                    // Total damage over all checks: the capped per-check percent times
                    // floor(LastTime / CheckTime). For example, 130 capped to 120, with 3 checks,
                    // gives 360.
                    value = skillConfig.DamagePercent + skillConfig.GrowDamamgePercent * level;

                    if (skillConfig.LimitDamagePercent > 0)
                    {
                        value = Fix64.Min(value, skillConfig.LimitDamagePercent);
                    }

                    value *= Fix64.Floor(skillConfig.LastTime / skillConfig.CheckTime);
                    break;
                case UnitAttribute.SkillDeepToLowHp:
                    value = skillConfig.DeepToLowHp;
                    break;
                case UnitAttribute.SkillDeepToLowHpValue:
                    value = skillConfig.DeepToLowHpValue;
                    break;
                case UnitAttribute.SkillTriggerValue:
                    value = skillConfig.TriggerValue;
                    break;
                case UnitAttribute.SkillMaxCountValue:
                    // Product of MaxCountAttr and the raw Value field. The ValueAttr fallback used
                    // by SkillValue does not apply here.
                    value = skillConfig.MaxCountAttr * skillConfig.Value;
                    break;
                case UnitAttribute.SkillId:
                    value = skillConfig.Id;
                    break;
                case UnitAttribute.SkillInterruptCD:
                    // Read from the config's free-form Other data instead of a typed field.
                    value = skillConfig.Other.QueryFix64("InterruptCD");
                    break;
                case UnitAttribute.SkillSummonTargetDamage:
                    // Stored in Other as a fraction and reported here scaled by 100.
                    value = skillConfig.Other.QueryFix64("SummonTargetDamage") * 100;
                    break;
                case UnitAttribute.SkillSummonHpPercent:
                    value = skillConfig.SummonHpPercent;
                    break;
                case UnitAttribute.SkillMaxCount:
                    value = skillConfig.MaxCountAttr;
                    break;
            }

            return value;
        }

        /// <summary>
        /// 检查这个unit是否符合城堡排序
        /// </summary>
        /// <param name="targetUnit"></param>
        /// <param name="fromUnit"></param>
        /// <param name="floorList"></param>
        /// <param name="colList"></param>
        /// <returns></returns>
        public bool IsCastleSort(SubUnit targetUnit, SubUnit fromUnit, List<int> floorList = null,
            List<int> colList = null)
        {
            // Decides whether targetUnit sits on the first castle line (floor or column) that
            // still has a selectable unit. Lines are scanned in an order taken from the given
            // lists or from fromUnit's config.
            TeamData teamData = targetUnit.TeamData;
            // Floor mode is used unless a non-empty column list is passed.
            bool isFloor = colList == null || colList.Count == 0;
            // isAI means an explicit line order was supplied: any column list, or a non-empty
            // floor list. Otherwise the order comes from fromUnit's FloorAI, or from its
            // "SputColumnAI" Other array in column mode.
            bool isAI = !isFloor || (floorList != null && floorList.Count > 0);
            // line is the target's real floor in floor mode or its column in column mode; it is
            // compared against each scanned line.
            int line = isFloor ? targetUnit.BattleUnitData.RealFloor : targetUnit.BattleUnitData.Column;

            int number = isFloor ? 3 : 3;
            int[] tempLine = isAI ? null : (isFloor ? fromUnit.RefData.FloorAI : fromUnit.RefData.Other.QueryIntArray("SputColumnAI"));
            int num = 0;

            // At most three lines are scanned. An explicit list shorter than three just skips the
            // missing positions.
            for (int i = 0; i < number; i++)
            {
                int filter;

                if (isAI)
                {
                    var arr = isFloor ? floorList : colList;

                    if (arr.Count <= i) { continue; }

                    filter = arr[i];
                }
                else
                {
                    // If the configured order holds fewer than three entries, the natural order 1,
                    // 2, 3 is used instead.
                    filter = tempLine.Length >= number ? tempLine[i] : i + 1;
                }

                // Reaching the target's own line before any earlier line had a selectable unit
                // means the target is first in order.
                if (filter == line) { return true; }

                // Counts selectable units on this line. The LongArray from the team is disposed
                // after use.
                LongArray units = isFloor ? teamData.GetBattleFloorUnits(filter) : teamData.GetBattleColumnUnits(filter);

                if (units != null)
                {
                    for (int j = 0, length = units.Length; j < length; j++)
                    {
                        SubUnit unit = targetUnit.BattleField.GetUnit(units[j]);

                        if (unit != null && !unit.CantSelected)
                        {
                            num++;
                        }
                    }

                    units.Dispose();
                }

                // As soon as an earlier line holds a selectable unit, the target is not first.
                // Order [3,2,1] with the target on floor 2: a selectable unit on floor 3 gives
                // false; an empty floor 3 moves on to floor 2 and gives true.
                if (num > 0) { return false; }
            }

            // The target's line was not among the scanned lines, or no line matched it.
            return false;
        }

        /// <summary>
        /// Appends castle-line unit ids into units, scanning each castle team's lines in the same
        /// order IsCastleSort uses, and returns how many ids were added. units is appended to, not
        /// cleared.
        /// </summary>
        public int GetCastleSort(LongArray units, SubUnit fromUnit, List<TeamData> teamList,
            List<int> floorList = null, List<int> colList = null,
            int maxCount = 0, bool containDead = false, int floor = 0, List<int> floors = null,
            int column = 0, List<int> columns = null)
        {
            // No team list means nothing is added and zero is returned.
            if (teamList == null) { return 0; }

            int count = 0;

            for (int i = 0; i < teamList.Count; i++)
            {
                TeamData teamData = teamList[i];

                // Only castle teams are scanned; null and non-castle teams are skipped.
                if (teamData == null || !teamData.IsCastle) { continue; }

                bool isFloor = colList == null || colList.Count == 0;
                bool isAI = !isFloor || (floorList != null && floorList.Count > 0);

                int number = isFloor ? 3 : 3;
                int[] tempLine = isAI ? null : (isFloor ? fromUnit.RefData.FloorAI : fromUnit.RefData.Other.QueryIntArray("SputColumnAI"));

                for (int j = 0; j < number; j++)
                {
                    int filter;

                    if (isAI)
                    {
                        var arr = isFloor ? floorList : colList;

                        if (arr.Count <= j) { continue; }

                        filter = arr[j];
                    }
                    else
                    {
                        filter = tempLine.Length >= number ? tempLine[j] : j + 1;
                    }

                    // Optional filters drop lines that differ from floor/column, or that are
                    // missing from floors/columns. Skipped lines never trigger the early stop
                    // below.
                    if (isFloor)
                    {
                        if (floor > 0 && filter != floor)
                        {
                            continue;
                        }

                        if (floors != null && !floors.Contains(filter)) { continue; }
                    }
                    else
                    {
                        if ((column > 0 && filter != column) ||
                            (columns != null && !columns.Contains(filter)))
                        {
                            continue;
                        }
                    }

                    LongArray temps = isFloor ? teamData.GetBattleFloorUnits(filter) : teamData.GetBattleColumnUnits(filter);

                    if (temps != null)
                    {
                        for (int k = 0, length = temps.Length; k < length; k++)
                        {
                            long unitId = temps[k];
                            SubUnit unit = fromUnit.BattleField.GetUnit(unitId);

                            // Dead units are collected only with containDead. A living unit that
                            // CantSelected is skipped, while a dead one is kept even if it is
                            // flagged unselectable.
                            if (unit != null && (containDead || !unit.IsDie))
                            {
                                if (!unit.IsDie && unit.CantSelected) { continue; }

                                count++;
                                units.Add(unitId);

                                // Stops inside the line once maxCount ids have been added.
                                if (maxCount > 0 && count >= maxCount) { break; }
                            }
                        }

                        temps.Dispose();
                    }

                    // With maxCount set, lines keep being scanned until the total reaches it. With
                    // maxCount 0, the first line that yields any unit ends the scan. count is
                    // shared across teams, so once an id has been added, each later team gets only
                    // its first line that passes the filters scanned.
                    if (maxCount > 0)
                    {
                        if (count >= maxCount) { break; }
                    }
                    else
                    {
                        if (count > 0) { break; }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Adjusts a target list for castle teams of the chosen camp. Guards of a team that has a
        /// battle bottom are blanked out. In castle-sort mode, castle-line units are appended; for
        /// Land and Air sites with a wide scope, filtered guards are appended. Ids are added
        /// without checking for duplicates.
        /// </summary>
        public void CheckTargetsGuard(LongArray units, SubUnit fromUnit, SkillScope skillScope,
            SkillSite skillSite, bool isEnemy, bool containDead = false, bool ignoreArmor = false,
            bool isCastleSort = false,
            List<int> floorList = null, List<int> colList = null,
            int floor = 0, List<int> floors = null, int column = 0, List<int> columns = null)
        {
            BaseBattleField battleField = fromUnit.BattleField;
            // Teams of the enemy camp or of fromUnit's own camp, chosen by isEnemy.
            List<TeamData> teamList = battleField.GetCampTeamsByUnit(isEnemy, fromUnit);

            for (int i = 0; i < teamList.Count; i++)
            {
                TeamData teamData = teamList[i];

                if (teamData == null) { continue; }

                if (!teamData.IsCastle) { continue; }

                // A castle team that has a battle bottom blanks its own guards (and units outside
                // the floor/column filters) from the list, then moves on. ignoreArmor skips this
                // step.
                if (!ignoreArmor && teamData.ExistBattleBottom())
                {
                    DoCheckTargets(units, teamData, floor, floors, column, columns);

                    continue;
                }

                // Castle-sort mode blanks this team's guards, then appends units from the first
                // non-empty castle line, since GetCastleSort gets maxCount 0.
                if (isCastleSort)
                {
                    DoCheckTargets(units, teamData, floor, floors, column, columns);

                    GetCastleSort(units, fromUnit, teamData.TeamList, floorList, colList, 0, containDead,
                        floor, floors, column, columns);
                    continue;
                }

                // Single-target and All scopes leave the list as it is for the remaining cases.
                if (skillScope <= SkillScope.All) { continue; }

                // For Land and Air sites, the team's own guards are first blanked out and then
                // re-added from GetBattleGuards, passing the same floor and column filters. Other
                // sites get no change here.
                if (skillSite == SkillSite.Land || skillSite == SkillSite.Air)
                {
                    DoCheckTargets(units, teamData, floor, floors, column, columns);

                    // Guards come from GetBattleGuards(0, containDead), so dead guards are
                    // included only when containDead is set. The returned array is disposed after
                    // use.
                    LongArray arr = teamData.GetBattleGuards(0, containDead);

                    if (arr != null)
                    {
                        for (int j = 0; j < arr.Count; j++)
                        {
                            SubUnit unit = battleField.GetUnit(arr[j]);

                            if (unit?.BattleUnitData == null) { continue; }

                            if (floor > 0 && unit.BattleUnitData.RealFloor != floor) { continue; }

                            if (floors != null && !floors.Contains(unit.BattleUnitData.RealFloor)) { continue; }

                            if (column > 0 && unit.BattleUnitData.Column != column) { continue; }

                            if (columns != null && !columns.Contains(unit.BattleUnitData.Column)) { continue; }

                            units.Add(arr[j]);
                        }

                        arr.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Blanks entries rather than removing them: a failing entry is set to id 0, so the list
        /// keeps its length and later code must treat 0 as an empty slot. Returns true when any
        /// entry was blanked.
        /// </summary>
        private bool DoCheckTargets(LongArray units, TeamData team, int floor = 0, List<int> floors = null,
            int column = 0, List<int> columns = null)
        {
            bool checkGuard = false;

            for (int i = 0; i < units.Count; i++)
            {
                var unit = team.BattleField.GetUnit(units[i]);

                // An entry fails when the unit is missing or has no battle data, when it is a
                // guard of this team, or when it misses the floor or column filters. Units of
                // other teams that pass the filters are kept.
                if (unit?.BattleData == null ||
                    unit.IsGuard && unit.TeamData == team ||
                    floor > 0 && unit.BattleUnitData.RealFloor != floor ||
                    floors != null && !floors.Contains(unit.BattleUnitData.RealFloor) ||
                    column > 0 && unit.BattleUnitData.Column != column ||
                    columns != null && !columns.Contains(unit.BattleUnitData.Column))
                {
                    units[i] = 0;
                    checkGuard = true;
                }
            }

            return checkGuard;
        }

        /// <summary>
        /// Reorders units with BattleCompareUtil.UnitContainBuffSort for buffId, measured from
        /// fromUnit's position, then reports whether the unit now first actually carries the buff.
        /// A non-positive buff id or an empty list returns false without sorting.
        /// </summary>
        public bool CheckTargetsBuff(LongArray units, SubUnit fromUnit, int buffId)
        {
            if (buffId <= 0 || units.Length <= 0)
            {
                return false;
            }

            BattleSortHelper.SortQ(units, fromUnit.BattleField,
                (tempBattle, id) => BattleCompareUtil.UnitContainBuffSort(tempBattle, id, buffId, fromUnit, fromUnit.Position, true));

            return fromUnit.BattleField.BattleUnit.Get(units[0])?.BuffComponent?.ExistBuff(buffId) ?? false;
        }

        /// <summary>
        /// Keeps only units whose real floor equals floor. Missing units and units without
        /// BattleUnitData are also removed.
        /// </summary>
        public void CheckTargetAssignFloor(LongArray units, SubUnit fromUnit, int floor)
        {
            bool check = false;

            // Walks backward so RemoveAt does not shift entries that have not been checked yet.
            for (int i = units.Length - 1; i >= 0; i--)
            {
                var unit = fromUnit.BattleField.GetUnit(units[i]);

                if (unit?.BattleUnitData == null || unit.BattleUnitData.RealFloor != floor)
                {
                    units.RemoveAt(i);
                    check = true;
                }
            }

            // Refresh runs only after at least one removal, so an unchanged list is left as it
            // was.
            if (check)
            {
                units.Refresh();
            }
        }

        /// <summary>
        /// Same backward filtering as CheckTargetAssignFloor, but keeps units whose real floor
        /// appears in floors. floors must not be null.
        /// </summary>
        public void CheckTargetAssignFloors(LongArray units, SubUnit fromUnit, List<int> floors)
        {
            bool check = false;

            for (int i = units.Length - 1; i >= 0; i--)
            {
                var unit = fromUnit.BattleField.GetUnit(units[i]);

                if (unit?.BattleUnitData == null || !floors.Contains(unit.BattleUnitData.RealFloor))
                {
                    units.RemoveAt(i);
                    check = true;
                }
            }

            if (check)
            {
                units.Refresh();
            }
        }

        /// <summary>
        /// Keeps only units in the given column, removing missing units and units without
        /// BattleUnitData; removals are backward and Refresh runs only if something was removed.
        /// </summary>
        public void CheckTargetAssignColumn(LongArray units, SubUnit fromUnit, int column)
        {
            bool check = false;

            for (int i = units.Length - 1; i >= 0; i--)
            {
                var unit = fromUnit.BattleField.GetUnit(units[i]);

                if (unit?.BattleUnitData == null || unit.BattleUnitData.Column != column)
                {
                    units.RemoveAt(i);
                    check = true;
                }
            }

            if (check)
            {
                units.Refresh();
            }
        }

        /// <summary>
        /// Keeps only units whose column appears in columns, with the same backward removal and a
        /// Refresh only when something was removed.
        /// </summary>
        public void CheckTargetAssignColumns(LongArray units, SubUnit fromUnit, List<int> columns)
        {
            bool check = false;

            for (int i = units.Length - 1; i >= 0; i--)
            {
                var unit = fromUnit.BattleField.GetUnit(units[i]);

                if (unit?.BattleUnitData == null || !columns.Contains(unit.BattleUnitData.Column))
                {
                    units.RemoveAt(i);
                    check = true;
                }
            }

            if (check)
            {
                units.Refresh();
            }
        }

        /// <summary>
        /// Removes targets that fail the skill requirement. With the SmallSkillCd AI, a target
        /// without a main skill is removed without testing the requirement at all.
        /// </summary>
        public void CheckTargetRequire(LongArray units, SubUnit fromUnit, SkillRequire require,
            Fix64 requireValue, UnitAI ai = UnitAI.None)
        {
            bool check = false;

            for (int i = units.Length - 1; i >= 0; i--)
            {
                SubUnit target = fromUnit.BattleField.GetUnit(units[i]);

                bool remove = true;
                if (ai != UnitAI.SmallSkillCd || target?.SkillComponent?.MainSkill != null)
                {
                    if (IsSatisfyRequire(target, fromUnit, require, requireValue))
                    {
                        remove = false;
                    }
                }

                if (remove)
                {
                    units.RemoveAt(i);
                    check = true;

                    // For ExcludeSelf, scanning stops after the first removal, so only the last
                    // failing entry, counting from the end, is dropped.
                    if (SkillRequire.ExcludeSelf == require) { break; }
                }
            }

            if (check)
            {
                units.Refresh();
            }
        }

        /// <summary>
        /// For Mutiny, drops one random target when between 2 and maxCount targets remain. For
        /// example, with skillCount 3, three targets lose one, while four targets lose none.
        /// skillCount 0 makes maxCount the list length, so any list of two or more loses one.
        /// </summary>
        public void AfterCheckTargetRequire(LongArray units, SubUnit fromUnit, int skillCount, SkillRequire require)
        {
            int maxCount = skillCount > 0 ? skillCount : units.Length;
            if (require == SkillRequire.Mutiny && units.Length > 1 && units.Length <= maxCount)
            {
                // The index comes from fromUnit's own Random, so the pick follows that unit's
                // random sequence.
                units.RemoveAt(fromUnit.Random.Next(0, units.Length));
            }
        }

        /// <summary>
        /// Builds a new filtered target array and disposes the input, so the caller must switch to
        /// the returned array. Null input or a null fromUnit returns null without disposing
        /// anything.
        /// </summary>
        public LongArray CheckTarget(LongArray array, SubUnit fromUnit, Fix3 position, SkillScope scope,
            Fix64 area, SkillSite skillSite,
            bool isEnemy, bool isSingle, int count, bool isSelectDie, bool checkCastle)
        {
            if (array == null) { return null; }

            if (fromUnit == null) { return null; }

            // Capacity equals the input length, which is the most ids that can pass.
            LongArray newArray = LongArray.Create(array.Length);
            int curCount = 0;

            // Single-target and All scopes take only the first unit that passes CheckUnitDisable,
            // tested as if in area. Dead units are not filtered in this branch.
            if (scope <= SkillScope.All)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    SubUnit subUnit = fromUnit.BattleField.GetUnit(array[i]);

                    if (!CheckUnitDisable(skillSite, isEnemy, isSingle, subUnit, fromUnit, true))
                    {
                        newArray.Add(array[i]);
                        curCount++;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < array.Length; i++)
                {
                    SubUnit subUnit = fromUnit.BattleField.GetUnit(array[i]);

                    if (subUnit == null) { continue; }

                    // Dead units pass only when isSelectDie is set.
                    if (subUnit.IsDie && !isSelectDie) { continue; }

                    // The area test runs before the disable check because CheckUnitDisable treats
                    // stealthed and grounded units differently when they are inside the area.
                    bool isIn = CheckInUnitArea(scope, area, position, subUnit, fromUnit.Forward, checkCastle);

                    if (CheckUnitDisable(skillSite, isEnemy, isSingle, subUnit, fromUnit, isIn)) { continue; }

                    if (isIn)
                    {
                        newArray.Add(array[i]);
                    }

                    if (!isIn) { continue; }

                    // count is consumed only by in-area hits. A count of zero or less still lets
                    // one target through, because the check happens after the decrement: count 0
                    // gives one target, count 3 gives at most three.
                    count--;
                    curCount++;

                    if (count <= 0) { break; }
                }
            }

            array.Dispose();

            return newArray;
        }

        /// <summary>
        /// Lists the requirements that read requireValue: LowHpPercent, ContainBuffFirst,
        /// ContainBuff and NoRace. Every other requirement returns false here.
        /// </summary>
        public static bool ExistRequireValue(SkillRequire require)
        {
            switch (require)
            {
                case SkillRequire.LowHpPercent:
                case SkillRequire.ContainBuffFirst:
                case SkillRequire.ContainBuff:
                case SkillRequire.NoRace:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tests one target against one SkillRequire. A null target fails, and any requirement not
        /// listed in the switch passes.
        /// </summary>
        public bool IsSatisfyRequire(SubUnit target, SubUnit fromUnit, SkillRequire require, Fix64 requireValue)
        {
            if (target == null) { return false; }

            bool result = true;

            switch (require)
            {
                case SkillRequire.LRMage:
                    // LR requirements accept a living guard other than the caster with the given
                    // job or race that stands next to the caster on the same row: within 1.2
                    // horizontally and 0.1 vertically. A caster at x 3 accepts a target at x 4.1.
                    result = !target.IsDie &&
                             fromUnit != target &&
                             target.UnitType == UnitType.Guard &&
                             target.UnitData.RefData.UnitJob == UnitJob.Mage &&
                             Fix64.Abs(target.Position.x - fromUnit.Position.x) <= 1.2f &&
                             Fix64.Abs(target.Position.y - fromUnit.Position.y) <= 0.1f;
                    break;
                case SkillRequire.LRStarSpirit:
                    result = !target.IsDie &&
                             fromUnit != target &&
                             target.UnitType == UnitType.Guard &&
                             target.UnitData.Race == UnitRace.Elf &&
                             Fix64.Abs(target.Position.x - fromUnit.Position.x) <= 1.2f &&
                             Fix64.Abs(target.Position.y - fromUnit.Position.y) <= 0.1f;
                    break;
                case SkillRequire.LRArcher:
                    result = !target.IsDie &&
                             fromUnit != target &&
                             target.UnitType == UnitType.Guard &&
                             target.UnitData.RefData.UnitJob == UnitJob.Archer &&
                             Fix64.Abs(target.Position.x - fromUnit.Position.x) <= 1.2f &&
                             Fix64.Abs(target.Position.y - fromUnit.Position.y) <= 0.1f;
                    break;
                case SkillRequire.AllFire:
                    result = !target.IsDie && target.UnitData.Attr == UnitAttr.Fire;
                    break;
                case SkillRequire.ExcludeSelf:
                    result = fromUnit != target;
                    break;
                case SkillRequire.Mutiny:
                case SkillRequire.AdvanceMutiny:
                case SkillRequire.AdvanceMutinyEx:
                    // result first collects every reason the target cannot be turned: no battle
                    // data, boss, castle, same real camp, an active mutiny time, a CantMutiny flag
                    // in config or attributes, or a side whose GetAllNum count is 1 or less. It is
                    // inverted at the end of the case.
                    result = target.BattleData == null ||
                             target.IsBoss ||
                             target.IsCastle ||
                             target.RealCamp == fromUnit.RealCamp ||
                             fromUnit.BattleField.BattleUnit.GetMutinyTime(target.Id) > 0 ||
                             target.RefData.Other.QueryBoolean("CantMutiny") ||
                             target.UnitData.UnitAttr.Get("CantMutiny") > Fix64.zero ||
                             target.BattleField.BattleInfo.GetAllNum(target.IsEnemy) <= 1;

                    // AdvanceMutinyEx additionally excludes component units. The other two kinds
                    // exclude castle targets instead.
                    if (require == SkillRequire.AdvanceMutinyEx)
                    {
                        result = result || target.UnitData.IsComponent;
                    }
                    else
                    {
                        result = result || target.IsCastleTarget;
                    }

                    // 只能叛乱机关兽
                    if (require == SkillRequire.Mutiny)
                    {
                        // Plain Mutiny also excludes units whose config type is Charger.
                        result = result || target.RefData.UnitType == UnitType.Charger;
                    }

                    result = !result;
                    break;
                case SkillRequire.Summon:
                    result = target.IsSummon;
                    break;
                case SkillRequire.Monster:
                    result = target.RefData.UnitType == UnitType.Charger
                             && target.RefData.MonsterType != MonsterType.Boss;
                    break;
                case SkillRequire.Orchin:
                    result = target.RefData.UnitType == UnitType.Charger
                             && target.RefData.MonsterType == MonsterType.Orchin;
                    break;
                case SkillRequire.AttractBoss:
                    result = !target.IsSummon || target.RefData.Other.QueryBoolean("AttractBoss");
                    break;
                case SkillRequire.LowHpPercent:
                    // requireValue is a percent while HpPercent is a fraction, e.g. requireValue
                    // 30 accepts targets at or below 0.3 of their HP.
                    result = target.HpPercent <= requireValue / 100;
                    break;
                case SkillRequire.ExcludeBossAndCastle:
                    result = !target.IsBoss && !target.IsCastle;
                    break;
                case SkillRequire.ExistActive:
                    result = target.SkillComponent != null && target.SkillComponent.ExistActive;
                    break;
                case SkillRequire.ExcludeElectric:
                    result = !target.IsDie && target.UnitData.Attr != UnitAttr.Electric;
                    break;
                case SkillRequire.ExcludeClose:
                    result = !target.RefData.IsClose;
                    break;
                case SkillRequire.ForceRange:
                    result = !target.RefData.IsClose;

                    if (result)
                    {
                        // ForceRange also rejects the unit fromUnit is currently engaged with. An
                        // id of 0 means no engagement, so every ranged target passes.
                        long id = fromUnit.BattleField.FightComponent.GetEnemyUnitId(fromUnit.Id);
                        result = id == 0 || id != target.Id;
                    }

                    break;
                case SkillRequire.InMove:
                    // Depends only on the caster's state, not on the target.
                    result = fromUnit.UnitState == UnitState.Run;
                    break;
                case SkillRequire.Front:
                    // Front accepts a living guard only if no unit on its floor list has a lower
                    // Slot. With slots 2, 3 and 5 on a floor, only the unit in slot 2 passes. The
                    // target's own entry never counts against it.
                    result = !target.IsDie && target.IsGuard;

                    if (result)
                    {
                        List<long> units = target.TeamData.GetFloorUnits(target.UnitData.Floor);

                        for (int i = 0; i < units.Count; i++)
                        {
                            SubUnit temp = fromUnit.BattleField.GetUnit(units[i]);

                            if (temp != null && temp.UnitData.Slot < target.UnitData.Slot)
                            {
                                result = false;
                                break;
                            }
                        }
                    }

                    break;
                case SkillRequire.SelfSummon:
                    result = target.IsSummon && target.MasterID == fromUnit.Id;
                    break;
                case SkillRequire.HasMainSkill:
                    result = target.SkillComponent != null && target.SkillComponent.ExistMain;
                    break;
                case SkillRequire.Physics:
                    result = target.UnitData.AtkType == AtkType.PhysicsAtk;
                    break;
                case SkillRequire.Magic:
                    result = target.UnitData.AtkType == AtkType.MagicAtk;
                    break;
                case SkillRequire.ExcludeArmor:
                    result = target.UnitData.RefData.UnitType != UnitType.Armor;
                    break;
                case SkillRequire.ContainBuff:
                    // requireValue is truncated to an int and used as the buff id.
                    result = target.BuffComponent?.ExistBuff((int)requireValue) ?? false;
                    break;
                case SkillRequire.ExcludeGuard:
                    result = !target.IsGuard;
                    break;
                case SkillRequire.InFloor3:
                    result = target.UnitData.Floor == 3;
                    break;
                case SkillRequire.ExcludeComp:
                    result = !target.UnitData.IsTurret && !target.UnitData.IsArmy;
                    break;
                case SkillRequire.NoRace:
                    // requireValue is truncated and cast to a UnitRace, which the target must not
                    // have.
                    result = target.UnitData.Race != (UnitRace)(int)requireValue;
                    break;
                case SkillRequire.CanRelive:
                    // Both revive checks require a dead unit that is not already reviving and not
                    // marked CantRelive. CanRelive also rejects units whose buffs set
                    // UnableRelive; CanInRelive does not look at buffs.
                    result = target.IsDie && !target.InRelive &&
                             target.UnitData != null &&
                             !target.UnitData.CantRelive &&
                             !(target.BuffComponent?.UnableRelive ?? false);
                    break;
                case SkillRequire.ExcludeAdvMonster:
                    // Non-Charger units always pass; Charger units pass only when their
                    // MonsterType is Insect or lower in the enum.
                    result = target.RefData.UnitType != UnitType.Charger ||
                             target.RefData.MonsterType <= MonsterType.Insect;
                    break;
                case SkillRequire.ExcludeAllComp:
                    result = !target.UnitData.IsComponent;
                    break;
                case SkillRequire.CanInRelive:
                    result = target.IsDie && !target.InRelive &&
                             target.UnitData != null &&
                             !target.UnitData.CantRelive;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Config-driven counterpart of CheckTarget: builds a new target array from the skill's
        /// scope, area and site, and disposes the input. Null inputs return null; a null config or
        /// caster leaves the input undisposed.
        /// </summary>
        public LongArray DealTargets(LongArray array, UnitSkillConfig skillConfig, SubUnit fromUnit,
            int count)
        {
            if (array == null) { return null; }

            if (skillConfig == null || fromUnit == null) { return null; }

            LongArray newArray = LongArray.Create(array.Length);
            Fix3 skillPos = fromUnit.Position;
            bool isHit = true;
            int curCount = 0;
            SkillScope scope = skillConfig.SkillScope;

            // Shoot and Link skills with a scope below Area are handled as Single, so they choose
            // the first valid target only.
            if (skillConfig.SkillType == SkillType.Shoot || skillConfig.SkillType == SkillType.Link)
            {
                if (scope < SkillScope.Area)
                {
                    scope = SkillScope.Single;
                }
            }

            Fix64 rangeHitBack =
                skillConfig.SkillType == SkillType.Shoot ? Fix64.zero : skillConfig.RangeHitBack;
            // The config's "SelectDieTarget" Other flag lets dead units into the area branch.
            bool selectDie = skillConfig.Other.QueryBoolean("SelectDieTarget");

            // The branch is chosen with the adjusted scope, while the area test further down
            // passes the configured SkillScope.
            if (scope <= SkillScope.All)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    SubUnit subUnit = fromUnit.BattleField.GetUnit(array[i]);

                    if (!CheckUnitDisable(skillConfig, subUnit, fromUnit, true)) // 单体攻击
                    {
                        if (!isHit)
                        {
                            DoHitBack(rangeHitBack, skillPos, subUnit, fromUnit.Id);
                        }

                        newArray.Add(array[i]);
                        curCount++;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < array.Length; i++)
                {
                    SubUnit subUnit = fromUnit.BattleField.GetUnit(array[i]);

                    if (subUnit == null) { continue; }

                    if (subUnit.IsDie && !selectDie) { continue; }

                    // Uses the caster's position as the area centre and its facing for directional
                    // shapes; castle units go through the castle-area test.
                    bool isIn = CheckInUnitArea(skillConfig.SkillScope, skillConfig.Area, skillPos, subUnit,
                        fromUnit.Forward);

                    if (CheckUnitDisable(skillConfig, subUnit, fromUnit, isIn)) { continue; }

                    if (isIn)
                    {
                        newArray.Add(array[i]);

                        if (!isHit && isIn)
                        {
                            DoHitBack(rangeHitBack, skillPos, subUnit, fromUnit.Id);
                        }
                    }

                    if (!isIn) { continue; }

                    // As in CheckTarget, count is consumed only by in-area hits and a starting
                    // count of zero or less still yields one target.
                    count--;
                    curCount++;

                    if (count <= 0) { break; }
                }
            }

            array.Dispose();

            return newArray;
        }

        /// <summary>
        /// 播放特效接口
        /// </summary>
        public void PlayEffect(BaseBattleField battleField, string name, Fix3 pos, Fix64 time, bool underUnit, DData data,
            SubUnit target = null, SubUnit fromUnit = null)
        {
        }

        /// <summary>
        /// 获取技能配置的额外伤害
        /// </summary>
        /// <param name="runtimeTree"></param>
        /// <param name="key"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        public Fix64 GetOtherValue(ETRuntimeTree runtimeTree, string key, bool percent = true)
        {
            // Reads a Fix64 stored under key in the skill's Other data and converts it with
            // UnitHelper.GetRealValue against the caster's UnitData and this skill config, passing
            // the percent flag through.
            return UnitHelper.Instance.GetRealValue(runtimeTree.SubUnit.UnitData,
                runtimeTree.SkillConfig.Other.QueryFix64(key), runtimeTree.SkillConfig, percent);
        }

        /// <summary>
        /// 获取额外伤害
        /// </summary>
        public Fix64 GetExtDamage(ETRuntimeTree runtimeTree, SubUnit target)
        {
            // Returns a damage multiplier that starts at 1 and collects additive bonuses before
            // multiplicative ones. A missing or dead target gets the neutral 1.
            if (target == null || target.IsDie) { return Fix64.one; }

            Fix64 percent = Fix64.one;

            // Execute bonus for non-Shoot skills: when the target's HP fraction is at or below
            // DeepToLowHp/100, DeepToLowHpValue/100 is added. DeepToLowHp 30 with value 50 against
            // a target at 25% HP adds 0.5.
            if (runtimeTree.SkillConfig.SkillType != SkillType.Shoot && runtimeTree.SkillConfig.DeepToLowHp > 0 &&
                target.LifeComponent != null && target.HpPercent <= (runtimeTree.SkillConfig.DeepToLowHp / 100f))
            {
                percent += runtimeTree.SkillConfig.DeepToLowHpValue / 100;
            }

            // Site 2 is the value SkillSite.Air checks for, so this bonus applies to air units.
            if (target.UnitData.Site == 2 && runtimeTree.SkillConfig.AirDamagePercent > 0)
            {
                percent += runtimeTree.SkillConfig.AirDamagePercent / 100;
            }

            if (target.UnitData.IsCastle && runtimeTree.SkillConfig.CastleDamagePercent > 0)
            {
                percent += runtimeTree.SkillConfig.CastleDamagePercent / 100;
            }

            if (target.IsLord)
            {
                // LordSkillDamage is already a fraction and is added unscaled.
                percent += runtimeTree.SubUnit.UnitData.LordSkillDamage;
            }

            if (target.IsSummon)
            {
                Fix64 summonTargetDamage = GetOtherValue(runtimeTree, "SummonTargetDamage");
                percent += summonTargetDamage;
            }

            if (target.IsBoss)
            {
                Fix64 bossTargetDamage = GetOtherValue(runtimeTree, "BossTargetDamage");
                percent += bossTargetDamage;
            }

            // GetEffectValue returns 1 plus its bonuses, so one is subtracted and only the bonus
            // part is added here.
            percent += GetEffectValue(runtimeTree, target) - Fix64.one;

            // Ladder battles scale the whole sum so far, e.g. 1.7 × 1.5 = 2.55.
            if (runtimeTree.BattleField.BattleType == BattleType.Ladder && runtimeTree.SkillConfig.LadderDamage > 0)
            {
                percent *= runtimeTree.SkillConfig.LadderDamage;
            }

            Fix64 sameSkillDec = GetOtherValue(runtimeTree, "SameSkillDec");

            // SameSkillDec: the first hit on a target within this main release only marks it in
            // MainData, and every later hit on that target is multiplied. With 0.5, repeat hits
            // deal half.
            if (sameSkillDec > 0)
            {
                string key = "HadAtkTarget" + target.Id;

                if (runtimeTree.MainData.QueryBoolean(key))
                {
                    percent *= sameSkillDec;
                }

                runtimeTree.MainData.SetBoolean(key, true);
            }

            // For the skill with MainID 1300504, a target carrying MutinyBoom multiplies the
            // result by its buff value 436, when that value is positive.
            if (runtimeTree.SkillConfig.MainID == 1300504 && target.BuffComponent.ExistBuff(BuffType.MutinyBoom))
            {
                BuffData mutinyBoom = target.BuffComponent.GetBuff(BuffType.MutinyBoom);

                if (mutinyBoom != null)
                {
                    Fix64 mutinyBoomPercent = target.UnitData.GetBuffValue(436);
                    if (mutinyBoomPercent > 0)
                    {
                        percent *= mutinyBoomPercent;
                    }
                }
            }

            return percent;
        }

        /// <summary>
        /// 获取技能携带效果
        /// </summary>
        public Fix64 GetEffectValue(ETRuntimeTree runtimeTree, SubUnit target = null)
        {
            // Returns 1 plus the bonuses carried by a main skill; other skills get exactly 1. Each
            // bonus is cached in MainData on first use, so its buff is consumed once per main
            // release and later hits reuse the stored value.
            Fix64 addition = Fix64.one;

            if (!runtimeTree.Root.DData.QueryBoolean("IsMainSkill")) { return addition; }

            // 技能伤害记录 (百分比)
            if (!runtimeTree.MainData.ContainsKey("NarcissusBless"))
            {
                // A NarcissusBless buff counts one use per main release and is disposed when
                // LastIntValue reaches MaxCount. Its Value is stored as a fraction: 20 becomes
                // 0.2.
                var buff = runtimeTree.SubUnit.BuffComponent.GetBuff(BuffType.NarcissusBless);

                if (buff != null)
                {
                    runtimeTree.MainData.SetFix64("NarcissusBless", buff.Value / Fix64.hundred);
                    buff.LastIntValue++;

                    if (buff.LastIntValue >= buff.MaxCount)
                    {
                        buff.Dispose();
                    }
                }
            }

            addition += runtimeTree.MainData.QueryFix64("NarcissusBless");

            // 电身 蓄电 伤害提升(百分比)
            if (!runtimeTree.MainData.ContainsKey("ElectricReturn"))
            {
                // An ElectricReturn buff is disposed on first use even when its Value is not
                // positive. In that case no key is stored and nothing is added.
                var buff = runtimeTree.SubUnit.BuffComponent?.GetBuff(BuffType.ElectricReturn);

                if (buff != null)
                {
                    if (buff.Value > 0)
                    {
                        runtimeTree.MainData.SetFix64("ElectricReturn", buff.Value / Fix64.hundred);
                    }

                    buff.Dispose();
                }
            }

            // Example: NarcissusBless 0.2 and ElectricReturn 0.1 give 1.3.
            addition += runtimeTree.MainData.QueryFix64("ElectricReturn");

            return addition;
        }

        /// <summary>
        /// Records a hit's damage on the release and handles a kill: it flags the kill, counts it,
        /// optionally lists the killed id, and fires the Kill trigger. A disposed tree or an
        /// unavailable release is ignored.
        /// </summary>
        public void AfterDamage(ETRuntimeTree runtimeTree, SubUnit target, int resDamage,
            bool recordDie = false)
        {
            if (runtimeTree.IsDisposed) { return; }

            long releaseId = runtimeTree.ReleaseId;

            if (runtimeTree.BattleField.UnAvailableSkill(releaseId)) { return; }

            runtimeTree.BattleField.SkillRelease.Get(releaseId).AddInt("CauseSkillDamage", resDamage);

            // A kill needs positive damage from this hit, so a zero-damage hit on a target that is
            // already dead does not count.
            if (resDamage > 0 && target.IsDie) // 击杀
            {
                runtimeTree.Root.DData.SetBoolean("KillTarget", true);
                runtimeTree.MainData.AddInt("KillNum", 1);

                if (recordDie)
                {
                    // KillTargets is created lazily on the root DData the first time recordDie is
                    // used, and it collects ids across hits.
                    var ary = runtimeTree.Root.DData.Query<LongArray>("KillTargets");

                    if (ary == null)
                    {
                        ary = LongArray.Create();
                        runtimeTree.Root.DData.Set("KillTargets", ary);
                    }

                    ary.Add(target.Id);
                }

                runtimeTree.SubUnit.SkillComponent.OnTriggerSkill(RefTriggerType.Kill, releaseId, target);
            }
        }

        /// <summary>
        /// 技能触发基础条件
        /// </summary>
        public bool Trigger_Base(ETRuntimeTree runtimeTree)
        {
            // Checks in a fixed order whether a skill may start: tree and config present, not
            // already releasing, the unit's CantRelease counter at zero, no UnableSkill buff.
            // Passive types are then decided by number, summon capacity comes next, and exclusive
            // skills must wait for any running skill.
            if (runtimeTree == null || runtimeTree.SkillConfig == null) { return false; }

            if (runtimeTree.GetBlackboard().Get<bool>("IsRelease")) { return false; }

            if (runtimeTree.SubUnit.UnitData.BattleData.CantRelease > 0) { return false; }

            // 存在buff禁止自身技能类型
            if (runtimeTree.SubUnit.BuffComponent != null && runtimeTree.SubUnit.BuffComponent.UnableSkill)
            {
                return false;
            }

            // 被动技能不判断
            if ((int)runtimeTree.SkillConfig.SkillReleaseType >= 9)
            {
                // Release types numbered 9 or more skip the remaining checks: 100 and above pass,
                // 9 through 99 fail.
                return (int)runtimeTree.SkillConfig.SkillReleaseType >= 100;
            }

            // Only summon skills can fail here, when no more summons fit.
            if (!Trigger_Need(runtimeTree)) { return false; }

            // 需要当前是否存在交手中
            if ((runtimeTree.SkillConfig.SkillReleaseType == SkillReleaseType.Active ||
                 runtimeTree.SkillConfig.AttackAnim > 0 ||
                 runtimeTree.SkillConfig.Other.QueryBoolean("IsExclusive")) &&
                runtimeTree.SubUnit.SkillComponent.InSkillCount > 0) { return false; }

            return true;
        }

        /// <summary>
        /// Fails without config, unit or skill component. For summon skills it fails when the
        /// number that may still be summoned drops to zero or less.
        /// </summary>
        public bool Trigger_Need(ETRuntimeTree runtimeTree)
        {
            if (runtimeTree.SkillConfig == null ||
                runtimeTree.SubUnit == null ||
                runtimeTree.SubUnit.SkillComponent == null)
            {
                return false;
            }

            NPBehave.Blackboard blackboard = runtimeTree.GetBlackboard();

            if (runtimeTree.SkillConfig.SkillType == SkillType.Summon)
            {
                int num = blackboard.Get<int>("SummonNum");

                if (blackboard.Get<int>("SummonUpper") > 0)
                {
                    LongArray summons = runtimeTree.DData.Query<LongArray>("SummonUnit");

                    if (summons != null && summons.Count > 0)
                    {
                        // When the blackboard's SummonUpper is positive and summons exist, the
                        // count is cut to the config's SummonUpper minus the summons alive.
                        // SummonNum 3, upper 5 and 4 alive give 1 (allowed); 5 alive give 0
                        // (refused).
                        num = Mathf.Min(num, runtimeTree.SkillConfig.SummonUpper - summons.Length);
                    }
                }

                if (num <= 0) { return false; }
            }

            return true;
        }
        
        /// <summary>
        /// Per-target hit check for a charge driven by the tree version of DoMoveTask. It
        /// rate-limits repeat hits through updateDict and tests whether the target crossed the
        /// segment moved this tick. On a hit it applies damage, triggers, buffs and knockback.
        /// </summary>
        public void MoveUpdateAction(ETRuntimeTree runtimeTree, MoveData moveData,
            SubUnit target, NPGetSkillTarget selectData, Dictionary<long, Fix64> updateDict)
        {
            if (runtimeTree.UnAvailable) { return; }

            BaseBattleField battleField = runtimeTree.BattleField;
            long releaseId = runtimeTree.ReleaseId;

            DData releaseData = battleField.SkillRelease.Get(releaseId);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");

            // With selectData, that selector decides whether the target is valid. Otherwise the
            // release's own IsEnemyDisable rules apply.
            if (selectData != null)
            {
                if (selectData.IsUnitDisable(runtimeTree, target)) { return; }
            }
            else
            {
                if (IsEnemyDisable(skillData, target, releaseId)) { return; }
            }

            // updateDict stores time since the last hit per target, advanced 0.2 per call to match
            // DoMoveTask's step. With CheckInteval 0.6, the target is hit again on the third call.
            // Without a positive interval, a target that was hit is never hit again.
            if (updateDict.ContainsKey(target.Id))
            {
                Fix64 interval = moveData.CheckInteval;

                if (interval > Fix64.zero)
                {
                    updateDict[target.Id] += 0.2f;

                    if (updateDict[target.Id] >= interval)
                    {
                        updateDict[target.Id] = Fix64.zero;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else if (selectData != null && selectData.GetSkillCount(runtimeTree) > 0 && updateDict.Count >= selectData.GetSkillCount(runtimeTree))
            {
                return;
            }

            // DoMoveTask writes both positions every step, so the check covers the stretch moved
            // in the latest step.
            Fix3 movePos = runtimeTree.DData.QueryFix3("Charge_MovePos");
            Fix3 lastTpos = runtimeTree.DData.QueryFix3("Charge_LastMovePos");
            bool condition = true;
            Fix64 checkH = moveData.CheckHeight;

            // A positive CheckHeight limits hits to a vertical band around the mover; castles and
            // castle targets are exempt.
            if (checkH > Fix64.zero && !target.IsCastle && !target.IsCastleTarget)
            {
                condition = Fix64.Abs(target.Position.y - movePos.y) <= checkH;
            }

            if (condition)
            {
                Fix3 tempLastPos = lastTpos;
                Fix3 tempNowPos = movePos;
                // The segment is widened by CheckWeight at both ends along the actual direction of
                // travel. Moving from x 2 to x 3 with weight 0.5 tests x 1.5 to 3.5.
                int dir = tempLastPos.x <= tempNowPos.x ? 1 : -1;
                Fix64 weight = moveData.CheckWeight * dir;

                if (weight != Fix64.zero)
                {
                    tempLastPos.x -= weight;
                    tempNowPos.x += weight;
                }

                condition = target.CheckTriggerLine(tempLastPos, tempNowPos, selectData != null && selectData.NoCheckCastle);
            }

            if (condition)
            {
                // BeforeUnitAttacked may pull the target out of ground or stealth first. A target
                // that is still unselectable is skipped without being recorded in updateDict.
                BeforeUnitAttacked(skillData, target);
                if (target.CantSelected) { return; }

                updateDict[target.Id] = Fix64.zero;
                bool isBack = runtimeTree.DData.QueryBoolean("Charge_Back");

                // On the return leg, BackDamagePercent replaces DamagePercent when it is positive.
                // The percent is turned into a fraction, passed through skillData.GetDamage, then
                // scaled by the release's "SkillDamage".
                Fix64 lastDamgePercent = (isBack && moveData.BackDamagePercent > 0) ? moveData.BackDamagePercent : moveData.DamagePercent;
                lastDamgePercent = skillData.GetDamage(lastDamgePercent / Fix64.hundred);
                lastDamgePercent *= releaseData.QueryFix64("SkillDamage");

                if (lastDamgePercent > 0)
                {
                    // The crit roll and extra-damage multiplier are computed only when there is
                    // damage to deal.
                    bool isCrit = GetIsCrit(skillData, target, releaseId);
                    lastDamgePercent *= GetExtDamage(skillData, target, releaseId);

                    int resDamage = target.Damage(
                        skillData.Unit.GetDamage(target.Id, lastDamgePercent, isCrit, releaseId), isCrit,
                        skillData.Unit.Id, releaseId);
                    AfterDamage(runtimeTree, target, resDamage);
                }

                // The UpdateTarget and SkillTarget triggers fire for every hit target, even when
                // no damage was dealt.
                skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.UpdateTarget, releaseId, target);
                skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseId, target);

                // The return leg uses BackBuffList when it has entries, otherwise the normal
                // BuffList.
                if (isBack && moveData.BackBuffList.Count > 0)
                {
                    AddBuffs(runtimeTree, skillData, target, moveData.BackBuffList.List, skillData.Unit);
                }
                else
                {
                    AddBuffs(runtimeTree, skillData, target, moveData.BuffList.List, skillData.Unit);
                }

                releaseData.SetBoolean("IsAdd", false);
                skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.Buff, releaseId, target);

                Fix64 hitBackDist = skillData.GetHitBack(moveData.HitBack);

                // Knockback follows the skill's facing and is skipped for targets that died from
                // the hit.
                if (hitBackDist > Fix64.zero && !target.IsDie)
                {
                    target.MoveComponent?.PlayHitBack(hitBackDist, skillData.Forward, skillData.UnitIID);
                }
            }
        }

        /// <summary>
        /// 供自定义技能调用的击退接口
        /// </summary>
        public async ETTask DoMoveTask(ETRuntimeTree runtimeTree, MoveData moveData, Action backAction = null, SubUnit unit = null)
        {
            // Moves a charge position in 0.2 steps with one frame wait per step, storing the
            // current and previous position in the tree's DData for MoveUpdateAction.
            // Back-and-forth moves turn round halfway. When done, "MoveDown" is set on the release
            // data.
            if (runtimeTree.UnAvailable) { return; }

            BaseBattleField battleField = runtimeTree.BattleField;
            long releaseId = runtimeTree.ReleaseId;
            DData releaseData = battleField.SkillRelease.Get(releaseId);

            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            await skillData.BattleField.FrameTimer.WaitAsync(1);

            // Rechecked after the one-frame wait, since the tree may have been released meanwhile.
            if (runtimeTree.UnAvailable) { return; }

            Fix3 movePos = runtimeTree.DData.QueryFix3("Charge_MovePos");
            Action<Fix3, bool> action = runtimeTree.DData.Query("MoveAction") as Action<Fix3, bool>;

            Fix64 passtime = Fix64.zero;
            int forward = skillData.Forward;

            // 指定方向(主要用于召唤物)
            if (moveData.IsFixDir)
            {
                // A fixed direction comes from the caster's facing: a right-facing caster moves
                // toward -x.
                forward = skillData.Unit.IsRight ? -1 : 1;
            }

            // 目前除了召唤物 不会带unit。
            Fix64 area = skillData.GetArea(moveData.Area);
            Fix64 skillTime = skillData.GetLastTime(moveData.LastTime);
            Fix64 speed = moveData.Speed;
            Fix64 acceleration = moveData.Acceleration;
            bool isBack = moveData.IsBack;
            Fix3 startPos = movePos;
            Fix3 chgPos = Fix3.zero;

            // With an area, the move covers exactly area units along forward, and speed or
            // duration is derived from the other. Area 6 and time 2 give speed 3; time 0 with
            // speed 4 gives time 1.5. With neither, an error is logged and the distance is
            // dropped.
            if (area > 0)
            {
                chgPos = Fix3.New(forward * area, Fix64.zero);

                if (skillTime > 0)
                {
                    speed = area / skillTime;
                }
                else if (speed > 0)
                {
                    skillTime = area / speed;
                }
                else
                {
                    Log.Error($"技能[{skillData.SkillID}]指定了范围，但是没有设置移动速度或者移动时间");
                    chgPos = Fix3.zero;
                }
            }

            // A back-and-forth move lasts twice the one-way time.
            Fix64 lastTime = skillTime * (isBack ? 2 : 1);

            bool checkRange = unit != null;

            Fix64 leftLimit = Fix64.zero;
            Fix64 rightLimit = Fix64.zero;

            // With a unit, its own left and right limits bound the path.
            if (checkRange)
            {
                leftLimit = unit.LeftLimit;
                rightLimit = unit.RightLimit;
            }

            // goForward starts true only for back-and-forth moves, so one-way moves never enter
            // the turn-round step below.
            bool goForward = isBack;
            bool isFlip = false;

            while (!runtimeTree.UnAvailable)
            {
                Fix64 time = 0.2f;

                passtime += time;

                // The outbound leg is clamped to skillTime so the turn happens exactly at the far
                // end.
                if (goForward && passtime >= skillTime)
                {
                    passtime = skillTime;
                }

                runtimeTree.DData.Set("Charge_LastMovePos", movePos);

                Fix64 curX = 0;
                Fix64 moveX = 0;

                if (chgPos.x != Fix64.zero)
                {
                    // Interpolates position from elapsed time. On the return leg, passtime keeps
                    // counting past skillTime, so 1 is subtracted: with skillTime 1 and passtime
                    // 1.4, the mover is 40% of the way back. The fraction is capped at 1.
                    Fix64 period = passtime / skillTime;

                    if (isBack && !goForward)
                    {
                        period -= 1;
                    }

                    period = Fix64.Min(Fix64.one, period);

                    curX = startPos.x + chgPos.x * period; // x轴为 当前帧应出现的位置
                    if (checkRange)
                    {
                        // Crossing a unit limit clamps x there and jumps passtime to the end of
                        // the current leg, which ends that leg at once.
                        if ((forward < 0 && curX < leftLimit) || (forward > 0 && curX > rightLimit))
                        {
                            curX = Fix64.Clamp(curX, leftLimit, rightLimit);
                            if (goForward)
                            {
                                passtime = skillTime;
                            }
                            else
                            {
                                passtime = lastTime;
                            }
                        }
                    }

                    moveX = curX - movePos.x;
                    movePos.x = curX;
                }
                else
                {
                    // Without an area, speed accumulates acceleration scaled by total elapsed time
                    // each step. Speed 2 with acceleration 1 becomes 2.2, then 2.6, and each step
                    // moves speed × 0.2 along forward.
                    speed += (passtime * acceleration);

                    moveX = speed * time * forward;
                    curX = movePos.x + moveX;
                    movePos.x = curX;
                }

                runtimeTree.DData.Set("Charge_MovePos", movePos);

                // The unit follows the move; a flip set at the turn is applied on the following
                // step.
                if (unit != null)
                {
                    unit.RefreshBefore(movePos, null);

                    if (isFlip)
                    {
                        isFlip = false;
                        unit.SetFlipX(!unit.FlipX);
                    }
                }

                bool isDone = goForward && passtime >= skillTime;

                // Turning round reverses direction, restarts interpolation from the current
                // position, marks "Charge_Back" for MoveUpdateAction's back damage and buffs, and
                // runs backAction.
                if (isDone)
                {
                    goForward = false;
                    isFlip = true;
                    runtimeTree.DData.SetBoolean("Charge_Back", true);

                    forward = -forward;
                    startPos = movePos;
                    chgPos = Fix3.New(forward * area, Fix64.zero);
                    backAction?.Invoke();
                }

                // The optional "MoveAction" callback stored in the tree's DData gets every
                // position and whether this step was the turn.
                action?.Invoke(movePos, isDone);

                bool isWait = await battleField.FrameTimer.WaitAsync(1);

                // Stops when the frame wait fails or x drifts more than 30 beyond the
                // battlefield's MoveX. It also stops after the full duration, unless that duration
                // is zero.
                if (!isWait || Fix64.Abs(curX) > 30 + battleField.MoveX) { break; }

                if (lastTime > 0 && passtime >= lastTime) { break; }
            }

            if (!runtimeTree.UnAvailable)
            {
                // A positive StayTime holds the final position before MoveDown is set.
                Fix64 stayTime = (Fix64)moveData.StayTime;

                if (stayTime > Fix64.zero)
                {
                    runtimeTree.DData.Set("Charge_LastMovePos", movePos);
                    await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(stayTime));
                }
            }

            if (!runtimeTree.UnAvailable)
            {
                releaseData.SetBoolean("MoveDown", true);
            }
        }

        /// <summary>
        /// Gives every buff entry that has a BuffId but no Id a unique id from the tree, recursing
        /// into children with isChild set. Existing ids are kept, and entries with BuffId 0 get
        /// none.
        /// </summary>
        public void InitBuffId(ETRuntimeTree runtimeTree, SingleBuffData singleBuffData, bool isChild = false)
        {
            if (singleBuffData.BuffId > 0 && singleBuffData.Id == 0)
            {
                singleBuffData.Id = runtimeTree.GetUniqueId(isChild);
            }

            if (singleBuffData.Child != null && singleBuffData.Child.Count > 0)
            {
                for (int i = 0; i < singleBuffData.Child.Count; i++)
                {
                    InitBuffId(runtimeTree, singleBuffData.Child[i], true);
                }
            }
        }

        /// <summary>
        /// Adds each entry in turn with the same source unit; a null list adds nothing.
        /// </summary>
        public void AddBuffs(ETRuntimeTree runtimeTree, SkillData skillData, SubUnit target,
            List<SingleBuffData> buffDatas, SubUnit fromUnit)
        {
            if (buffDatas == null) { return; }

            for (int i = 0; i < buffDatas.Count; i++)
            {
                AddBuff(runtimeTree, skillData, target, buffDatas[i], fromUnit);
            }
        }

        /// <summary>
        /// Builds one BuffData from a SingleBuffData entry and applies it to target, or refreshes
        /// an existing buff with the same id. Top-level calls hand the buff to BuffHelper and
        /// return null for a new buff or the existing buff on refresh. Child calls (parentBuff set)
        /// return the built buff for the parent to attach.
        /// </summary>
        public BuffData AddBuff(ETRuntimeTree runtimeTree, SkillData skillData, SubUnit target,
            SingleBuffData singleBuffData, SubUnit fromUnit = null, BuffData parentBuff = null)
        {
            // Without an explicit source, the caster of the skill is used.
            if (fromUnit == null)
            {
                fromUnit = skillData.Unit;
            }

            int buffId = singleBuffData.BuffId;
            int recordBuffId = runtimeTree.DData.QueryInt("RecordBuffId");

            // A BuffId of 0 falls back to the tree's "RecordBuffId" when that is set.
            if (buffId == 0 && recordBuffId > 0)
            {
                buffId = recordBuffId;
            }

            UnitBuffConfig buffConfig;

            // A custom type builds a fresh config from CustomTypeValue instead of looking one up
            // by id. An unknown id logs an error and returns null.
            if (singleBuffData.ExistCustomType)
            {
                buffConfig = UnitBuffConfigCategory.Instance.Create(singleBuffData.CustomTypeValue);
            }
            else
            {
                buffConfig = UnitBuffConfigCategory.Instance.Get(buffId);
            }

            if (buffConfig == null)
            {
                Log.Error($"{skillData.SkillID} 配置了无效的BuffID: {buffId}");
                return null;
            }

            long id = singleBuffData.Id;

            // Id 0 falls back to the skill id, so id-less buffs from the same skill share one slot
            // on the target.
            if (id == 0)
            {
                id = skillData.SkillID;
            }

            bool isChild = parentBuff != null;
            BuffData oldBuff = target.BuffComponent.GetBuff(id);

            // When the target already has this buff id, a top-level call only refreshes it: it
            // sets a new OnceCount and re-adds it through BuffHelper by id. A computed once count
            // of 0 aborts the call.
            if (!isChild && oldBuff != null)
            {
                int onceCount = GetBuffOnceCount(runtimeTree, skillData, singleBuffData, oldBuff);

                if (onceCount == 0) { return null; }

                oldBuff.OnceCount = onceCount;
                BuffHelper.Instance.AddBuff(buffId, target, fromUnit, id);

                return oldBuff;
            }

            BuffData buffData = BuffData.Create(buffConfig, null, true);
            buffData.FromSkillRelease = skillData.ReleaseID;
            buffData.FromSkillID = skillData.SkillID;
            buffData.Id = id;

            int newOnceCount = GetBuffOnceCount(runtimeTree, skillData, singleBuffData, buffData);

            // A zero once count drops top-level buffs only; children are still built.
            if (!isChild && newOnceCount == 0) { return null; }

            buffData.OnceCount = newOnceCount;

            bool isValue = buffData.IsValue;
            Fix64 value = (Fix64)singleBuffData.Value;

            // With ExistValueAttr, Value encodes 99000 plus a code. Codes of 900 and above are
            // special cases that also mark the buff as a plain value, code 56 uses GetDamageEx on
            // the target, and any other code is resolved with GetRealValue on the caster. Value
            // 99903 gives code 903.
            if (singleBuffData.ExistValueAttr)
            {
                int attr = value.int_value - 99000;

                if (attr >= 900)
                {
                    isValue = true;

                    switch (attr)
                    {
                        // Code 903 reuses "RecordBuffValue" from the tree, 905 takes Attack ×
                        // CritDamage of the caster, 906 resolves 99001 against the target, and any
                        // other code of 900 or more becomes 1.
                        case 903:
                            value = runtimeTree.DData.QueryFix64("RecordBuffValue");
                            break;
                        case 905:
                            value = skillData.Unit.UnitData.Attack * skillData.Unit.UnitData.CritDamage;
                            break;
                        default:
                            Fix64 realAttr = Fix64.zero;

                            if (attr == 906)
                            {
                                realAttr = (Fix64)1;
                            }

                            if (realAttr > Fix64.zero)
                            {
                                realAttr += 99000;
                                value = UnitHelper.Instance.GetRealValue(target?.UnitData, realAttr, null, false);
                            }
                            else
                            {
                                value = Fix64.one;
                            }

                            break;
                    }
                }
                else if (attr == 56)
                {
                    value = (Fix64)skillData.Unit.GetDamageEx(target.Id, false, 50, 0);
                }
                else
                {
                    value = UnitHelper.Instance.GetRealValue(skillData.Unit.UnitData, value, null, false);
                }

                // Buffs not treated as plain values are scaled by 100, e.g. a resolved 0.15
                // becomes 15.
                if (!isValue)
                {
                    value *= 100;
                }

                Fix64 valuePercent = (Fix64)singleBuffData.ValuePercent;

                // A positive ValuePercent scales the resolved value, e.g. 50 halves it.
                if (valuePercent > Fix64.zero)
                {
                    value *= valuePercent / Fix64.hundred;
                }

                // A resolved attribute value of zero drops a top-level buff.
                if (!isChild && value == Fix64.zero) { return null; }
            }

            // Tree-wide modifiers apply to every buff: value 10 with ExtBuffValuePercent 20 and
            // ExtBuffValue 5 becomes 10 × 1.2 + 5 = 17.
            value *= 1 + runtimeTree.DData.QueryFix64("ExtBuffValuePercent") / Fix64.hundred;
            value += runtimeTree.DData.QueryFix64("ExtBuffValue");

            // A configured positive Value that ends up as zero after modifiers drops a top-level
            // buff.
            if (!isChild && value == Fix64.zero && singleBuffData.Value > 0f) { return null; }

            buffData.Value = value;
            buffData.Prob = (Fix64)singleBuffData.Prop;
            buffData.Area = (Fix64)singleBuffData.Area;
            buffData.DamagePercent = (Fix64)singleBuffData.DamagePercent;
            buffData.EffectId = (int)id;

            // A negative LastTime gives 0. A positive one, or any LastTime on a child, is used as
            // given. A top-level entry with 0 takes the tree's "CustomLastTime".
            if (singleBuffData.LastTime < 0f)
            {
                buffData.LastTime = Fix64.zero;
            }
            else if (singleBuffData.LastTime > 0f || isChild)
            {
                buffData.LastTime = (Fix64)singleBuffData.LastTime;
            }
            else
            {
                buffData.LastTime = runtimeTree.QueryFix64("CustomLastTime");
            }

            if (singleBuffData.ExistExtEffect)
            {
                buffData.Effect = singleBuffData.Effect;
                buffData.EffectPlace = singleBuffData.EffectPlace;
                buffData.EffectOffset = singleBuffData.EffectOffset.Value.Vector2;
            }

            if (singleBuffData.MaxCount != 0)
            {
                // A negative MaxCount stores 0, and 0 keeps the config's default.
                buffData.MaxCount = singleBuffData.MaxCount < 0 ? 0 : singleBuffData.MaxCount;
            }

            if (singleBuffData.ExistCheckTime && singleBuffData.CheckTime != 0)
            {
                buffData.CheckTime = (Fix64)singleBuffData.CheckTime;
            }

            buffData.SetTriggerType((MethodTriggerType)singleBuffData.TriggerType);

            // The MultiBuffFlags.死亡绑定 bit sets "IsBindFrom" in the buff's Other data.
            bool isBindFrom = (singleBuffData.Flags & MultiBuffFlags.死亡绑定) != 0;

            // Other is rebuilt only when at least one of these settings needs to be written. The
            // writes go into a fresh DData seeded with the existing entries rather than into the
            // existing Other object.
            if (singleBuffData.ExistOther || singleBuffData.ExistValueAttr || isValue || buffData.Other.Count > 0 ||
                isBindFrom ||
                (singleBuffData.Flags & MultiBuffFlags.其它) != 0 ||
                (singleBuffData.Flags & MultiBuffFlags.前提增益) != 0 ||
                singleBuffData.CustomTarget > 0 || singleBuffData.Inteval > 0f ||
                singleBuffData.ForeverBuff || singleBuffData.IsRandomId)
            {
                DData other = new DData();

                if (buffData.Other.Count > 0)
                {
                    other.Copy(buffData.Other);
                }

                buffData.Other = other;

                if (isValue || singleBuffData.ExistValueAttr)
                {
                    buffData.Other.SetBoolean("IsValue", true);
                }

                if (singleBuffData.DeepDamage > 0f)
                {
                    buffData.Other.SetFix64("DeepDamage", (Fix64)singleBuffData.DeepDamage);
                    buffData.Other.SetFix64("DeepDamageValue", (Fix64)singleBuffData.DeepDamageValue);
                }

                if (singleBuffData.Inteval > 0f)
                {
                    buffData.Other.SetFix64("TriggerInteval", (Fix64)singleBuffData.Inteval);
                }

                if (singleBuffData.ForeverBuff)
                {
                    buffData.Other.SetBoolean("ForeverBuff", true);
                }

                if (singleBuffData.IsRandomId)
                {
                    buffData.Other.SetBoolean("RandomId", true);
                }

                if (singleBuffData.CheckLine != 0f)
                {
                    // CheckLine means different things by buff type: AccumulateCount for the
                    // accumulate types and ElectricReturn, CheckTime for PeriodSelfBuff, and
                    // "LowHpLine" for all others.
                    if (buffConfig.BuffType == BuffType.AccumulateCountBuff ||
                        buffConfig.BuffType == BuffType.AccumulateDamageBuff ||
                        buffConfig.BuffType == BuffType.AccumulateHpBuff ||
                        buffConfig.BuffType == BuffType.ElectricReturn)
                    {
                        buffData.Other.SetFix64("AccumulateCount", (Fix64)singleBuffData.CheckLine);
                    }
                    else if (buffConfig.BuffType == BuffType.PeriodSelfBuff)
                    {
                        buffData.CheckTime = (Fix64)singleBuffData.CheckLine;
                    }
                    else
                    {
                        buffData.Other.SetFix64("LowHpLine", (Fix64)singleBuffData.CheckLine);
                    }
                }

                if (singleBuffData.CustomTarget > 0)
                {
                    buffData.Other.SetInt("CustomTarget", singleBuffData.CustomTarget);

                    if (!isChild)
                    {
                        long customTargetId = 0;

                        // Top-level calls turn CustomTarget codes into an id: 3 is the caster, 4
                        // the target's master, 7 the release's "CheckTriggerId", 8 the caster's
                        // master; -1 stands for no master or no id. Other codes leave 0 and store
                        // no id.
                        switch (singleBuffData.CustomTarget)
                        {
                            case 3:
                                customTargetId = skillData.Unit.Id;
                                break;
                            case 4:
                                customTargetId = target.IsSummon ? target.MasterID : -1;
                                break;
                            case 7:
                                customTargetId = runtimeTree.GetReleaseData(false)?.QueryLong("CheckTriggerId") ?? -1;
                                break;
                            case 8:
                                customTargetId = skillData.Unit.IsSummon ? skillData.Unit.MasterID : -1;
                                break;
                        }

                        if (customTargetId != 0)
                        {
                            buffData.Other.SetLong("CustomTargetId", customTargetId);
                        }
                    }
                }

                if (singleBuffData.ExistCustomSkillTarget)
                {
                    if (singleBuffData.CustomSkillPos > 0)
                    {
                        buffData.Other.SetInt("CustomSkillPos", singleBuffData.CustomSkillPos);
                    }

                    if (singleBuffData.CustomSkillTarget > 0)
                    {
                        buffData.Other.SetInt("CustomSkillTarget", singleBuffData.CustomSkillTarget);
                    }
                }

                if (singleBuffData.DamageLimit > 0f)
                {
                    buffData.Other.SetFix64("DamageLimit", (Fix64)singleBuffData.DamageLimit);
                }

                if (singleBuffData.TargetNeedBuff > 0)
                {
                    buffData.Other.SetInt("TargetNeedBuffType", singleBuffData.TargetNeedBuff);
                }

                if (!string.IsNullOrEmpty(singleBuffData.CustomCheckMethod))
                {
                    buffData.Other.SetString("CustomCheckMethod", singleBuffData.CustomCheckMethod);
                }

                if (!string.IsNullOrEmpty(singleBuffData.CustomMethod))
                {
                    buffData.Other.SetString("CustomMethod", singleBuffData.CustomMethod);
                }

                if (isBindFrom)
                {
                    buffData.Other.SetBoolean("IsBindFrom", isBindFrom);
                }

                // CustomOther is parsed into a DData and merged into Other after all the keys
                // above.
                if (!string.IsNullOrEmpty(singleBuffData.CustomOther))
                {
                    DData customOther = new DData(singleBuffData.CustomOther);
                    buffData.Other.Copy(customOther);
                }
            }

            // Only the first child entry is built, recursively with this buff as its parent, and
            // then attached through AddSonBuff.
            if (singleBuffData.Child != null && singleBuffData.Child.Count > 0)
            {
                BuffData childBuff = AddBuff(runtimeTree, skillData, target, singleBuffData.Child[0], fromUnit, buffData);
                buffData.AddSonBuff(childBuff, true, !isChild);
            }

            // A top-level buff is handed to BuffHelper and then disposed and nulled here, so
            // callers receive null.
            if (!isChild)
            {
                BuffHelper.Instance.AddBuff(buffData, target, fromUnit, false);
                buffData.Dispose();
                buffData = null;
            }

            return buffData;
        }

        /// <summary>
        /// Once count priority: the entry's own positive OnceCount, then the config's, then 1.
        /// ExistValueAttr codes can replace it with a count derived from caster HP or target count.
        /// </summary>
        private int GetBuffOnceCount(ETRuntimeTree runtimeTree, SkillData skillData, SingleBuffData singleBuffData,
            BuffData buffData)
        {
            int onceCount = buffData.Config.OnceCount;

            if (singleBuffData.OnceCount > 0)
            {
                onceCount = singleBuffData.OnceCount;
            }
            else if (onceCount <= 0)
            {
                onceCount = 1;
            }

            Fix64 value = (Fix64)singleBuffData.Value;

            if (singleBuffData.ExistValueAttr)
            {
                int attr = value.int_value - 99000;

                switch (attr)
                {
                    case 901:
                        // Code 901 gives missing HP in tenths, truncated: a caster at 35% HP gives
                        // 6. At full HP the result is 0, which makes AddBuff drop a top-level
                        // buff.
                        onceCount = ((Fix64.one - skillData.Unit.HpPercent) * 10).int_value;
                        break;
                    case 902:
                        onceCount = runtimeTree.GetTargetsNum();
                        break;
                    case 904:
                        // Code 904 uses fifths: a caster at 35% HP gives 3.
                        onceCount = ((Fix64.one - skillData.Unit.HpPercent) * 5).int_value;
                        break;
                }
            }

            return onceCount;
        }

        /// <summary>
        /// Removes a skill's buffs from a target by their assigned Id. With isArea, buffs that have
        /// a positive LastTime or mention "AutoDiscardTime" in CustomOther are left on the target.
        /// </summary>
        public void RemoveBuffs(SubUnit target, List<SingleBuffData> buffDatas, bool isArea)
        {
            if (buffDatas == null || target?.BuffComponent == null) { return; }

            for (int i = 0; i < buffDatas.Count; i++)
            {
                if (!isArea ||
                    (!(buffDatas[i].LastTime > 0f) &&
                     (string.IsNullOrEmpty(buffDatas[i].CustomOther) || !buffDatas[i].CustomOther.Contains("AutoDiscardTime"))))
                {
                    target.BuffComponent.RemoveBuff(buffDatas[i].Id);
                }
            }
        }

        /// <summary>
        /// Polls once per frame until the tree's flag is set or the tree becomes unavailable; a
        /// null tree returns at once.
        /// </summary>
        public async ETTask WaitFlag(ETRuntimeTree runtimeTree, string key)
        {
            if (runtimeTree == null) { return; }

            while (!runtimeTree.UnAvailable && !runtimeTree.DData.QueryBoolean(key))
            {
                await runtimeTree.BattleField.FrameTimer.WaitAsync(1);
            }
        }

        /// <summary>
        /// Blanks every Motion_* override on the unit's battle data, the same keys PreSkill writes
        /// Motion_Skill into, and clears the custom-fall flag.
        /// </summary>
        public void ResetAnim(SubUnit target)
        {
            if (target?.BattleData == null) { return; }

            target.BattleData.SetOther("Motion_Idle", string.Empty);
            target.BattleData.SetOther("Motion_Move", string.Empty);
            target.BattleData.SetOther("Motion_Attack", string.Empty);
            target.BattleData.SetOther("Motion_Skill", string.Empty);
            target.BattleData.SetOther("Motion_Die", string.Empty);
            target.BattleData.SetOther("Motion_SkillAtkNum", 0);
            target.BattleData.SetBoolean("Motion_CustomFall", false);
        }

        /// <summary>
        /// Picks a position from the default: a battle castle gives the castle's position, or its
        /// guard centre for a single index. Without such a castle only y changes, chosen by multi,
        /// column or floor index.
        /// </summary>
        public Fix3 CheckPos(ETRuntimeTree runtimeTree, BaseBattleField battleField, bool isEnemy, int index,
            bool isColumn, bool isMulti, Fix3 defaultPos)
        {
            Fix3 pos = defaultPos;
            SubUnit castle = battleField.GetCastle(isEnemy);

            if (castle != null && castle.UnitData.IsBattleCastle)
            {
                pos = castle.Position;

                if (!isMulti)
                {
                    CastleComponent castleComponent = castle.Logic.GetComponent<CastleComponent>();

                    if (castleComponent != null)
                    {
                        pos = castleComponent.GetGuardCenter(index, isColumn);
                    }
                }
            }
            else if (isMulti)
            {
                // Several lines at once use the land centre height.
                pos.y = battleField.BattleInfo.LandCenterY;
            }
            else if (isColumn)
            {
                // Column and floor-2 placements sit in the middle band, half of the row span
                // (RowInteval × max rows / 2) above MiddleStartY.
                pos.y = battleField.BattleInfo.MiddleStartY +
                        GlobalConstant.RowInteval * MapComponent.Instance.GetMaxRow(false) / 2;
            }
            else if (index <= 0 && defaultPos.y != Fix64.zero)
            {
                // An index of 0 or less keeps a non-zero default height.
                pos.y = defaultPos.y;
            }
            else if (index == 3)
            {
                pos.y = battleField.BattleInfo.HighStartY +
                        GlobalConstant.RowInteval * MapComponent.Instance.GetMaxRow(false) / 2;
            }
            else if (index == 2)
            {
                pos.y = battleField.BattleInfo.MiddleStartY +
                        GlobalConstant.RowInteval * MapComponent.Instance.GetMaxRow(false) / 2;
            }
            else
            {
                pos.y = battleField.BattleInfo.LandCenterY;
            }

            return pos;
        }

        /// <summary>
        /// Replaces only x with a battlefield reference chosen by posType. Type 1 uses MoveX, 2 and
        /// 3 use the battle limits on the unit's own or the opposite facing side, and 4 and 5 use
        /// the field limits the same way. Other values keep x.
        /// </summary>
        public Fix3 CheckPosCheck(ETRuntimeTree runtimeTree, Fix3 pos, int posType)
        {
            BaseBattleField battleField = runtimeTree.BattleField;
            bool isRight = runtimeTree.SubUnit.IsRightNow;

            switch (posType)
            {
                case 1:
                    pos.x = battleField.MoveX;
                    break;
                case 2:
                    pos.x = isRight ? battleField.BattleInfo.RightLimit : battleField.BattleInfo.LeftLimit;
                    break;
                case 3:
                    pos.x = isRight ? battleField.BattleInfo.LeftLimit : battleField.BattleInfo.RightLimit;
                    break;
                case 4:
                    pos.x = isRight ? battleField.BattleInfo.RightFieldLimit : battleField.BattleInfo.LeftFieldLimit;
                    break;
                case 5:
                    pos.x = isRight ? battleField.BattleInfo.LeftFieldLimit : battleField.BattleInfo.RightFieldLimit;
                    break;
            }

            return pos;
        }

        /// <summary>
        /// Adds or removes the skill's buffs on one target depending on whether it is in the area.
        /// Nothing happens for a disposed skill, a dead target or a target without buffs.
        /// </summary>
        public void AddBuff(SkillData skillData, SubUnit target, bool inArea, long releaseID = 0,
            bool onlyLast = false, bool checkArea = true)
        {
            if (skillData.IsDisposed || target.IsDie || target.BuffComponent == null) { return; }

            if (inArea)
            {
                if (skillData.BuffDatas != null)
                {
                    for (int i = 0; i < skillData.BuffDatas.Count; i++)
                    {
                        BuffData buffData = skillData.BuffDatas[i];

                        // onlyLast skips buffs whose config has LastSkillDisable.
                        if (!onlyLast || !buffData.Config.LastSkillDisable)
                        {
                            RefreshBuff(skillData, target, buffData, releaseID, true);
                        }
                    }
                }

                if (skillData.BuffData != null && (!onlyLast || !skillData.BuffData.Config.LastSkillDisable))
                {
                    RefreshBuff(skillData, target, skillData.BuffData, releaseID, true);
                }

                if (skillData.EndBuffData != null && (!onlyLast || !skillData.EndBuffData.Config.LastSkillDisable))
                {
                    RefreshBuff(skillData, target, skillData.EndBuffData, releaseID, true);
                }
            }
            else if (!checkArea || skillData.Config.AreaBuff)
            {
                if (skillData.BuffDatas != null)
                {
                    for (int i = 0; i < skillData.BuffDatas.Count; i++)
                    {
                        RefreshBuff(skillData, target, skillData.BuffDatas[i], releaseID, false);
                    }
                }

                RefreshBuff(skillData, target, skillData.BuffData, releaseID, false);
                RefreshBuff(skillData, target, skillData.EndBuffData, releaseID, false);
            }
        }

        /// <summary>
        /// Applies or withdraws one buff. Adds may be throttled by the release's "NextBuffTime",
        /// and buffs of skills flagged "SkillBuff" are reference counted so that overlapping
        /// releases keep them alive.
        /// </summary>
        private void RefreshBuff(SkillData skillData, SubUnit target, BuffData buffData, long releaseID, bool isAdd)
        {
            if (buffData == null || target == null) { return; }

            bool isSkillBuff = skillData.Config.QueryBoolean("SkillBuff");

            if (isAdd)
            {
                DData releaseData = skillData.GetReleaseData(false);
                Fix64 buffInteval = buffData.Other.QueryFix64("BuffInteval");

                // "NextBuffTime" lives on the release, not per target, so one add blocks all
                // targets until the interval passes. With BuffInteval 1 and an add at time 5, the
                // next add is allowed from time 6.
                if (buffInteval > Fix64.zero &&
                    releaseData.QueryFix64("NextBuffTime") > (Fix64)skillData.BattleField.FrameTimer.FixedTime)
                {
                    return;
                }

                buffData.FromSkillRelease = releaseID;
                BuffHelper.Instance.AddBuff(buffData, target, skillData.Unit, false);

                if (isSkillBuff)
                {
                    BuffData buff = target.BuffComponent.GetBuff(buffData.Id);

                    if (buff != null && !buff.IsDisposed)
                    {
                        // Each add increments SkillRefCount. Two releases adding the same buff
                        // give 2, and the buff stays until both have withdrawn.
                        buff.SkillRefCount++;
                    }
                }

                if (buffInteval > Fix64.zero)
                {
                    releaseData.SetFix64("NextBuffTime", skillData.BattleField.FrameTimer.FixedTime + buffInteval);
                }
            }
            else
            {
                if (isSkillBuff)
                {
                    BuffData buff = target.BuffComponent.GetBuff(buffData.Id);

                    if (buff != null && !buff.IsDisposed)
                    {
                        buff.SkillRefCount--;

                        // The buff is removed only when the last reference is gone.
                        if (buff.SkillRefCount > 0) { return; }
                    }
                }

                if (target.BuffComponent.ExistBuff(buffData.Id))
                {
                    target.BuffComponent.RemoveBuff(buffData.Id);
                }
            }
        }

        /// <summary>
        /// Scales a buff's Value or DamagePercent by the main-skill effect when its
        /// "EffectAddition" code is between 200 and 227. A neutral effect of 1, or a refresh call,
        /// changes nothing; only the SkillValue and SkillDamagePercent codes change a field.
        /// </summary>
        public void RefreshBuff(BuffData buffData, long releaseID, bool isRefresh)
        {
            if (buffData.BattleField == null || buffData.BattleField.UnAvailableSkill(releaseID)) { return; }

            int attr = buffData.Other.QueryFix64("EffectAddition").int_value;

            if (attr >= 200 && attr <= 227)
            {
                Fix64 effect = GetEffectValue(buffData.BattleField, releaseID);

                if (effect == Fix64.one) { return; }

                if (isRefresh) { return; }

                switch ((UnitAttribute)attr)
                {
                    case UnitAttribute.SkillValue:
                        buffData.Value *= effect;
                        break;
                    case UnitAttribute.SkillDamagePercent:
                        buffData.DamagePercent *= effect;
                        break;
                }
            }
        }

        #endregion

        #region 飞行/飞物物件

        /// <summary>
        /// 获取飞行物的开始点
        /// </summary>
        public Fix3 GetShootStart(DData releaseData)
        {
            // Start point is the caster position plus MagicPos, shifted by "ShootStartOffset" when
            // the release has one, otherwise by the skill's "Offset" triples or by the unit's
            // ArrowOffset.
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 startPos = skillData.Position + skillData.MagicPos;

            if (releaseData.ContainsKey("ShootStartOffset"))
            {
                startPos += releaseData.QueryFix3("ShootStartOffset");
            }
            else
            {
                Fix64[] array = skillData.Other.QueryFix64Array("Offset");

                if (array != null)
                {
                    // The attack index is 1-based and picks a triple, with x mirrored by facing.
                    // Index 2 uses elements 3 to 5 and needs at least 6 entries. Index 0, or an
                    // array that is too short, adds no offset.
                    int index = releaseData.QueryInt("InvokeIndex");

                    if (index == 0)
                    {
                        index = releaseData.QueryInt("AtkIndex");
                    }

                    if (index > 0)
                    {
                        if (array.Length >= index * 3)
                        {
                            index = (index - 1) * 3;
                            startPos += Fix3.New(array[index] * skillData.Forward,
                                array[index + 1], array[index + 2]);
                        }
                    }
                }
                else
                {
                    startPos += skillData.Unit.UnitData.ArrowOffset;
                }
            }

            return startPos;
        }

        /// <summary>
        /// 获取飞行物的结束点
        /// </summary>
        public Fix3 GetShootEnd(DData releaseData, SubUnit target, Fix3 startPos)
        {
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 endPos;

            // Without a target the end point is x 0 at the land skill height for this battle type.
            if (target == null)
            {
                endPos = Fix3.zero;
                endPos.y = GlobalConstant.LandSkillY +
                           MapComponent.Instance.GetBattleHeight((int)skillData.BattleType) +
                           MapComponent.Instance.GetSkillYOffset(skillData.BattleType);
            }
            else
            {
                Fix3 lockPos = target.HitedPos;

                // For a running target, the aim is led using 80% of its move speed and the
                // projectile's ShootSpeed.
                if (target.UnitState == UnitState.Run)
                {
                    Fix64 speed = target.MoveComponent?.MoveSpeed ?? Fix64.zero;

                    lockPos = ArrowPathUtil.LockDesWithState(skillData.Forward, skillData.Config.ShootSpeed,
                        speed * 0.8f, startPos, lockPos);
                }

                endPos = lockPos;
            }

            return endPos;
        }

        /// <summary>
        /// 飞行物
        /// </summary>
        public Fix64 Shoot(DData releaseData, SubUnit target, out Fix3 endPos, int control = 0)
        {
            // Fills endPos for the caller and returns the flight time to that point.
            Fix3 startPos = GetShootStart(releaseData);

            endPos = GetShootEnd(releaseData, target, startPos);

            return Shoot(releaseData, startPos, endPos, control);
        }

        public Fix64 Shoot(DData releaseData, Fix3 startPos, Fix3 endPos, int control = 0)
        {
            SkillData skillData = releaseData.Query<SkillData>("SkillData");

            // A release's "TempSpeed" overrides the config's ShootSpeed when it is non-zero.
            int shootType = skillData.Config.ShootType;
            Fix64 shootTime = 0;

            Fix64 tempSpeed = releaseData.QueryFix64("TempSpeed");
            if (tempSpeed == Fix64.zero)
            {
                tempSpeed = skillData.Config.ShootSpeed;
            }

            // Shoot type 4 starts the projectile at the end point plus MagicPos instead.
            if (shootType == 4)
            {
                startPos = endPos + skillData.MagicPos;
            }

            // Flight time is rounded up onto the 0.2 step grid: a raw 0.5 gives (int)2.5 + 1 = 3
            // steps = 0.6, and a raw 0.1 gives 0.2.
            shootTime = (int)(BulletFactory.GetShootTime((MoveType)shootType, startPos, endPos, tempSpeed) / 0.2f + 1) * 0.2f;
            return shootTime;
        }

        #endregion

        #region 与技能有关的召唤物动画

        /// <summary>
        /// Signature every Summon_* animation method must have so InvokeSummonAnim can bind it by
        /// name.
        /// </summary>
        private delegate void ExecuteSummonAnim(SkillData skillData, SubUnit unit, Action action);

        /// <summary>
        /// Runs the Summon_* method named by key on this instance. The first use of a key resolves
        /// it by reflection and caches the delegate, or null when no such method exists. For a
        /// missing method an error is logged and action is not invoked, so a summon waiting on it
        /// never finishes loading.
        /// </summary>
        public void InvokeSummonAnim(string key, SkillData skillData, SubUnit unit, Action action)
        {
            lock (m_MethodDict)
            {
                if (!m_MethodDict.ContainsKey(key))
                {
                    string methodName = key;

                    MethodInfo method = m_Type.GetMethod(methodName, CommonUtil.MethodFlag);

                    if (null != method)
                    {
                        // The delegate is bound to this instance. A method with a different
                        // signature makes CreateDelegate throw.
                        Delegate d = Delegate.CreateDelegate(typeof(ExecuteSummonAnim), this, method);
                        m_MethodDict[key] = d;
                    }
                    else
                    {
                        m_MethodDict[key] = null;
                    }
                }

                if (m_MethodDict[key] == null)
                {
                    Log.Error("SkillHelper 召唤物动画 [" + key + "]没有实现");
                }
                else
                {
                    (m_MethodDict[key] as ExecuteSummonAnim).Invoke(skillData, unit, action);
                }
            }
        }

        public void Summon_None(SkillData skillData, SubUnit unit, Action action)
        {
            // Plays the idle clip stored in "Motion_Idle" and completes at once.
            string idle = unit.UnitData.BattleData.QueryString("Motion_Idle");

            unit.SpineBone.Play(idle);

            if (action != null) { action(); }
        }

        public void Summon_Appear(SkillData skillData, SubUnit unit, Action action)
        {
            // Plays Appear once and completes in its callback. The null-conditional there covers a
            // SpineBone that is gone by the time the callback runs.
            unit.SpineBone.Play("Appear", 1, () =>
            {
                unit.SpineBone?.Play("Idle");
                action?.Invoke();
            });
        }

        public void Summon_BSJZ(SkillData skillData, SubUnit unit, Action action)
        {
            // While the caster is still available, the summon is moved 1.2 in front of the
            // caster's x along the summon's facing (caster x 5, facing -1 gives 3.8) before Appear
            // plays.
            Fix3 pos = unit.Position;

            if (skillData.UnitAvailable)
            {
                pos.x = skillData.Position.x + unit.Forward * 1.2f;
                unit.Position = pos;
                unit.RefreshPos();
            }

            unit.SpineBone.Play("Appear", 1, () =>
            {
                unit.SpineBone?.Play("Idle");
                action?.Invoke();
            });
        }

        public void Summon_YCY(SkillData skillData, SubUnit unit, Action action)
        {
            // Same as Summon_BSJZ but with an offset of 1.5.
            Fix3 pos = unit.Position;

            if (skillData.UnitAvailable)
            {
                pos.x = skillData.Position.x + unit.Forward * 1.5f;
                unit.Position = pos;
                unit.RefreshPos();
            }

            unit.SpineBone.Play("Appear", 1, () =>
            {
                unit.SpineBone?.Play("Idle");
                action?.Invoke();
            });
        }

        public void Summon_Scale(SkillData skillData, SubUnit unit, Action action)
        {
            // No animation; completes at once.
            if (action != null) { action(); }
        }

        #endregion

        #region 添加技能

        /// <summary>
        /// Copies a skill's config data so a variant can be edited without touching the stored
        /// config.
        /// </summary>
        private DData PreCreate(int skillId)
        {
            UnitSkillConfig config = UnitSkillConfigCategory.Instance.GetSkill(skillId);
            DData newDb = new DData();
            config.CopyDB(newDb);

            return newDb;
        }

        /// <summary>
        /// Turns edited data into a new config and registers it as a skill of the unit.
        /// </summary>
        private SkillData AfterCreate(SubUnit unit, DData newDb)
        {
            UnitSkillConfig cloneConfig = UnitSkillConfigCategory.Instance.Create(newDb);

            return unit.SkillComponent.AddSkillData(cloneConfig);
        }

        /// <summary>
        /// 添加技能(不可复制被动类型的技能)
        /// </summary>
        public SkillData AddNewSkill(SubUnit unit, int skillId, Action<DData> action)
        {
            // action may edit the copied data before the new config is built.
            DData newDb = PreCreate(skillId);

            if (action != null)
            {
                action.Invoke(newDb);
            }

            return AfterCreate(unit, newDb);
        }

        /// <summary>
        /// 添加技能(不可复制被动类型的技能)
        /// </summary>
        public SkillData AddNewSkillValue(SubUnit unit, int skillId, Fix64 value)
        {
            DData newDb = PreCreate(skillId);
            // Only "Value" differs from the stored config.
            newDb.SetFix64("Value", value);

            return AfterCreate(unit, newDb);
        }

        /// <summary>
        /// 添加技能(不可复制被动类型的技能)
        /// </summary>
        public SkillData AddNewSkillOtherValue(SubUnit unit, int skillId, Fix64 value)
        {
            DData newDb = PreCreate(skillId);
            // Only "OtherValue" differs from the stored config.
            newDb.SetFix64("OtherValue", value);

            return AfterCreate(unit, newDb);
        }

        #endregion

        #region 添加召唤物

        /// <summary>
        /// 寻找生成点
        /// </summary>
        public Fix3 GetSummonPos(SkillData skillData, int summonId, int row, Fix64 offsetX = default)
        {
            // y comes from the row's load height, for land or air by UnitSite. x is the battle
            // limit computed with the inverse of the caster's IsRight and the summon's body width,
            // then shifted by offsetX along the caster's facing.
            UnitConfig summonConfig = UnitConfigCategory.Instance.Get(summonId);
            Fix64 loadY = MapComponent.Instance.GetLoadY(row, summonConfig.UnitSite != 2,
                skillData.BattleField);

            return Fix3.New(skillData.Unit.BattleField.GetBattleLimit(!skillData.Unit.IsRight, false, loadY,
                       (GlobalConstant.DefaultBody + summonConfig.BodyWidth),
                       summonConfig.UnitSite == 1) + offsetX * skillData.Forward,
                loadY);
        }

        public SubUnit LoadSummon(SkillData skillData, int summonId, int row, long releaseID, Fix64 offsetX = default)
        {
            Fix3 birthPos = GetSummonPos(skillData, summonId, row, offsetX);

            return LoadSummonEx(skillData, summonId, birthPos, releaseID);
        }

        public int GetSummonLv(SkillData skillData)
        {
            // Summons take the caster's level, except that an enemy boss in a battle with a
            // positive EnemyLv uses that level.
            int level = skillData.Unit.UnitData.Level;
            //boss召唤小怪
            if (skillData.Unit.IsEnemy && skillData.Unit.UnitData.IsBoss)
            {
                NormalBattleField battle = skillData.BattleField as NormalBattleField;

                if (battle != null && battle.EnemyLv > 0)
                {
                    level = battle.EnemyLv;
                }
                else
                {
                    MultiplePveBattleField battle2 = skillData.BattleField as MultiplePveBattleField;

                    if (battle2 != null && battle2.EnemyLv > 0)
                    {
                        level = battle2.EnemyLv;
                    }
                }
            }

            return level;
        }

        public SubUnit AfterCreateSummonData(SkillData skillData, long releaseID, Fix3 birthPos, UnitData summonData, string animName = null,
            string idleAnime = "Idle", bool ignoreLand = false)
        {
            // A land summon born more than 0.3 above ground, unless ignoreLand is set, is moved
            // down to row 5's height and pulled back within its side's battle limit.
            if (summonData.IsLand && !ignoreLand)
            {
                Fix64 groundY = MapComponent.Instance.GetLoadY(9,
                    summonData.RefData.UnitSite != 2, skillData.BattleField);

                if (birthPos.y > groundY + 0.3f)
                {
                    birthPos.y = MapComponent.Instance.GetLoadY(5, true, summonData.BattleField);
                    Fix64 tempPropX = skillData.Unit.BattleField.GetBattleLimit(!summonData.IsRight, false,
                        birthPos.y, (GlobalConstant.DefaultBody + summonData.RefData.BodyWidth),
                        summonData.IsLand);

                    // Enemy summons may not start beyond that limit toward +x, allied summons not
                    // toward -x.
                    if ((summonData.IsEnemy && birthPos.x > tempPropX) ||
                        (!summonData.IsEnemy && birthPos.x < tempPropX))
                    {
                        birthPos.x = tempPropX;
                    }
                }
            }

            SubUnit newSummon = UnitFactory.CreateSummon(summonData, birthPos);

            OnLoadSummon(skillData, newSummon, releaseID, true, animName, idleAnime);

            return newSummon;
        }

        public SubUnit LoadSummonEx(SkillData skillData, int summonId, Fix3 birthPos, long releaseID)
        {
            int level = GetSummonLv(skillData);

            UnitData summonData = CreateSummonData(summonId, level, skillData.Config,
                skillData.Unit.UnitData, releaseID);

            return AfterCreateSummonData(skillData, releaseID, birthPos, summonData);
        }

        /// <summary>
        /// Registers a new summon and plays its entry animation, holding a reference on the release
        /// until the animation's completion action runs. The action finishes setup, or removes the
        /// unit if the battle or release ended meanwhile.
        /// </summary>
        public void OnLoadSummon(SkillData skillData, SubUnit unit, long releaseID, bool addBuff = true,
            string animName = null,
            string idleAnime = "Idle")
        {
            if (string.IsNullOrEmpty(animName))
            {
                // No name falls back to the config's SummonAnim, or "0" without a config.
                animName = skillData.Config == null ? "0" : skillData.Config.SummonAnim;
            }

            BaseBattleField battleField = skillData.BattleField;
            // RefRetain keeps the release alive during the animation; the matching RefRelease is
            // the last step of a successful setup.
            battleField.SkillRelease.RefRetain(releaseID);

            long unitId = unit.Id;
            // InSummonUnit lists summons still in their entry animation; the id is removed once
            // setup finishes.
            skillData.InSummonUnit?.Add(unitId);

            Action action = () =>
            {
                bool isAvai = battleField.InBattle;

                if (isAvai)
                {
                    isAvai = !battleField.UnAvailableSkill(releaseID);
                }

                if (isAvai)
                {
                    DData releaseData = battleField.SkillRelease.Get(releaseID);

                    // 召唤
                    int type = unit.BattleData.QueryInt("SummonType");

                    // Units whose race value is below 998 get attack, path and move components.
                    if ((int)unit.RefData.UnitRace < 998)
                    {
                        unit.Logic.AddComponent<AttackComponent>();
                        unit.Logic.AddComponent<UnitPathComponent>();
                        unit.Logic.AddComponent<UnitMoveComponent>();
                    }

                    unit.OnInited();

                    // Publishes "AfterSummon" and "BattleCheckAfterSummon" and fires the
                    // AfterSummon trigger on the caster before buffs are applied.
                    unit.BattleField.MsgManager.Publish<long, SubUnit>("AfterSummon", releaseID, unit);

                    // 召唤
                    skillData.Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.AfterSummon, unit);

                    //召唤怪物也加入绑定属性buff，后续召唤的时候收集怪物技能用
                    unit.BattleField.MsgManager.Publish<SkillData, SubUnit>("BattleCheckAfterSummon", skillData, unit);

                    // 添加BUFF
                    if (addBuff && skillData.Config.SkillType == SkillType.Summon)
                    {
                        AddBuff(skillData, unit, true, releaseID, false, true);
                    }

                    if (unit.IsEnemy)
                    {
                        if (!unit.UnitData.IsInvincible &&
                            !MapComponent.IsPlayerBattle(unit.BattleType))
                        {
                            // Enemy summons count toward the enemy total only when the release has
                            // no "UpdateHp" entry; this part is skipped for invincible units and
                            // player battles.
                            if (!releaseData.ContainsKey("UpdateHp"))
                            {
                                unit.BattleField.MsgManager.Publish<int, long>("AddNewEnemy",
                                    unit.UnitData.Hp, unit.Id);
                            }

                            if (unit.UnitData.IsMonster)
                            {
                                unit.BattleField.MsgManager.Publish<int, int>("MonsterAppear",
                                    unit.UnitData.UnitId, unit.UnitData.Level);
                            }
                        }
                    }

                    // 傀儡 死亡即消失
                    if (type == 201)
                    {
                        // Summon type 201 is force-killed when its master dies.
                        skillData.Unit.OnDead += () => { unit.ForceDead(0, releaseID); };
                    }

                    unit.ReleaseCanSelect();

                    unit.OnBattleUpdate();

                    skillData.InSummonUnit?.Remove(unit.Id);

                    battleField.SkillRelease.RefRelease(releaseID);
                }
                else
                {
                    battleField.BattleUnit?.RemoveBattleUnit(unitId);
                }
            };

            if (!string.IsNullOrEmpty(animName))
            {
                // "0" means no entry animation: idle plays and setup runs at once. A "Summon_"
                // prefix dispatches to a method through InvokeSummonAnim, and any other name is
                // played once as a clip.
                if ("0".Equals(animName))
                {
                    unit.SpineBone?.Play(idleAnime);
                    action();
                }
                else if (animName.StartsWith("Summon_", StringComparison.Ordinal))
                {
                    InvokeSummonAnim(animName, skillData, unit, action);
                }
                else
                {
                    unit.SpineBone.Play(animName, 1, () =>
                    {
                        unit.SpineBone?.Play(idleAnime);
                        action?.Invoke();
                    });
                }
            }
            else
            {
                // With an empty name, the unit's own summon animation plays, or setup runs at once
                // when there is no SpineBone.
                if (unit.SpineBone != null)
                {
                    unit.SpineBone.PlaySummon(true, () =>
                    {
                        unit.SpineBone?.Play(idleAnime);
                        action?.Invoke();
                    });
                }
                else
                {
                    unit.SpineBone?.Play(idleAnime);
                    action();
                }
            }
        }

        public UnitData CreateSummonData(int summonId, int level, UnitSkillConfig skillConfig,
            UnitData masterData, long releaseID = 0)
        {
            // Creates the base summon data for the master's team, then applies the skill's stat
            // rules.
            UnitData summonData = masterData.BattleField.BattleUnit.CreateSummon(masterData.TeamData, summonId, level);

            return CreateSummonData(summonData, skillConfig, masterData, releaseID);
        }

        public UnitData CreateSummonData(UnitData summonData, UnitSkillConfig skillConfig,
            UnitData masterData, long releaseID = 0)
        {
            // Derives summon stats from the master and the skill config, sets the master link and
            // lifetime, and refreshes the data. Attribute copying from the master happens only for
            // some sub types.
            CopyMasterAttr(summonData, masterData, skillConfig.SkillSubType);

            summonData.PriorityTeamNo = masterData.PriorityTeamNo;
            summonData.UnitAi = masterData.UnitAi;
            summonData.IsSummon = true;
            summonData.BattleData.AtkCount = masterData.AtkCount;
            summonData.MasterID = masterData.Id;
            summonData.MasterSkill = skillConfig.MainID;

            Fix64 percent;
            // 存在配置 以配置为准
            bool hasConfig = skillConfig.SkillSubType != SkillSubType.Summon_Config;

            // Attack: DamagePercent passed through GetDamagePercent (which consumes once-only
            // buffs), plus SummonDamageEx × 100, plus SummonStrengthen in battle types above PVE,
            // over 100, times the main-skill effect. For example, 80 with a 0.25 bonus gives 100,
            // plus 10 gives 110, so 1.1; with master physical attack 200, Atn is 220.
            if (skillConfig.DamagePercent > 0)
            {
                percent = skillConfig.DamagePercent;
                percent = GetDamagePercent(skillConfig, masterData, percent);
                percent += masterData.UnitAttr.Get("SummonDamageEx") * 100;
                if (masterData.BattleField != null && masterData.BattleField.BattleType > BattleType.PVE)
                {
                    percent += masterData.SummonStrengthen;
                }
                percent /= Fix64.hundred;
                percent *= GetEffectValue(summonData.BattleField, releaseID);
                
                int atn = (int)(masterData.GetAttack(AtkType.PhysicsAtk) * percent);
                int apn = (int)(masterData.GetAttack(AtkType.MagicAtk) * percent);
                
                // Physical summons get Atn, magic summons Int, and any other attack type gets
                // both.
                if (summonData.AtkType == AtkType.PhysicsAtk)
                {
                    summonData.BattleData.SetSpecialAttr("Atn", atn);
                }
                else if (summonData.AtkType == AtkType.MagicAtk)
                {
                    summonData.BattleData.SetSpecialAttr("Int", apn);
                }
                else
                {
                    summonData.BattleData.SetSpecialAttr("Atn", atn);
                    summonData.BattleData.SetSpecialAttr("Int", apn);
                }
            }

            percent = skillConfig.SummonHpPercent;
            
            // Without SkillConfig HP percent, hasConfig falls back to the summon config's Hp field
            // as a percent. HP is master HP × percent / 100, e.g. 5000 × 40 / 100 = 2000.
            if (percent == 0 && hasConfig)
            {
                percent = summonData.RefData.Hp;
            }

            if (percent > 0)
            {
                summonData.BattleData.SetSpecialAttr("Hp", (int)(masterData.Hp * percent / 100));
            }

            SetSummonAttr(summonData, "Def", masterData, skillConfig);
            SetSummonAttr(summonData, "Res", masterData, skillConfig);
            SetSummonAttr(summonData, "Crit", masterData, skillConfig);
            SetSummonAttr(summonData, "CritDamage", masterData, skillConfig);
            SetSummonAttr(summonData, "AtkSpeed", masterData, skillConfig);
            SetSummonAttr(summonData, "HitValue", masterData, skillConfig);
            SetSummonAttr(summonData, "DodgeValue", masterData, skillConfig);

            // Air and land damage bonuses go into attribute group 30, the same group
            // CopyMasterAttr writes into.
            AttrGroup group = summonData.Groups.GetGroup(30);
            group.AddAttr("SummonAirDamage", masterData.UnitAttr.Get("SummonAirDamage"));
            group.AddAttr("SummonLandDamage", masterData.UnitAttr.Get("SummonLandDamage"));

            summonData.BattleData.SetOther("SummonType", (int)skillConfig.SkillSubType);

            switch (skillConfig.SkillSubType)
            {
                case SkillSubType.Summon_Invincible: summonData.Invincible = true; break;
                case SkillSubType.Summon_Invincible2: summonData.Invincible = true; break;
                default:

                    // Lifetime is SummonTime + SkillUp × SummonGrowTime, capped by
                    // SummonLimitTime, then, if positive, extended by the master's SummonTime and
                    // scaled by GetExSummonTime. For example, 10 + 2 × 1 = 12, capped to 11, plus
                    // 2 gives 13, and × 1.2 gives 15.6. Invincible sub types skip this.
                    Fix64 lifeTime = skillConfig.SummonTime + masterData.SkillUp * skillConfig.SummonGrowTime;

                    if (skillConfig.SummonLimitTime > 0 && (Fix64)lifeTime.flt_value > skillConfig.SummonLimitTime)
                    {
                        lifeTime = skillConfig.SummonLimitTime;
                    }

                    if (lifeTime > 0)
                    {
                        lifeTime += masterData.SummonTime;

                        if (GlobalConstant.PrintBattleLog)
                        {
                            summonData.BattleField.BattleInfo.AddLog(
                                $"召唤物[{UnitHelper.Instance.GetName(summonData.UnitId)}] 存活时间：{lifeTime}",
                                summonData.IsEnemy);
                        }

                        lifeTime *= GetExSummonTime(summonData.BattleField, releaseID);
                    }

                    summonData.UnitAttr.Refresh("LifeTime", PropertyValue.Create(lifeTime));

                    break;
            }

            // Battle types above PVE publish "AfterSummonData" with the skill id, summon id and
            // release id.
            if (summonData.TeamData.BattleType > BattleType.PVE)
            {
                summonData.BattleField.MsgManager.Publish("AfterSummonData", skillConfig.Id, summonData.Id, releaseID);
            }

            // Runs after every special attribute is set so derived values pick them up.
            summonData.RefreshDynamic();
            return summonData;
        }

        /// <summary>
        /// Variant that takes its numbers from a DData under "Summon*" keys instead of typed config
        /// fields. Attack uses the master's single Attack value for both Atn and Int.
        /// </summary>
        public UnitData CreateSummonData(UnitData summonData, UnitSkillConfig skillConfig,
            UnitData masterData, SkillSubType subType, DData data, long releaseID = 0)
        {
            CopyMasterAttr(summonData, masterData, subType);

            summonData.PriorityTeamNo = masterData.PriorityTeamNo;
            summonData.UnitAi = masterData.UnitAi;
            summonData.IsSummon = true;
            summonData.BattleData.AtkCount = masterData.AtkCount;
            summonData.MasterID = masterData.Id;
            summonData.MasterSkill = skillConfig.MainID;

            // The damage percent is scaled by the release's "SkillDamage" while the release is
            // available, then gets the same SummonDamageEx, SummonStrengthen, /100 and effect
            // steps as the config overload.
            Fix64 percent = GetSummonAttrPercent(summonData, "SummonDamage", data, subType);

            if (percent > 0)
            {
                Fix64 temp = percent;

                if (!summonData.BattleField.UnAvailableSkill(releaseID))
                {
                    DData releaseData = summonData.BattleField.SkillRelease.Get(releaseID);
                
                    temp *= releaseData.QueryFix64("SkillDamage");
                }
                
                temp += masterData.UnitAttr.Get("SummonDamageEx") * 100;
                if (masterData.BattleField != null && masterData.BattleField.BattleType > BattleType.PVE)
                {
                    temp += masterData.SummonStrengthen;
                }
                temp /= Fix64.hundred;
                temp *= GetEffectValue(summonData.BattleField, releaseID);
            
                int num = (int)(masterData.Attack * temp);

                if (summonData.AtkType == AtkType.PhysicsAtk)
                {
                    summonData.BattleData.SetSpecialAttr("Atn", num);
                }
                else if (summonData.AtkType == AtkType.MagicAtk)
                {
                    summonData.BattleData.SetSpecialAttr("Int", num);
                }
                else
                {
                    summonData.BattleData.SetSpecialAttr("Atn", num);
                    summonData.BattleData.SetSpecialAttr("Int", num);
                }
            }

            SetSummonAttr(summonData, "SummonHpPercent", "Hp", masterData, data, subType);
            SetSummonAttr(summonData, "SummonDefPercent", "Def", masterData, data, subType);
            SetSummonAttr(summonData, "SummonResPercent", "Res", masterData, data, subType);
            SetSummonAttr(summonData, "SummonCrit", "Crit", masterData, data, subType);
            SetSummonAttr(summonData, "SummonCritDamage", "CritDamage", masterData, data, subType);
            SetSummonAttr(summonData, "SummonAtkSpeed", "AtkSpeed", masterData, data, subType);
            SetSummonAttr(summonData, "SummonHit", "HitValue", masterData, data, subType);
            SetSummonAttr(summonData, "SummonDodge", "DodgeValue", masterData, data, subType);
            
            //暂时使用皮肤来控制的替换模型，如果以后皮肤影响到战斗逻辑就不能用这个Hotfix的方式了
            if (releaseID == 0)
            {
                List<string> skinIds = skillConfig.Other.QueryStringList("SummonSkins");
                if (skinIds != null)
                {
                    string masterSkinId = masterData.GetSyncSkin(skinIds);
                    if (masterSkinId != null)
                    {
                        List<string> smallModels = skillConfig.Other.QueryStringList("SummonSkinModels");
                        if (smallModels != null)
                        {
                            int index = skinIds.IndexOf(masterSkinId);
                            if (index >= 0 && smallModels.Count > index)
                            {
                                masterSkinId = smallModels[index];
                            }
                        }
                        summonData.DisplayCfg.RefreshConfigModel(masterSkinId);
                    }
                }
            }
            
            AttrGroup group = summonData.Groups.GetGroup(30);
            group.AddAttr("SummonAirDamage", masterData.UnitAttr.Get("SummonAirDamage"));
            group.AddAttr("SummonLandDamage", masterData.UnitAttr.Get("SummonLandDamage"));

            summonData.BattleData.SetOther("SummonType", (int)subType);

            switch (subType)
            {
                case SkillSubType.Summon_Invincible: summonData.Invincible = true; break;
                case SkillSubType.Summon_Invincible2: summonData.Invincible = true; break;
                default:
                    // Lifetime is read from the data's "SummonTime". When positive it is extended
                    // by the master's SummonTime and scaled by GetExSummonTime; it is not capped
                    // in this overload.
                    Fix64 lifeTime = data.QueryFix64("SummonTime");

                    if (lifeTime > 0)
                    {
                        lifeTime += masterData.SummonTime;

                        lifeTime *= GetExSummonTime(summonData.BattleField, releaseID);

                        if (GlobalConstant.PrintBattleLog)
                        {
                            summonData.BattleField.BattleInfo.AddLog(
                                $"召唤物[{UnitHelper.Instance.GetName(summonData.UnitId)}] 存活时间：{lifeTime}",
                                summonData.IsEnemy);
                        }
                    }

                    if (data.QueryBoolean("NoLifeHp"))
                    {
                        summonData.BattleData.SetBoolean("NoLifeHp", true);
                    }

                    summonData.UnitAttr.Refresh("LifeTime", PropertyValue.Create(lifeTime));
                    break;
            }

            if (summonData.TeamData.BattleType > BattleType.PVE)
            {
                summonData.BattleField.MsgManager.Publish("AfterSummonData", skillConfig.Id, summonData.Id,
                    releaseID);
            }

            summonData.RefreshDynamic();
            return summonData;
        }


        /// <summary>
        /// Only the Summon_Config and Summon_Invincible sub types copy the master's base values of
        /// every SummonBindAttrs attribute into the summon's group 30.
        /// </summary>
        private void CopyMasterAttr(UnitData summonData, UnitData masterData, SkillSubType subType)
        {
            switch (subType)
            {
                case SkillSubType.Summon_Config:
                case SkillSubType.Summon_Invincible:

                    AttrConfig.SummonBindAttrs.Foreach((attrKey) =>
                    {
                        BaseAttr attr = masterData.UnitAttr.GetBaseAttr(attrKey);

                        if (attr != null)
                        {
                            summonData.Groups.SetGroupValue(30, attrKey, attr.Value, true);
                        }
                    });

                    break;
            }
        }

        /// <summary>
        /// 召唤物属性百分比计算
        /// </summary>
        public void SetSummonAttr(UnitData summonData, string attrType, UnitData masterData,
            UnitSkillConfig skillConfig)
        {
            // Sets one summon stat to master stat × percent / 100. Hp, Def and Res are truncated
            // to integers, e.g. Def 153 at 30% gives 45. A non-positive percent leaves the stat
            // alone.
            Fix64 percent = GetSummonAttrPercent(summonData, attrType, skillConfig);

            if (percent > Fix64.zero)
            {
                Fix64 attrValue = masterData.GetAttrValue(attrType) * percent / Fix64.hundred;

                if (attrType == "Hp" || attrType == "Def" || attrType == "Res")
                {
                    attrValue = attrValue.int_value;
                }

                summonData.BattleData.SetSpecialAttr(attrType, attrValue, false);
            }
        }

        public Fix64 GetSummonAttrPercent(UnitData summonData, string attrType, UnitSkillConfig skillConfig)
        {
            // A positive "Summon"+attr value in Other wins and is resolved with GetRealValue.
            // Otherwise non-Config sub types use the summon config's own value. For Summon_Config
            // without a key, the non-positive result makes SetSummonAttr skip the stat.
            Fix64 p = skillConfig.Other.QueryFix64("Summon" + attrType);

            if (p > Fix64.zero) // 存在配置 以配置为准
            {
                p = UnitHelper.Instance.GetRealValue(summonData, p, skillConfig, false);
            }
            else if (skillConfig.SkillSubType != SkillSubType.Summon_Config)
            {
                p = summonData.RefData.GetValue(attrType);
            }

            return p;
        }

        public void SetSummonAttr(UnitData summonData, string summonAttrType,
            string attrType, UnitData masterData, DData data, SkillSubType summonType)
        {
            // Same rule as the config overload, except that Hp, Def and Res also add
            // SummonStrengthen and the master's summon extra percent in battle types above PVE.
            Fix64 percent = GetSummonAttrPercent(summonData, summonAttrType, data, summonType);

            if (percent > Fix64.zero)
            {
                if (attrType == "Hp" || attrType == "Def" || attrType == "Res")
                {
                    if (masterData.BattleField != null && masterData.BattleField.BattleType > BattleType.PVE)
                    {
                        percent += masterData.SummonStrengthen;
                        Fix64 pct = masterData.GetSummonExAttrValue(attrType);
                        percent += pct;
                    }
                }
                Fix64 attrValue = masterData.GetAttrValue(attrType) * percent / Fix64.hundred;

                if (attrType == "Hp" || attrType == "Def" || attrType == "Res")
                {
                    attrValue = attrValue.int_value;
                }

                summonData.BattleData.SetSpecialAttr(attrType, attrValue, false);
            }
        }

        public Fix64 GetSummonAttrPercent(UnitData summonData, string attrType, DData data,
            SkillSubType summonType)
        {
            // An empty key yields zero. A positive data value is resolved with GetRealValue;
            // otherwise non-Config sub types look up the summon config under the same key.
            Fix64 p = string.IsNullOrEmpty(attrType) ? Fix64.zero : data.QueryFix64(attrType);

            if (p > Fix64.zero) // 存在配置 以配置为准
            {
                p = UnitHelper.Instance.GetRealValue(summonData, p, null);
            }
            else if (summonType != SkillSubType.Summon_Config)
            {
                p = summonData.RefData.GetValue(attrType);
            }

            return p;
        }

        #endregion

        #region 技能移动

        /// <summary>
        /// Release-based counterpart of the tree MoveUpdateAction. Settings come from the config
        /// and release data, and the widening uses the skill's fixed facing instead of the actual
        /// move direction.
        /// </summary>
        public void MoveUpdateAction(BaseBattleField battleField, long releaseID, SubUnit target,
            Dictionary<long, Fix64> updateDict, Fix64 height = default)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");

            if (IsEnemyDisable(skillData, target, releaseID)) { return; }

            // Same repeat-hit gating as the tree version, using the config's CheckTime. There is
            // no cap on how many different targets can be hit.
            if (updateDict.ContainsKey(target.Id))
            {
                if (skillData.Config.CheckTime > Fix64.zero)
                {
                    updateDict[target.Id] += 0.2f;

                    if (updateDict[target.Id] >= skillData.Config.CheckTime)
                    {
                        updateDict[target.Id] = Fix64.zero;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            Fix3 movePos = releaseData.QueryFix3("MovePos");
            Fix3 lastPos = releaseData.QueryFix3("LastMovePos");
            bool condition = true;
            Fix64 checkH = skillData.Other.QueryFix64("MoveCheckH");

            if (checkH > Fix64.zero && !target.IsCastle && !target.IsCastleTarget)
            {
                condition = Fix64.Abs(target.Position.y - movePos.y) <= checkH;
            }

            if (condition)
            {
                Fix3 tempLastPos = lastPos;
                Fix3 tempNowPos = movePos;
                Fix64 weight = skillData.Other.QueryFix64("MoveCheckW") * skillData.Forward;

                if (weight != Fix64.zero)
                {
                    tempLastPos.x -= weight;
                    tempNowPos.x += weight;
                }

                condition = target.CheckTriggerLine(tempLastPos, tempNowPos, false);
            }

            if (condition)
            {
                BeforeUnitAttacked(skillData, target);
                if (target.CantSelected) { return; }

                updateDict[target.Id] = Fix64.zero;
                // "MoveDamage" on the release is the damage base; when it is positive, the hit
                // effect, crit, extra damage and kill handling apply.
                Fix64 damage = releaseData.QueryFix64("MoveDamage");

                if (damage > 0)
                {
                    if (!string.IsNullOrEmpty(skillData.Config.HitMagic))
                    {
                        EffectFactory.Create(skillData.Config.HitMagic, target.Position, battleField);
                    }

                    bool isCrit = GetIsCrit(skillData, target, releaseID);
                    int resDamage = target.Damage(
                        skillData.Unit.GetDamage(target.Id, damage * GetExtDamage(skillData, target, releaseID), isCrit, releaseID),
                        isCrit, skillData.Unit.Id, releaseID);

                    // A killing hit sets "KillTarget" on the release and fires the Kill trigger.
                    if (resDamage > 0 && target.IsDie)
                    {
                        releaseData.SetBoolean("KillTarget", true);
                        skillData.SkillComponent.OnTriggerSkill(RefTriggerType.Kill, releaseID, target);
                    }

                    skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.UpdateTarget, releaseID, target);
                    skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, target);
                }

                bool isBack = releaseData.QueryBoolean("MoveBack");
                int backBuff = skillData.Other.QueryInt("BackBuff");

                // On the return leg, a positive "BackBuff" id replaces the skill's normal area
                // buffs.
                if (isBack && backBuff > 0)
                {
                    target.BuffComponent?.AddBuff(backBuff, skillData.Unit, true);
                }
                else
                {
                    AddBuff(skillData, target, true, releaseID, false, true);
                }

                if (skillData.HitBackDist > Fix64.zero && !target.IsDie)
                {
                    // Knockback points away from the skill along x: a target at or right of the
                    // skill position is pushed toward +x.
                    target.MoveComponent?.PlayHitBack(skillData.HitBackDist,
                        skillData.Position.x <= target.Position.x ? 1 : -1, skillData.UnitIID);
                }
            }
        }

        /// <summary>
        /// Release-based counterpart of the tree DoMoveTask, driven by config fields. Move_Back
        /// turns round halfway, Move_Stay holds afterwards, and relative skills are released at the
        /// final position before "MoveDown" is set.
        /// </summary>
        public async ETTask DoMoveTask(BaseBattleField battleField, long releaseID, Action backAction = null, SubUnit unit = null)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            await battleField.FrameTimer.WaitAsync(1);

            if (battleField.UnAvailableSkill(releaseID)) { return; }

            Fix3 movePos = releaseData.QueryFix3("MovePos");
            Action<Fix3, bool> action = releaseData.Query("MoveAction") as Action<Fix3, bool>;
            bool isBack = skillData.Config.SkillSubType == SkillSubType.Move_Back;
            Fix64 speed = Fix64.zero;
            Fix64 passtime = Fix64.zero;
            int forward = skillData.Forward;
            Fix64 skillTime = skillData.LastTime;
            Fix3 startPos = movePos;
            Fix3 chgPos = Fix3.zero;

            if (skillData.Area > 0)
            {
                chgPos = Fix3.New(forward * skillData.Area, Fix64.zero);

                // Here MoveSpeed takes priority over LastTime: area 6 with MoveSpeed 3 lasts 2
                // even if LastTime is 5. Without either, the distance is dropped.
                if (skillData.Config.MoveSpeed > 0)
                {
                    speed = skillData.Config.MoveSpeed;
                    skillTime = skillData.Area / speed;
                }
                else if (skillTime > 0)
                {
                    speed = skillData.Area / skillTime;
                }
                else
                {
                    chgPos = Fix3.zero;
                }
            }

            Fix64 lastTime = skillTime * (isBack ? 2 : 1);
            bool checkRange = unit != null;
            Fix64 leftLimit = Fix64.zero;
            Fix64 rightLimit = Fix64.zero;

            if (checkRange)
            {
                leftLimit = unit.LeftLimit;
                rightLimit = unit.RightLimit;
            }

            bool goForward = isBack;

            while (!battleField.UnAvailableSkill(releaseID))
            {
                Fix64 time = 0.2f;

                passtime += time;

                if (goForward && passtime >= skillTime)
                {
                    passtime = skillTime;
                }

                releaseData.Set("LastMovePos", movePos);

                Fix64 curX;

                if (chgPos.x != Fix64.zero)
                {
                    Fix64 period = passtime / skillTime;

                    if (isBack && !goForward)
                    {
                        period -= 1;
                    }

                    period = Fix64.Min(Fix64.one, period);
                    curX = startPos.x + chgPos.x * period;

                    if (checkRange)
                    {
                        if ((forward < 0 && curX < leftLimit) || (forward > 0 && curX > rightLimit))
                        {
                            curX = Fix64.Clamp(curX, leftLimit, rightLimit);
                            // Leaving a unit limit ends the current leg by jumping passtime to its
                            // end.
                            passtime = goForward ? skillTime : lastTime;
                        }
                    }

                    movePos.x = curX;
                }
                else
                {
                    // Without an area, speed is recomputed from the base each step rather than
                    // accumulated: MoveSpeed + passtime × AMoveSpeed.
                    speed = skillData.Config.MoveSpeed + passtime * skillData.Config.AMoveSpeed;
                    curX = movePos.x + speed * time * forward;
                    movePos.x = curX;
                }

                releaseData.Set("MovePos", movePos);

                if (unit != null)
                {
                    unit.RefreshBefore(movePos, null);
                }

                bool isDone = goForward && passtime >= skillTime;

                if (isDone)
                {
                    goForward = false;
                    releaseData.SetBoolean("MoveBack", true);

                    if (unit != null)
                    {
                        unit.SetFlipX(!unit.FlipX);
                    }

                    forward = -forward;
                    // The return leg starts at the planned far end, not at the clamped position.
                    startPos += chgPos;
                    chgPos = Fix3.New(forward * skillData.Area, Fix64.zero);
                    backAction?.Invoke();
                }

                action?.Invoke(movePos, isDone);

                bool isWait = await battleField.FrameTimer.WaitAsync(1);

                // The bound here is a flat 30 on x, without the battlefield's MoveX.
                if (!isWait || Fix64.Abs(curX) > 30) { break; }

                if (lastTime > 0 && passtime >= lastTime) { break; }
            }

            if (!battleField.UnAvailableSkill(releaseID) && skillData.Config.SkillSubType == SkillSubType.Move_Stay)
            {
                releaseData.Set("LastMovePos", movePos);
                // Move_Stay holds for the config's SummonTime.
                await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.Config.SummonTime));
            }

            if (!battleField.UnAvailableSkill(releaseID))
            {
                skillData.ReleaseRelativSkill(releaseID, movePos, true);
                skillData.ReleaseRelativSkill2(releaseID, movePos, true);
            }

            // Set even when the release ended during the move, so waiters on this flag are
            // released.
            releaseData.SetBoolean("MoveDown", true);
        }

        #endregion

        #region 技能释放

        /// <summary>
        /// Called from Awake; creates the delegate cache that InvokeSummonAnim locks on.
        /// </summary>
        private void InitMethod()
        {
            m_Type = typeof(SkillHelper);
            m_MethodDict = new Dictionary<string, Delegate>();
        }

        protected override void OnDisposed()
        {
            // The cache is cleared and nulled after base disposal, so InvokeSummonAnim cannot be
            // used after disposal.
            base.OnDisposed();
            m_MethodDict?.Clear();
            m_MethodDict = null;
        }

        /// <summary>
        /// Opens a skill release: on wave 1 it plays the cast animation while holding a release
        /// reference, waits out the animation time, then publishes the release event. It stops
        /// early if the wait fails or the release ends.
        /// </summary>
        public async ETTask PreSkill(BaseBattleField battleField, long releaseID)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            int wave = releaseData.QueryInt("Wave");
            Fix64 animTime = skillData.SkillAnimTime;

            if (skillData.CanPlaySkillAnim && wave == 1)
            {
                skillData.BattleField.SkillRelease.RefRetain(releaseID);

                // AttackAnim 0 means the standard Skill state. Values of 100 and above are written
                // as a temporary "Motion_Skill" name (the state's enum name, or its number if
                // undefined) and played through the Skill state, then cleared in the callback.
                UnitState state = skillData.Config.AttackAnim == 0
                    ? UnitState.Skill
                    : (UnitState)skillData.Config.AttackAnim;
                bool isTempAnim = (int)state >= 100;

                if (isTempAnim)
                {
                    skillData.Unit.BattleData.SetOther("Motion_Skill", state.ToString());
                    state = UnitState.Skill;
                }

                skillData.Unit.SetUnitState(state, () =>
                {
                    if (battleField.UnAvailableSkill(releaseID)) { return; }

                    if (isTempAnim)
                    {
                        skillData.Unit.BattleData.SetOther("Motion_Skill", string.Empty);
                    }

                    // Unless "HoldAnim" is set, the unit returns to Idle when the animation
                    // finishes.
                    if (!skillData.Other.QueryBoolean("HoldAnim"))
                    {
                        skillData.Unit.SetUnitState(UnitState.Idle, null, true, 1f);
                    }

                    skillData.BattleField.SkillRelease.RefRelease(releaseID);
                }, true, 1f);
            }

            // Animation times of 0.05 or less are not waited for.
            if (animTime > (Fix64)0.05)
            {
                if (!await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(animTime))) { return; }

                if (battleField.UnAvailableSkill(releaseID)) { return; }
            }

            // Main skills publish "OnReleaseSkill"; otherwise castle units publish
            // "OnReleaseShapeSkill".
            if (skillData.IsMainSkill)
            {
                skillData.BattleField.MsgManager.Publish<long>("OnReleaseSkill", releaseID);
            }
            else if (skillData.Unit.UnitData.IsCastle)
            {
                skillData.BattleField.MsgManager.Publish<long>("OnReleaseShapeSkill", releaseID);
            }
        }

        public void PlayReleaseView(SkillData skillData)
        {
        }

        public bool GetIsCrit(SkillData skillData, SubUnit target, long releaseID)
        {
            if (skillData.Unit?.UnitData == null) { return false; }

            // Without a caster or its unit data there is no crit.
            return GetIsCrit(skillData.Unit, skillData.Config, target, releaseID);
        }

        public bool GetIsCrit(SubUnit fromUnit, UnitSkillConfig skillConfig, SubUnit target, long releaseID)
        {
            if (target == null || target.IsDie) { return false; }

            bool isCrit = false;

            // The skill's own crit chance is rolled first, out of 100 on the battle's shared
            // FightRandom. SkillCrit 25 hits on rolls 0 to 24. The roll draws a value only when
            // SkillCrit is positive.
            if (skillConfig.SkillCrit > 0)
            {
                isCrit = target.BattleField.BattleInfo.FightRandom.Next(100) < skillConfig.SkillCrit;
            }

            if (!isCrit)
            {
                // If the skill roll fails, the caster's normal crit check decides.
                isCrit = fromUnit.GetIsCrit(target.Id, releaseID);
            }

            return isCrit;
        }

        /// <summary>
        /// 获取额外伤害
        /// </summary>
        public Fix64 GetExtDamage(SkillData skillData, SubUnit target, long releaseID)
        {
            if (target == null || target.IsDie) { return Fix64.one; }

            BaseBattleField battleField = skillData.BattleField;

            if (battleField.UnAvailableSkill(releaseID)) { return Fix64.one; }

            // A hit is measured against its main release, so SameSkillDec marks are shared by all
            // sub-releases of one cast.
            long mainId = battleField.SkillRelease.Get(releaseID).QueryLong("MainIID");

            if (battleField.UnAvailableSkill(mainId)) { return Fix64.one; }

            DData mainData = battleField.SkillRelease.Get(mainId);
            Fix64 percent = Fix64.one;

            if (skillData.Config.SkillType != SkillType.Shoot && skillData.Config.DeepToLowHp > 0 &&
                target.LifeComponent != null && target.HpPercent <= (skillData.Config.DeepToLowHp / 100f))
            {
                percent += skillData.Config.DeepToLowHpValue / 100f;
            }

            if (target.UnitData.Site == 2 && skillData.Config.AirDamagePercent > 0)
            {
                percent += skillData.Config.AirDamagePercent / 100f;
            }

            if (target.UnitData.IsCastle && skillData.Config.CastleDamagePercent > 0)
            {
                percent += skillData.Config.CastleDamagePercent / 100f;
            }

            if (target.IsLord)
            {
                percent += skillData.Unit.UnitData.LordSkillDamage;
            }

            if (target.IsSummon)
            {
                percent += skillData.GetOtherValue("SummonTargetDamage", true);
            }

            if (target.IsBoss)
            {
                percent += skillData.GetOtherValue("BossTargetDamage", true);
            }

            percent += GetEffectValue(skillData.BattleField, releaseID, target) - Fix64.one;

            List<long> buffList = skillData.Unit.BuffComponent?.GetBuffList(BuffType.SkillTargetExtDamage);

            if (buffList != null)
            {
                for (int i = 0; i < buffList.Count; i++)
                {
                    BuffData buffData = skillData.Unit?.BuffComponent?.GetBuff(buffList[i]);

                    if (buffData == null || !buffData.IsActive) { continue; }

                    Fix64 limitPerHp = buffData.Other.QueryFix64("DamageLimit");

                    if (limitPerHp > Fix64.zero)
                    {
                        // Each full DamageLimit percent of missing HP adds one Value percent. With
                        // DamageLimit 10, Value 5 and a target at 63% HP: 0.37 / 0.1 = 3.7,
                        // truncated to 3, gives 0.15. Multiple buffs multiply this by their stack
                        // count.
                        int extPer = ((1 - target.HpPercent) / (limitPerHp / Fix64.hundred)).int_value;
                        Fix64 extValue = extPer * (buffData.Value / Fix64.hundred);

                        if (buffData.Multiple)
                        {
                            extValue *= buffData.RefCounter.RefCount;
                        }

                        if (extValue > Fix64.zero)
                        {
                            percent += extValue;

                            if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && battleField.EnableLog)
                            {
                                Log.Info($"目标血量比例{limitPerHp}%额外技能伤害比例 [{extValue}] : 层数|{extPer} * 值|{(buffData.Value / Fix64.hundred)}");
                            }
                        }
                    }
                }
            }

            if (skillData.BattleType == BattleType.Ladder && skillData.Config.LadderDamage > 0)
            {
                percent *= skillData.Config.LadderDamage;
            }

            Fix64 sameSkillDec = skillData.GetOtherValue("SameSkillDec", true);

            if (sameSkillDec > 0)
            {
                string key = "HadAtkTarget" + target.Id;

                if (mainData.QueryBoolean(key))
                {
                    percent *= sameSkillDec;
                }

                mainData.SetBoolean(key, true);
            }

            if (skillData.Config.MainID == 1300504 && target.BuffComponent.ExistBuff(BuffType.MutinyBoom))
            {
                BuffData mutinyBoom = target.BuffComponent.GetBuff(BuffType.MutinyBoom);

                if (mutinyBoom != null)
                {
                    Fix64 mutinyBoomPercent = target.UnitData.GetBuffValue(436);

                    if (mutinyBoomPercent > 0)
                    {
                        percent *= mutinyBoomPercent;
                    }
                }
            }

            return percent;
        }

        /// <summary>
        /// 获取主技能携带效果
        /// </summary>
        public Fix64 GetEffectValue(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return Fix64.one; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix64 addition = Fix64.one;

            if (!skillData.IsMainSkill && !skillData.IsMainRefSkill) { return addition; }

            long mainId = releaseData.QueryLong("MainIID");

            if (battleField.UnAvailableSkill(mainId)) { return Fix64.one; }

            DData mainData = battleField.SkillRelease.Get(mainId);

            // The MainSkillEffectUp buff is used at most once per main release; a positive result
            // is cached as "_MainSkillEffect".
            if (!mainData.ContainsKey("_MainSkillEffect"))
            {
                Fix64 effect = skillData.Unit.BuffComponent.UseBuff(BuffType.MainSkillEffectUp, false);

                if (effect > Fix64.zero)
                {
                    mainData.SetFix64("_MainSkillEffect", effect);
                }
            }

            addition += mainData.QueryFix64("_MainSkillEffect");

            if (!mainData.ContainsKey("NarcissusBless"))
            {
                BuffData buff = skillData.Unit.BuffComponent.GetBuff(BuffType.NarcissusBless);

                if (buff != null)
                {
                    mainData.SetFix64("NarcissusBless", buff.Value / Fix64.hundred);
                    buff.LastIntValue++;

                    if (buff.LastIntValue >= buff.MaxCount)
                    {
                        buff.Dispose();
                    }
                }
            }

            addition += mainData.QueryFix64("NarcissusBless");

            if (!mainData.ContainsKey("ElectricReturn"))
            {
                BuffData buff = skillData.Unit.BuffComponent?.GetBuff(BuffType.ElectricReturn);

                if (buff != null)
                {
                    if (buff.Value > 0)
                    {
                        mainData.SetFix64("ElectricReturn", buff.Value / Fix64.hundred);
                    }

                    buff.Dispose();
                }
            }

            addition += mainData.QueryFix64("ElectricReturn");
            // MainSkillEffAttr is read on every call, not cached.
            addition += skillData.Unit?.UnitAttr?.Get("MainSkillEffAttr") ?? Fix64.zero;

            if (!mainData.ContainsKey("_MainSkillEffectEmblem"))
            {
                // The emblem value is taken once: a positive value is reset to zero on the unit,
                // and the value read, over 100, is cached even when zero, so the reduction is
                // fixed for the rest of the release.
                Fix64 emblem = skillData.Unit.BattleData.QueryFix64("MainSkillEffectEmblem");

                if (emblem > Fix64.zero)
                {
                    skillData.Unit.BattleData.SetOther("MainSkillEffectEmblem", Fix64.zero);
                }

                mainData.SetFix64("_MainSkillEffectEmblem", emblem / Fix64.hundred);
            }

            // The emblem reduces the total and cannot drive it below zero. For example, 1.3 with
            // emblem 20 gives 1.3 × 0.8 = 1.04.
            addition *= Fix64.Max(Fix64.zero, 1 - mainData.QueryFix64("_MainSkillEffectEmblem"));

            return addition;
        }

        /// <summary>
        /// Summon lifetime multiplier for summon skills: 1 plus a SummonTime buff used once per
        /// main release, reduced by the same emblem value GetEffectValue uses. Whichever of the two
        /// runs first consumes the emblem.
        /// </summary>
        public Fix64 GetExSummonTime(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return Fix64.one; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix64 addition = Fix64.one;

            if (skillData.Config.SkillType != SkillType.Summon || skillData.Unit?.BuffComponent == null)
            {
                return addition;
            }

            long mainId = releaseData.QueryLong("MainIID");

            if (battleField.UnAvailableSkill(mainId)) { return Fix64.one; }

            DData mainData = battleField.SkillRelease.Get(mainId);

            if (!mainData.ContainsKey("_SummonTime"))
            {
                Fix64 summonTime = skillData.Unit.BuffComponent.UseBuff(BuffType.SummonTime, false);

                if (summonTime > Fix64.zero)
                {
                    mainData.SetFix64("_SummonTime", summonTime);
                }
            }

            addition += mainData.QueryFix64("_SummonTime");

            if (!mainData.ContainsKey("_MainSkillEffectEmblem"))
            {
                Fix64 emblem = skillData.Unit.BattleData.QueryFix64("MainSkillEffectEmblem");

                if (emblem > Fix64.zero)
                {
                    skillData.Unit.BattleData.SetOther("MainSkillEffectEmblem", Fix64.zero);
                    // Unlike GetEffectValue, the emblem key is stored only when positive here.
                    mainData.SetFix64("_MainSkillEffectEmblem", emblem / Fix64.hundred);
                }
            }

            addition *= Fix64.Max(Fix64.zero, 1 - mainData.QueryFix64("_MainSkillEffectEmblem"));

            return addition;
        }

        /// <summary>
        /// Returns true when target should be skipped. It checks in order: missing inputs, ended
        /// release, dead target (unless isDie), castle without race, wrong camp, an enemy skill
        /// hitting a guard whose team has a battle bottom, then site and requirement rules.
        /// </summary>
        public bool IsEnemyDisable(SkillData skillData, SubUnit target, long releaseID, bool isDie = false)
        {
            if (skillData == null || target == null) { return true; }

            if (skillData.BattleField.UnAvailableSkill(releaseID)) { return true; }

            if (!isDie && target.IsDie) { return true; }

            if (target.IsCastle && target.RefData.UnitRace == UnitRace.None) { return true; }

            if (!skillData.CheckCamp(target.TeamData)) { return true; }

            if (skillData.Config.IsEnemy && target.IsGuard && target.TeamData.ExistBattleBottom()) { return true; }

            if (!IsSatisfySite(skillData.Unit, skillData.Config.SkillSite, target) || !IsSatisfyRequire(skillData, target))
            {
                return true;
            }

            return false;
        }

        public void EmptyDie(SubUnit unit, Action action)
        {
            // Completes a death sequence at once without any animation.
            if (action != null) { action(); }
        }

        public LongArray GetSkillUnits(BaseBattleField battleField, long releaseID)
        {
            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");

            return GetSkillUnits(skillData);
        }

        private LongArray GetSkillUnits(SkillData skillData)
        {
            // Collects units of the enemy or own camp by the skill site, then filters and sorts
            // them in place through CheckTargets. The caller owns the returned array.
            BattleCamp camp = skillData.Config.IsEnemy ? skillData.EnemyCamp : skillData.BattleCamp;
            bool selectDie = skillData.Other.QueryBoolean("SelectDieTarget");
            LongArray units = skillData.BattleField.BattleUnit.GetUnitBySkillSite(camp, skillData.Config.SkillSite, skillData.Unit, selectDie);
            CheckTargets(units, skillData);

            return units;
        }

        /// <summary>
        /// Filters and orders a skill's candidate list in place: guard handling for bottoms and
        /// castles, AI and SkillSort ordering, the requirement filter, then the Mutiny random drop.
        /// </summary>
        public void CheckTargets(LongArray units, SkillData skillData)
        {
            bool existBottom = false;

            if (units.Count > 0 && skillData.IsDamageSkill && !skillData.Other.QueryBoolean("NoFilterGuard") &&
                skillData.Config.SkillSite != SkillSite.Self)
            {
                // Whether a battle bottom exists is judged from the first unit's team only, and
                // only for damage skills that are not self-targeted and not flagged
                // "NoFilterGuard".
                existBottom = skillData.BattleField.GetUnit(units[0])?.TeamData?.ExistBattleBottom() ?? false;
            }

            if (existBottom)
            {
                // While a bottom exists, every guard is filtered out.
                units.Filter(id =>
                {
                    SubUnit unit = skillData.BattleField.GetUnit(id);
                    return unit != null && !unit.IsGuard;
                });
            }
            else if (skillData.Config.SkillScope > SkillScope.All && skillData.Unit != null)
            {
                bool clearTarget = false;

                // A Target-site skill whose single target is a guard clears that target and
                // instead pulls castle-floor units of both kinds, air and land.
                if (skillData.Config.SkillSite == SkillSite.Target && units.Length == 1)
                {
                    SubUnit unit = skillData.BattleField.GetUnit(units[0]);

                    if (unit != null && unit.IsGuard)
                    {
                        units.Clear();
                        clearTarget = true;
                    }
                }

                List<TeamData> teamList = skillData.BattleField.GetCampTeamsByUnit(skillData.Config.IsEnemy, skillData.Unit);

                for (int i = 0; i < teamList.Count; i++)
                {
                    TeamData teamData = teamList[i];

                    if (teamData == null || !teamData.IsCastle) { continue; }

                    bool isAir = false;
                    bool isLand = false;

                    switch (skillData.Config.SkillSite)
                    {
                        case SkillSite.Land:
                            isLand = true;
                            break;
                        case SkillSite.Air:
                            isAir = true;
                            break;
                        case SkillSite.Target:
                            if (clearTarget)
                            {
                                isAir = true;
                                isLand = true;
                            }

                            break;
                    }

                    // Land sites add units from castle floors 2 and 3, Air sites from floor 1,
                    // appended into units.
                    if (isLand)
                    {
                        teamData.GetBattleFloorUnits(2, false, units);
                        teamData.GetBattleFloorUnits(3, false, units);
                    }

                    if (isAir)
                    {
                        teamData.GetBattleFloorUnits(1, false, units);
                    }
                }
            }

            // maxCount is taken from the list length before sorting and filtering.
            int maxCount = skillData.SkillCount > 0 ? skillData.SkillCount : units.Length;
            UnitAI unitAi = skillData.Config.UnitAI;

            if (skillData.Config.IsRandom)
            {
                unitAi = UnitAI.Random;
            }

            SkillSort skillSort = (SkillSort)skillData.Other.QueryInt("SkillSort");
            SortAI(units, unitAi, skillSort, skillData.Unit, skillData.Unit?.Position ?? Fix3.zero);

            bool check = false;

            for (int i = units.Length - 1; i >= 0; i--)
            {
                SubUnit target = skillData.BattleField.GetUnit(units[i]);

                if (!IsSatisfyRequire(skillData, target))
                {
                    units.RemoveAt(i);
                    check = true;

                    if (SkillRequire.ExcludeSelf == skillData.Config.SkillRequire) { break; }
                }
            }

            if (check)
            {
                units.Refresh();
            }

            // Mutiny drops one random target when 2 to maxCount remain. Without a caster, index 0
            // is removed.
            if (skillData.Config.SkillRequire == SkillRequire.Mutiny && units.Length > 1 && units.Length <= maxCount)
            {
                units.RemoveAt(skillData.Unit?.Random.Next(0, units.Length) ?? 0);
            }
        }

        /// <summary>
        /// Orders units for a unit AI: Random shuffles with FightRandom, None keeps the order.
        /// Otherwise an active skill appointment puts the appointed unit first and skips all
        /// further sorting, including skillSort; failing that, DoSort applies the AI comparator.
        /// </summary>
        public void SortAI(LongArray units, UnitAI unitAi, SkillSort skillSort, SubUnit fromUnit, Fix3 checkPos)
        {
            if (units == null || fromUnit == null || units.Count == 0) { return; }

            BaseBattleField battleField = fromUnit.BattleField;
            Fix3 fromPos = Fix3.zero;
            bool needSort = true;

            if (unitAi == UnitAI.Random)
            {
                battleField.BattleInfo.FightRandom.Disorder<long>(units);
            }
            else if (unitAi != UnitAI.None)
            {
                int targetSkillId = 0;
                TeamData teamData = fromUnit.UnitData.TeamData;

                // The appointment applies only if the caster has a usable PresetTaget skill, its
                // team holds an appointment for it, and the appointed unit is still on the team.
                if (IsCanAppoint(fromUnit.UnitData, ref targetSkillId) && teamData.IsHaveSkillAppoint(targetSkillId))
                {
                    long appointId = teamData.GetSkillAppointUnit(targetSkillId);
                    long tempUnitId = teamData.GetUnit(appointId)?.UnitId ?? 0;

                    if (teamData.HasUnit(appointId))
                    {
                        // AppointSort compares config unit ids, so every unit sharing the
                        // appointed UnitId moves to the front.
                        SortHelper.SortQ<long>(units, id => AppointSort(battleField, id, tempUnitId), true);
                        needSort = false;
                    }
                }

                if (needSort)
                {
                    fromPos = fromUnit.GetComparePos();
                    DoSort(battleField, units, unitAi, fromUnit, fromPos, checkPos);
                }
            }

            // skillSort runs as a second key after AI sorting. With Random or None AI, fromPos is
            // still zero when it runs.
            if (needSort && skillSort != SkillSort.None)
            {
                AfterSort(battleField, units, skillSort, fromPos, fromUnit);
            }
        }

        /// <summary>
        /// Maps a UnitAI to a comparator and sorts with it. Unlisted AIs, and FloorAI without a
        /// configured order, leave the list unchanged.
        /// </summary>
        private void DoSort(BaseBattleField battleField, LongArray units, UnitAI unitAi, SubUnit fromUnit, Fix3 fromPos,
            Fix3 checkPos)
        {
            Func<BaseBattleField, long, SubUnit, Fix3, bool, ulong> sortFunc = null;
            Fix3 sortPos = fromPos;
            bool isNear = true;
            bool lastArg = false;

            switch (unitAi)
            {
                case UnitAI.Near:
                    sortFunc = BattleCompareUtil.NearSort;
                    break;
                case UnitAI.Far:
                    // Far reuses the distance comparator with isNear false.
                    isNear = false;
                    sortFunc = BattleCompareUtil.NearSort;
                    break;
                case UnitAI.Flying:
                    sortFunc = BattleCompareUtil.UnitAIFlyScoreSort;
                    break;
                case UnitAI.LowHp:
                    sortFunc = BattleCompareUtil.UnitAILowHpScoreSort;
                    break;
                case UnitAI.Boss:
                    sortFunc = BattleCompareUtil.UnitBossScoreSort;
                    break;
                case UnitAI.HighHp:
                    sortFunc = BattleCompareUtil.UnitAIHighHpScoreSort;
                    break;
                case UnitAI.HighAtk:
                    sortFunc = BattleCompareUtil.UnitAIHighAtkScoreSort;
                    break;
                case UnitAI.HighMaxHp:
                    sortFunc = BattleCompareUtil.UnitAIHighMaxHpScoreSort;
                    break;
                case UnitAI.HighPhysicsAtk:
                    sortFunc = BattleCompareUtil.UnitAIHighPhysicsAtkScoreSort;
                    break;
                case UnitAI.HighMagicAtk:
                    sortFunc = BattleCompareUtil.UnitAIHighMagicAtkScoreSort;
                    break;
                case UnitAI.LowHpPercent:
                    sortFunc = BattleCompareUtil.Unit_AI_LowHpPercent;
                    break;
                case UnitAI.LowMaxHp:
                    sortFunc = BattleCompareUtil.Unit_AI_LowMaxHp;
                    break;
                case UnitAI.Castle:
                    sortFunc = BattleCompareUtil.Unit_AI_Castle;
                    break;
                case UnitAI.LeaderLowHp:
                    sortFunc = BattleCompareUtil.Unit_AI_LeaderLowHp;
                    break;
                case UnitAI.LastSelf:
                    // LastSelf moves the caster to the end without sorting the rest.
                    units.Remove(fromUnit.Id);
                    units.Add(fromUnit.Id);
                    return;
                case UnitAI.DieTime:
                    sortFunc = BattleCompareUtil.Unit_AI_DieTime;
                    break;
                case UnitAI.FloorAI:
                    int[] floorAI = fromUnit?.RefData.FloorAI;

                    if (floorAI == null || floorAI.Length == 0) { return; }

                    // FloorAI picks low-floor-first when the first configured floor is 1,
                    // high-floor-first otherwise.
                    if (floorAI[0] == 1)
                    {
                        sortFunc = BattleCompareUtil.Unit_AI_LowFloor;
                    }
                    else
                    {
                        sortFunc = BattleCompareUtil.Unit_AI_HighFloor;
                    }

                    break;
                case UnitAI.NearCompleteCoolDown:
                    sortFunc = BattleCompareUtil.UnitNearCompleteCooldownSort;
                    lastArg = true;
                    break;
                case UnitAI.FarCompleteCoolDown:
                    sortFunc = BattleCompareUtil.UnitFarCompleteCooldownSort;
                    lastArg = true;
                    break;
                case UnitAI.FarLowHp:
                    isNear = false;
                    sortFunc = BattleCompareUtil.NearLowHpSort;
                    break;
                case UnitAI.LowRes:
                    sortFunc = BattleCompareUtil.UnitLowResSort;
                    break;
                case UnitAI.Mage:
                    sortFunc = BattleCompareUtil.UnitAIMageSort;
                    break;
                // These two measure from checkPos, the skill position, instead of the caster.
                case UnitAI.NearSkillPos:
                    sortFunc = BattleCompareUtil.NearSort;
                    sortPos = checkPos;
                    break;
                case UnitAI.SmallSkillCd:
                    sortFunc = BattleCompareUtil.SmallSkillCDSort;
                    sortPos = checkPos;
                    break;
            }

            if (sortFunc != null)
            {
                BattleSortHelper.SortQ<long>(units, battleField, sortFunc, fromUnit, sortPos, isNear, lastArg);
            }
        }

        /// <summary>
        /// Applies a secondary ordering after the AI sort; BindFirst needs a positive "BindId" on
        /// the caster.
        /// </summary>
        private void AfterSort(BaseBattleField battleField, LongArray units, SkillSort skillSort, Fix3 fromPos, SubUnit fromUnit)
        {
            switch (skillSort)
            {
                case SkillSort.HeroFirst:
                    BattleSortHelper.SortQ<long>(units, battleField,
                        new Func<BaseBattleField, long, SubUnit, Fix3, bool, ulong>(Sort_HeroFirst), fromUnit, fromPos, false, true);
                    break;
                case SkillSort.GuardFirst:
                    BattleSortHelper.SortQ<long>(units, battleField,
                        new Func<BaseBattleField, long, SubUnit, Fix3, bool, ulong>(Sort_GuardFirst), fromUnit, fromPos, false, true);
                    break;
                case SkillSort.SelfFirst:
                    Sort_SelfFirst(battleField, units, fromUnit);
                    break;
                case SkillSort.BindFirst:
                    long bindId = fromUnit?.BattleData.QueryLong("BindId") ?? 0;

                    if (bindId > 0)
                    {
                        BattleSortHelper.SortQ<long>(units, battleField,
                            new Func<BaseBattleField, long, long, ulong>(Sort_BindFirst), bindId, true);
                    }

                    break;
                case SkillSort.ChargerFirst:
                    BattleSortHelper.SortQ<long>(units, battleField,
                        new Func<BaseBattleField, long, SubUnit, Fix3, bool, ulong>(Sort_ChargerFirst), fromUnit, fromPos, false, true);
                    break;
            }
        }

        /// <summary>
        /// Key built from two flags: bit 0 set for units that are not Armor, bit 1 for non-heroes.
        /// A missing unit gets key 0.
        /// </summary>
        public ulong Sort_HeroFirst(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos, bool isNear)
        {
            SubUnit unit = battleField.GetUnit(id);

            if (unit == null) { return 0; }

            ulong value = 0;
            UnitConfig config = unit.RefData;
            SortHelper.SetSortValueBits(ref value, 0, config.UnitType != UnitType.Armor);
            SortHelper.SetSortValueBits(ref value, 1, !config.IsHero);

            return value;
        }

        /// <summary>
        /// Key with bit 0 set for non-Armor units and bit 1 for non-guards; a missing unit gets 0.
        /// </summary>
        public ulong Sort_GuardFirst(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos, bool isNear)
        {
            SubUnit unit = battleField.GetUnit(id);

            if (unit == null) { return 0; }

            ulong value = 0;
            SortHelper.SetSortValueBits(ref value, 0, unit.RefData.UnitType != UnitType.Armor);
            SortHelper.SetSortValueBits(ref value, 1, !unit.IsGuard);

            return value;
        }

        /// <summary>
        /// Key with bit 0 set for every unit that is not a Charger; a missing unit gets 0.
        /// </summary>
        public ulong Sort_ChargerFirst(BaseBattleField battleField, long id, SubUnit fromUnit, Fix3 fromPos, bool isNear)
        {
            SubUnit unit = battleField.GetUnit(id);

            if (unit == null) { return 0; }

            ulong value = 0;
            SortHelper.SetSortValueBits(ref value, 0, unit.RefData.UnitType != UnitType.Charger);

            return value;
        }

        /// <summary>
        /// Moves the caster to the front and shifts earlier entries right by one, keeping their
        /// order: [a, b, self, c] becomes [self, a, b, c]. When the caster is absent or already
        /// first, nothing changes.
        /// </summary>
        private void Sort_SelfFirst(BaseBattleField battleField, LongArray units, SubUnit fromUnit)
        {
            if (fromUnit == null || units == null) { return; }

            int index = units.IndexOf(fromUnit.Id);

            if (index <= 0) { return; }

            for (int i = index - 1; i >= 0; i--)
            {
                units[i + 1] = units[i];
            }

            units[0] = fromUnit.Id;
        }

        /// <summary>
        /// Bit 0 is set for every id except refId, which is left with key 0.
        /// </summary>
        private ulong Sort_BindFirst(BaseBattleField battleField, long id, long refId)
        {
            ulong value = 0;
            SortHelper.SetSortValueBits(ref value, 0, id != refId);

            return value;
        }

        /// <summary>
        /// Squared distance times 10000 fills the low 30 bits, and bit 30 marks a unit that exists.
        /// A squared distance of 2.5 gives 25000.
        /// </summary>
        public ulong NearSort(BaseBattleField battleField, Fix3 pos, long id, bool isNear = true)
        {
            ulong value = 0;
            SubUnit unit = battleField.GetUnit(id);

            if (unit == null)
            {
                SortHelper.SetSortValueBits(ref value, 30, false);
            }
            else
            {
                SortHelper.SetSortValueBits(ref value, 0, 30, ((unit.GetComparePos() - pos).magnitude2 * 10000).int_value, isNear);
                SortHelper.SetSortValueBits(ref value, 30, true);
            }

            return value;
        }

        /// <summary>
        /// Bit 1 is set for units whose UnitId differs from target.
        /// </summary>
        public ulong AppointSort(BaseBattleField battleField, long id, long target)
        {
            ulong value = 0;

            if (battleField.GetUnit(id).UnitId != target)
            {
                SortHelper.SetSortValueBits(ref value, 1, true);
            }

            return value;
        }

        public bool IsSatisfyRequire(SkillData skillData, SubUnit target)
        {
            // The config's OtherValue serves as requireValue.
            return IsSatisfyRequire(target, skillData.Unit, skillData.Config.SkillRequire, skillData.Config.OtherValue);
        }

        /// <summary>
        /// Finds the unit's first PresetTaget skill that is not an enemy skill and has a level
        /// above zero, storing its id in targetSkillId. The main skill is checked at slot 1, then
        /// the ids after GetUnitSkillId at slots 2 and up.
        /// </summary>
        public bool IsCanAppoint(UnitData unitData, ref int targetSkillId)
        {
            UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.GetSkill(unitData.MainSkill);
            int skillLv;

            if (skillConfig != null)
            {
                skillLv = UnitLvConfigCategory.Instance.GetSkillLv(1, unitData.Level, unitData.RefData.Quality,
                    unitData.UnitId, unitData.Awaken, unitData.Quality);

                if (skillConfig.SkillType == SkillType.PresetTaget && !skillConfig.IsEnemy && skillLv > 0)
                {
                    targetSkillId = skillConfig.Id;
                    return true;
                }
            }

            int skillId = GetUnitSkillId(unitData.UnitId);
            int maxNum = UnitLvConfigCategory.Instance.GetMaxSkillNum(unitData.RefData.Quality, unitData.RefData.GetUnitForce());

            // For unit 1234 the loop checks 123402, 123403 and so on, up to maxNum - 1 further
            // skills, and stops at the first id without a config.
            for (int i = 1; i < maxNum; i++)
            {
                skillConfig = UnitSkillConfigCategory.Instance.GetSkill(++skillId);

                if (skillConfig == null) { break; }

                skillLv = UnitLvConfigCategory.Instance.GetSkillLv(i + 1, unitData.Level, unitData.RefData.Quality,
                    unitData.UnitId, unitData.Awaken, unitData.Quality);

                if (skillConfig.SkillType == SkillType.PresetTaget && !skillConfig.IsEnemy && skillLv > 0)
                {
                    targetSkillId = skillConfig.Id;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same search driven by UnitEns, except that slot 1 checks GetUnitSkillId(UnitId) directly
        /// instead of a MainSkill field.
        /// </summary>
        public bool IsCanAppoint(UnitEns unitEns, ref int targetSkillId)
        {
            int skillId = GetUnitSkillId(unitEns.UnitId);
            UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.GetSkill(skillId);
            int skillLv;

            if (skillConfig != null)
            {
                skillLv = UnitLvConfigCategory.Instance.GetSkillLv(1, unitEns.Level, unitEns.ConfigQuality,
                    unitEns.UnitId, unitEns.Awaken, unitEns.Quality);

                if (skillConfig.SkillType == SkillType.PresetTaget && !skillConfig.IsEnemy && skillLv > 0)
                {
                    targetSkillId = skillConfig.Id;
                    return true;
                }
            }

            int maxNum = UnitLvConfigCategory.Instance.GetMaxSkillNum(unitEns.ConfigQuality, unitEns.Config().GetUnitForce());

            for (int i = 1; i < maxNum; i++)
            {
                skillConfig = UnitSkillConfigCategory.Instance.GetSkill(++skillId);

                if (skillConfig == null) { break; }

                skillLv = UnitLvConfigCategory.Instance.GetSkillLv(i + 1, unitEns.Level, unitEns.ConfigQuality,
                    unitEns.UnitId, unitEns.Awaken, unitEns.Quality);

                if (skillConfig.SkillType == SkillType.PresetTaget && !skillConfig.IsEnemy && skillLv > 0)
                {
                    targetSkillId = skillConfig.Id;
                    return true;
                }
            }

            return false;
        }

        public bool IsSatisfySite(SubUnit releaseUnit, SkillSite skillSite, SubUnit target)
        {
            // No site requirement accepts anything, even a null target; otherwise a null target
            // fails.
            if (skillSite == SkillSite.None) { return true; }

            if (target == null) { return false; }

            return IsSatisfySite(skillSite, target, releaseUnit);
        }

        public bool IsSatisfySite(SkillSite skillSite, SubUnit target, SubUnit releaseUnit)
        {
            switch (skillSite)
            {
                case SkillSite.Land:
                    // Land accepts non-invincible site-1 units, plus walls and castle targets; Air
                    // is the same for site 2.
                    return !target.UnitData.IsInvincible &&
                           (target.UnitData.Site == 1 || target.UnitData.IsWall || target.IsCastleTarget);
                case SkillSite.Air:
                    return !target.UnitData.IsInvincible &&
                           (target.UnitData.Site == 2 || target.UnitData.IsWall || target.IsCastleTarget);
                case SkillSite.All:
                    return !target.UnitData.IsInvincible;
                case SkillSite.Target:
                    return true;
                case SkillSite.Self:
                    return releaseUnit == target;
                case SkillSite.Castle:
                    return target.UnitData.IsCastle;
                case SkillSite.Hero:
                    return target.UnitData.IsHero;
                case SkillSite.Guard:
                    return target.UnitData.IsGuard;
                case SkillSite.Leader:
                    return target.UnitData.IsCharger;
                case SkillSite.BottomPart:
                    return target.IsArmor;
                case SkillSite.Summon:
                    return target.IsSummon;
                case SkillSite.LandTarget:
                    return target.UnitData.Site == 1 && target.UnitData.IsCanMoveUnit;
                case SkillSite.Summoner:
                case SkillSite.Mage:
                case SkillSite.Archer:
                case SkillSite.Guardian:
                    // Job sites map onto jobs by enum value: a site's number minus 50 must equal
                    // the target's job number.
                    return (int)target.UnitData.UnitJob == (int)skillSite - 50;
                case SkillSite.FloorNone:
                    // FloorNone requires the target to be on the releaser's floor.
                    return releaseUnit?.UnitData != null && target.UnitData.Floor == releaseUnit.UnitData.Floor;
                case SkillSite.FloorOne:
                    return target.IsGuard && target.UnitData.Floor == 1;
                case SkillSite.FloorTwo:
                    return target.IsGuard && target.UnitData.Floor == 2;
                case SkillSite.FloorThree:
                    return target.IsGuard && target.UnitData.Floor == 3;
                case SkillSite.ColumnOne:
                    return target.IsGuard && target.UnitData.Column == 1;
                case SkillSite.ColumnTwo:
                    return target.IsGuard && target.UnitData.Column == 2;
                case SkillSite.ColumnThree:
                    return target.IsGuard && target.UnitData.Column == 3;
                case SkillSite.RealFloor1:
                    return target.BattleUnitData.RealFloor == 1;
                case SkillSite.RealFloor2:
                    // RealFloor2 and RealFloor3 also accept walls; RealFloor1 does not.
                    return target.BattleUnitData.RealFloor == 2 || target.UnitData.IsWall;
                case SkillSite.RealFloor3:
                    return target.BattleUnitData.RealFloor == 3 || target.UnitData.IsWall;
                case SkillSite.Master:
                    return releaseUnit != null && releaseUnit.MasterID == target.Id;
                case SkillSite.SelfSummons:
                    return releaseUnit != null && releaseUnit.Id == target.MasterID;
                case SkillSite.SelfAndSummon:
                    return releaseUnit == target || (releaseUnit != null && releaseUnit.Id == target.MasterID);
                case SkillSite.BindUnit:
                {
                    long bindId = releaseUnit?.BattleData.QueryLong("BindId") ?? 0;
                    return bindId > 0 && bindId == target.Id;
                }
                case SkillSite.SelfAndBindUnit:
                {
                    long bindId = releaseUnit?.BattleData.QueryLong("BindId") ?? 0;
                    return releaseUnit == target || (bindId > 0 && bindId == target.Id);
                }
                case SkillSite.SkillBindUnit:
                {
                    // "TempSkillBindId" selects which bind key to read, e.g. 2 reads
                    // "SkillBindId2".
                    int tempBindId = releaseUnit?.BattleData.QueryInt("TempSkillBindId") ?? 0;

                    if (tempBindId <= 0) { return false; }

                    long bindId = releaseUnit?.BattleData.QueryLong("SkillBindId" + tempBindId) ?? 0;
                    return bindId > 0 && bindId == target.Id;
                }
                default:
                    return false;
            }
        }

        public void DoHitBack(Fix64 rangeHitBack, Fix3 hitPos, SubUnit target, long fromId = 0)
        {
            // Zero or negative distance does nothing. Dead targets are not pushed.
            if (rangeHitBack <= 0) { return; }

            if (target != null && !target.IsDie)
            {
                target.MoveComponent?.PlayHitBack(rangeHitBack, hitPos, fromId);
            }
        }

        public bool CheckUnitDisable(SkillData skillData, SubUnit unit, bool inArea)
        {
            return CheckUnitDisable(skillData.Config, unit, skillData.Unit, inArea);
        }

        /// <summary>
        /// Shoot, Link and scopes up to All count as single-target, which matters for stealth
        /// below.
        /// </summary>
        public bool CheckUnitDisable(UnitSkillConfig skillConfig, SubUnit unit, SubUnit fromUnit, bool inArea)
        {
            bool isSingle = skillConfig.SkillType == SkillType.Shoot || skillConfig.SkillType == SkillType.Link ||
                            skillConfig.SkillScope <= SkillScope.All;

            return CheckUnitDisable(skillConfig.SkillSite, skillConfig.IsEnemy, isSingle, unit, fromUnit, inArea);
        }

        /// <summary>
        /// Returns true when unit cannot be picked. Only enemy skills are restricted, and the
        /// caster itself can always be picked.
        /// </summary>
        public bool CheckUnitDisable(SkillSite skillSite, bool isEnemy, bool isSingle, SubUnit unit, SubUnit fromUnit,
            bool inArea)
        {
            if (unit == null || fromUnit == null) { return true; }

            if (unit == fromUnit) { return false; }

            if (isEnemy)
            {
                // CantSelectedCount is reduced by one for a grounded unit when the caster can
                // strike grounded units, and by one for a stealthed unit hit by an area skill;
                // both need the unit inside the area. With stealth as its only reason, an area
                // skill selects it and a single-target skill does not.
                int cantSelectedCount = unit.CantSelectedCount;

                if (inArea && unit.Enable)
                {
                    UnitGroundComponent groundComponent = unit.Logic.GetComponent<UnitGroundComponent>();

                    if (groundComponent != null && groundComponent.InGround &&
                        CommonHelper.Instance.IsGroundAgainst(fromUnit.UnitId))
                    {
                        cantSelectedCount--;
                    }

                    UnitStealthComponent stealthComponent = unit.Logic.GetComponent<UnitStealthComponent>();

                    if (stealthComponent != null && stealthComponent.InStealth && !isSingle)
                    {
                        cantSelectedCount--;
                    }
                }

                if (cantSelectedCount > 0) { return true; }
            }

            return false;
        }

        public void BeforeUnitAttacked(SkillData skillData, SubUnit unit)
        {
            BeforeUnitAttacked(skillData.Unit, unit);
        }

        /// <summary>
        /// Pulls a grounded non-boss unit out of the ground when the caster can strike grounded
        /// units, and always ends stealth.
        /// </summary>
        public void BeforeUnitAttacked(SubUnit fromUnit, SubUnit unit)
        {
            UnitGroundComponent groundComponent = unit.Logic.GetComponent<UnitGroundComponent>();

            if (groundComponent != null && groundComponent.InGround && !unit.IsBoss &&
                CommonHelper.Instance.IsGroundAgainst(fromUnit.RefData.Id))
            {
                groundComponent.ExitGround(null);
            }

            UnitStealthComponent stealthComponent = unit.Logic.GetComponent<UnitStealthComponent>();

            if (stealthComponent != null && stealthComponent.InStealth)
            {
                stealthComponent.ExitStealth(null);
            }
        }

        /// <summary>
        /// Tests a plain unit against a scope shape. For most shapes an area of zero or less means
        /// no limit. Full-size shapes treat area as a diameter (Area 4 gives radius 2), while Half
        /// shapes use it as the radius.
        /// </summary>
        private bool CheckInArea(SkillScope scope, Fix64 area, Fix3 skillPos, SubUnit target, int forward)
        {
            bool isIn = true;
            Fix3 pos = target.Position;

            switch (scope)
            {
                case SkillScope.None:
                case SkillScope.Single:
                case SkillScope.All:
                    isIn = true;
                    break;
                case SkillScope.Area:
                    isIn = area <= 0 || target.CheckInArea(skillPos, area / 2f);
                    break;
                case SkillScope.HalfArea:
                    isIn = area <= 0 || target.CheckInArea(skillPos, area);
                    break;
                case SkillScope.Row:
                    isIn = area <= 0 || target.CheckTriggerY(skillPos, area / 2f);
                    break;
                case SkillScope.HalfRow:
                    isIn = area <= 0 || target.CheckTriggerY(skillPos, area);
                    break;
                case SkillScope.Col:
                    isIn = area <= 0 || target.CheckTriggerX(skillPos, area / 2f);
                    break;
                case SkillScope.HalfCol:
                    isIn = area <= 0 || target.CheckTriggerX(skillPos, area);
                    break;
                case SkillScope.BottomCol:
                    // BottomCol also requires the target to be at or below the skill's height.
                    isIn = pos.y <= skillPos.y && (area <= 0 || target.CheckTriggerX(skillPos, area / 2f));
                    break;
                case SkillScope.LandCol:
                    isIn = pos.y - GlobalConstant.RandomBirthOffsetY <= GlobalConstant.MiddleStart &&
                           (area <= 0 || target.CheckTriggerX(skillPos, area / 2f));
                    break;
                case SkillScope.ForwardArea:
                    // Forward shapes first require the target to be ahead of the skill along its
                    // facing.
                    isIn = (forward < 0 ? pos.x <= skillPos.x : pos.x >= skillPos.x) &&
                           (area <= 0 || target.CheckInArea(skillPos, area));
                    break;
                case SkillScope.ForwardCol:
                case SkillScope.ForwardLandCol:
                    isIn = (forward < 0 ? pos.x <= skillPos.x : pos.x >= skillPos.x) &&
                           (area <= 0 || target.CheckTriggerX(skillPos, area));
                    break;
                case SkillScope.ForwardSector:
                    if (area <= 0)
                    {
                        isIn = forward < 0 ? pos.x <= skillPos.x : pos.x >= skillPos.x;
                    }
                    else
                    {
                        isIn = target.CheckInForwardSector(skillPos, area, forward);
                    }

                    break;
                case SkillScope.ForwardRect:
                    bool isForward = forward < 0 ? pos.x <= skillPos.x : pos.x >= skillPos.x;
                    // The rectangle's centre is pushed area units ahead before testing with a
                    // quarter-size factor.
                    skillPos.x += area * forward;
                    isIn = isForward && (area <= 0 || target.CheckInRect(skillPos, area, Fix64.inverse_1_4));
                    break;
                case SkillScope.ObliqueLine2X:
                    isIn = forward < 0
                        ? target.CheckObliqueLine2XRight(skillPos, area)
                        : target.CheckObliqueLine2XLeft(skillPos, area);
                    break;
                case SkillScope.AreaPoint:
                    isIn = area <= 0 || target.CheckInAreaPoint(skillPos, area / 2f);
                    break;
                case SkillScope.OvalPoint:
                    isIn = area <= 0 || target.CheckInOvalPoint(skillPos, area / 2f);
                    break;
            }

            return isIn;
        }

        public bool CheckInUnitArea(SkillScope scope, Fix64 area, Fix3 skillPos, SubUnit unit, int forward,
            bool checkCastle = true)
        {
            // Land-column scopes reject units above the middle band plus the battle height.
            if (scope == SkillScope.LandCol || scope == SkillScope.ForwardLandCol)
            {
                if (unit.Position.y - GlobalConstant.RandomBirthOffsetY >
                    GlobalConstant.MiddleStart + MapComponent.Instance.GetBattleHeight((int)unit.BattleType))
                {
                    return false;
                }
            }

            // Castles and castle targets are tested against their castle's extent instead of their
            // own position.
            if (checkCastle && (unit.IsCastleTarget || unit.IsCastle))
            {
                return CheckInCastleArea(scope, area, skillPos, unit.Castle, forward);
            }

            return CheckInArea(scope, area, skillPos, unit, forward);
        }

        /// <summary>
        /// Tests a castle against a scope using its whole width. A null castle is out; Single, All
        /// and Row-type scopes are always in.
        /// </summary>
        private bool CheckInCastleArea(SkillScope scope, Fix64 area, Fix3 skillPos, SubUnit castle, int forward)
        {
            if (castle == null) { return false; }

            bool isIn = true;

            switch (scope)
            {
                case SkillScope.None:
                case SkillScope.Single:
                case SkillScope.Row:
                case SkillScope.All:
                case SkillScope.HalfRow:
                    isIn = true;
                    break;
                default:
                    Fix3 pos = castle.Position;
                    // BattleInfo.TempWidth is read right after this call, whose return value is
                    // not used.
                    castle.BattleField.GetBattleLimit(forward < 0, true, skillPos.y, Fix64.zero, true);
                    Fix64 tempWidth = castle.BattleField.BattleInfo.TempWidth;

                    if (scope == SkillScope.BottomCol)
                    {
                        isIn = pos.y <= skillPos.y;
                    }

                    // Scope values 55 to 57 also require the castle to be ahead along forward.
                    if (isIn && (int)scope >= 55 && (int)scope <= 57)
                    {
                        isIn = forward < 0 ? pos.x <= skillPos.x : pos.x >= skillPos.x;
                    }

                    if (isIn && area > 0)
                    {
                        // Scope values below 52 treat area as a diameter and halve it.
                        if ((int)scope < 52)
                        {
                            area /= 2f;
                        }

                        Fix64 left;
                        Fix64 right;

                        // The skill x must fall within the castle's span widened by area. A
                        // right-side castle at x 10 with area 2, TempWidth 0.5 and CastleSize 3
                        // spans 8.5 to 15.
                        if (castle.IsRight)
                        {
                            left = pos.x - area + tempWidth;
                            right = pos.x + MapComponent.CastleSize + area;
                        }
                        else
                        {
                            left = pos.x - MapComponent.CastleSize - area;
                            right = pos.x + area + tempWidth;
                        }

                        isIn = skillPos.x <= right && skillPos.x >= left;
                    }

                    break;
            }

            return isIn;
        }

        /// <summary>
        /// Polls the release's flag once per frame until it is set or the release ends.
        /// </summary>
        public async ETTask WaitFlag(BaseBattleField battleField, long releaseID, string key)
        {
            if (battleField.UnAvailableSkill(releaseID)) { return; }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            BattleFrameTimerComponent timer = skillData.BattleField.FrameTimer;

            while (!battleField.UnAvailableSkill(releaseID) && !releaseData.QueryBoolean(key))
            {
                await timer.WaitAsync(1);
            }
        }

        /// <summary>
        /// Polls func once per frame until it returns true or the release ends; a null func returns
        /// at once.
        /// </summary>
        public async ETTask WaitTask(BaseBattleField battleField, long releaseID, Func<bool> func)
        {
            if (func == null) { return; }

            if (battleField.UnAvailableSkill(releaseID)) { return; }

            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            BattleFrameTimerComponent timer = skillData.BattleField.FrameTimer;

            while (!battleField.UnAvailableSkill(releaseID) && !func())
            {
                await timer.WaitAsync(1);
            }
        }

        #endregion
    }
}
