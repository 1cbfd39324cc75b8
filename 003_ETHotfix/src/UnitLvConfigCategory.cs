/*
 * Turns the unit level table into lookups for level caps, upgrade states and skill levels.
 * OnInitialized walks every row once and builds three skill tables (normal, green, purple). Each
 * table maps a skill index to the levels at which that skill gains a level, and a fourth lookup
 * keeps the highest skill index seen in each table. The other methods read those tables, the raw
 * rows, or the row that GetConfig picks for a level. Several answers also go through the
 * singletons of other categories (unit quality, quality skill, awaken hero, unit config), so those
 * must be loaded before these methods run.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitLvConfigCategory : ACategory<UnitLvConfig>
    {
        /// <summary>
        /// Row keys in the order the base dictionary enumerates them. GetConfig and the skill-table
        /// build both walk this order, so the unlock-level lists come out in the same order.
        /// </summary>
        private List<int> m_Keys;

        /// <summary>
        /// Maps a skill index to its unlock levels, one entry per row whose Skill column names that
        /// index. GetSkillLv counts how many of these entries a level has reached.
        /// </summary>
        private Dictionary<int, List<int>> m_SkillDict;//普通技能

        private Dictionary<int, List<int>> m_PurpleSkillDict;//紫色技能

        private Dictionary<int, List<int>> m_GreenSkillDict;//绿色技能

        /// <summary>
        /// Slots 0, 1 and 2 hold the highest skill index found in the Skill, GreenSkill and
        /// PurpleSkill columns. Each slot starts at 1.
        /// </summary>
        private Dictionary<int, int> m_MaxSkillNum;

        private const int MaxSkillLevel = 3;//最大技能等级是3级

        /// <summary>
        /// Results returned by GetUpgradeType.
        /// </summary>
        private const int UpgradeNone = 0;
        private const int UpgradeLevel = 1;
        private const int UpgradeQuality = 2;
        private const int UpgradeMax = 4;

        /// <summary>
        /// Set only in EndInit and read back by GetUpgradeType.
        /// </summary>
        public static UnitLvConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Keys = new List<int>(dict.Keys);
            m_SkillDict = new Dictionary<int, List<int>>();
            m_PurpleSkillDict = new Dictionary<int, List<int>>();
            m_GreenSkillDict = new Dictionary<int, List<int>>();
            m_MaxSkillNum = new Dictionary<int, int>();
            // Only slots 0 to 2 are created, so GetMaxSkillNum has to remap any other quality onto
            // one of them.
            for (int i = 0; i < MaxSkillLevel; i++)
            {
                m_MaxSkillNum[i] = 1;
            }
            // Skill 1 is seeded as reached at level 1, so every unit has its first skill from the
            // start. Rows that also name skill 1 append further levels after this entry.
            m_SkillDict[1] = new List<int> { 1 };
            m_PurpleSkillDict[1] = new List<int> { 1 };
            m_GreenSkillDict[1] = new List<int> { 1 };
            int count = m_Keys.Count;
            for (int i = 0; i < count; i++)
            {
                UnitLvConfig config = Get(m_Keys[i]);
                int skillIndex = config.Skill;
                if (skillIndex > 0)
                {
                    if (!m_SkillDict.ContainsKey(skillIndex))
                    {
                        m_SkillDict[skillIndex] = new List<int>();
                    }
                    // A row's skill applies from the next level: row 10 records level 11, while
                    // row 100 records 100 itself.
                    m_SkillDict[skillIndex].Add(config.Id == 100 ? config.Id : config.Id + 1);
                    if (m_MaxSkillNum[0] < skillIndex)
                    {
                        m_MaxSkillNum[0] = skillIndex;
                    }
                }

                skillIndex = config.GreenSkill;
                if (skillIndex > 0)
                {
                    if (!m_GreenSkillDict.ContainsKey(skillIndex))
                    {
                        m_GreenSkillDict[skillIndex] = new List<int>();
                    }
                    m_GreenSkillDict[skillIndex].Add(config.Id == 100 ? config.Id : config.Id + 1);
                    if (m_MaxSkillNum[1] < skillIndex)
                    {
                        m_MaxSkillNum[1] = skillIndex;
                    }
                }

                skillIndex = config.PurpleSkill;
                if (skillIndex > 0)
                {
                    if (!m_PurpleSkillDict.ContainsKey(skillIndex))
                    {
                        m_PurpleSkillDict[skillIndex] = new List<int>();
                    }
                    m_PurpleSkillDict[skillIndex].Add(config.Id == 100 ? config.Id : config.Id + 1);
                    if (m_MaxSkillNum[2] < skillIndex)
                    {
                        m_MaxSkillNum[2] = skillIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last row met, in m_Keys order, before the first key that is at least level.
        /// Key 100 never stops the walk. With keys 1, 10, 20, a level of 15 yields row 10 and a
        /// level of 10 yields row 1.
        /// </summary>
        private UnitLvConfig GetConfig(int level)
        {
            UnitLvConfig config = null;
            for (int i = 0; i < m_Keys.Count; i++)
            {
                int key = m_Keys[i];
                if (level <= key && key != 100)
                    break;
                config = Get(key);
            }
            // A level at or below the first key leaves config null, so row 1 is used instead.
            if (config == null)
            {
                config = Get(1);
            }
            return config;
        }

        /// <summary>
        /// 升到下个等级需求限制,最大等级+突破上限大于最大
        /// </summary>
        public int GetUpper(int unitId, int lv, int quality)
        {
            // The cap is the smaller of the quality's level cap and this band's Upper; for
            // example, a quality cap of 80 and an Upper of 60 give 60. Once lv exceeds the Upper
            // of the row returned by GetMax, only the quality cap applies.
            var config = GetConfig(lv);
            var maxConfig = GetMax();
            int unitMax = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitId, quality);
            if (lv > maxConfig.Upper)
            {
                return unitMax;
            }
            return Math.Min(unitMax, config.Upper);
        }

        public int GetUpgradeType(int unitId, int level, int quality, UnitType type, int resonateLevel)
        {
            // At the quality's level cap the next step is a quality raise, or UpgradeMax when the
            // unit is already at its highest quality.
            int maxLv = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitId, quality);
            if (level >= maxLv)
            {
                if (UnitQualityConfigCategory.Instance.GetIsMaxQuality(unitId, quality))
                {
                    return UpgradeMax;
                }
                return UpgradeQuality;
            }
            var config = Instance.GetConfig(level);
            // Reaching the band's Upper means a level breakthrough, but only when a row keyed by
            // that Upper exists. Row 100 with a level above 100 also yields UpgradeNone.
            if (level >= config.Upper)
            {
                var config2 = Instance.Get(config.Upper);
                if (config2 == null || (config.Id == 100 && level > 100))
                {
                    return UpgradeNone;
                }
                return UpgradeLevel;
            }
            return UpgradeNone;
        }

        public int GetSkillLv(int skillIndex, int level, int quality, int unitid, int awaken, int trueQuality)
        {
            // The skill level is the count of unlock entries already reached. That count is then
            // raised to the quality skill level, and a skill at 3 or more can gain one more level
            // through awakening.
            int result = 0;
            Dictionary<int, List<int>> dict;
            // Green and blue share the green table and purple uses the purple table. Higher
            // qualities use the purple table for units of the Common force and the normal table
            // for all others.
            switch (quality)
            {
                case (int)Quality.Green:
                case (int)Quality.Blue:
                    dict = m_GreenSkillDict;
                    break;
                case (int)Quality.Purple:
                    dict = m_PurpleSkillDict;
                    break;
                default:
                    if (UnitConfigCategory.Instance.Get(unitid).GetUnitForce() == UnitForce.Common)
                    {
                        dict = m_PurpleSkillDict;
                    }
                    else
                    {
                        dict = m_SkillDict;
                    }
                    break;
            }
            if (dict.TryGetValue(skillIndex, out List<int> list))
            {
                // Entries are compared in list order and the count stops at the first one above
                // level. For example, a list of [1, 11, 31] at level 20 gives 2.
                for (int i = 0; i < list.Count; i++)
                {
                    if (level < list[i])
                        break;
                    ++result;
                }
            }
            // A skill not yet reached stays at 0, because the quality floor only applies to skills
            // already reached.
            if (result > 0)
            {
                int skillLv = UnitQualitySkillConfigCategory.Instance.GetSkillLv(skillIndex, trueQuality, unitid);
                result = Math.Max(result, skillLv);
            }

            // 觉醒加的技能等级
            if (UnitAwakenHeroConfigCategory.Instance.HaveAwakenData(unitid) && result >= MaxSkillLevel)
            {
                // Awakening adds a level only to a skill already at MaxSkillLevel. Skill 1 checks
                // the main-skill rule and higher indexes check the child-skill rule, so the result
                // can reach 4.
                if (skillIndex == 1 && UnitAwakenHeroConfigCategory.Instance.AwakenMainSkill(unitid, awaken, level))
                {
                    result++;
                }
                else if (skillIndex > 1 && UnitAwakenHeroConfigCategory.Instance.AwakenChildSkill(unitid, awaken, skillIndex, level))
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// 下一等级可上技能类型：0主动，1被动
        /// </summary>
        public int GetUpgradeSkillIndex(int level, int quality)
        {
            // Reads the row for the current level, which OnInitialized counts toward the following
            // level, and subtracts one from the quality's column. An empty column (0) gives -1,
            // and so do level 100 and a missing row.
            if (level == 100)
                return -1;
            UnitLvConfig lvConfig = Get(level);
            if (lvConfig != null)
            {
                switch (quality)
                {
                    case (int)Quality.Green:
                    case (int)Quality.Blue:
                        return lvConfig.GreenSkill - 1;
                    case (int)Quality.Purple:
                        return lvConfig.PurpleSkill - 1;
                    default:
                        return lvConfig.Skill - 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// 下一级可上技能技能等级
        /// </summary>
        public int GetUpgradeSkillLv(int level, int quality)
        {
            // Returns 1 when the row for this level names a skill in the quality's column, else 0.
            // A level with no row returns 1.
            UnitLvConfig lvConfig = Get(level);
            if (lvConfig != null)
            {
                switch (quality)
                {
                    case (int)Quality.Green:
                    case (int)Quality.Blue:
                        if (lvConfig.GreenSkill > 0)
                            return 1;
                        return 0;
                    case (int)Quality.Purple:
                        if (lvConfig.PurpleSkill > 0)
                            return 1;
                        return 0;
                    default:
                        if (lvConfig.Skill > 0)
                            return 1;
                        return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// 技能需要等级、品质
        /// </summary>
        public (int, int) GetSkillNeedLv(int skillIndex, int skillLv, int quality, int unitid, int trueQuality)
        {
            // needLv is the first unlock level of the skill in the quality's table, or -1 when the
            // table has no entry for it. needQuality stays -1 for skill level 1 and otherwise
            // comes from the quality skill table for trueQuality. Green and blue read the green
            // table, purple reads the purple table, and all other qualities read the normal table.
            int needLv = -1;
            int needQuality = -1;
            {
                if (quality == (int)Quality.Green || quality == (int)Quality.Blue)
                {
                    m_GreenSkillDict.TryGetValue(skillIndex, out List<int> tempList);
                    if (tempList != null && tempList.Count > 0)
                    {
                        needLv = tempList[0];
                    }

                    if (skillLv > 1)//技能等级大于1
                    {
                        needQuality = UnitQualitySkillConfigCategory.Instance.GetSkillNeedQuality(skillIndex, skillLv, trueQuality, unitid);
                    }
                    return (needLv, needQuality);
                }
            }
            {
                if (quality == (int)Quality.Purple)
                {
                    m_PurpleSkillDict.TryGetValue(skillIndex, out List<int> tempList);
                    if (tempList != null && tempList.Count > 0)
                    {
                        needLv = tempList[0];
                    }

                    if (skillLv > 1)//技能等级大于1
                    {
                        needQuality = UnitQualitySkillConfigCategory.Instance.GetSkillNeedQuality(skillIndex, skillLv, trueQuality, unitid);
                    }
                    return (needLv, needQuality);
                }
            }
            {
                m_SkillDict.TryGetValue(skillIndex, out List<int> tempList);
                if (tempList != null && tempList.Count > 0)
                {
                    needLv = tempList[0];
                }
                if (skillLv > 1)//技能等级大于1
                {
                    needQuality = UnitQualitySkillConfigCategory.Instance.GetSkillNeedQuality(skillIndex, skillLv, trueQuality, unitid);
                }
                return (needLv, needQuality);
            }
        }

        public int GetMaxSkillNum(int quality, UnitForce force)
        {
            // A quality of 0, 1 or 2 indexes its slot directly. Any other quality becomes slot 2
            // (purple) for Common force units and slot 0 for all others.
            if (!m_MaxSkillNum.ContainsKey(quality))
            {
                //2是紫色品质
                if (force == UnitForce.Common)
                {
                    quality = 2;
                }
                else
                {
                    quality = 0;
                }
            }
            return m_MaxSkillNum[quality];
        }

        public override Type ConfigType { get { return typeof(UnitLvConfig); } }
        public override string ConfigFile { get { return "Unit/UnitLvConfig"; } }
        public override void EndInit()
        {
            // Instance is published only after base initialization, so GetUpgradeType, which calls
            // through Instance, must not run before EndInit.
            base.EndInit();
            Instance = this;
        }
    }
}
