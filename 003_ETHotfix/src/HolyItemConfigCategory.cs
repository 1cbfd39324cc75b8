/*
 * Answers holy item questions per unit: level caps, upgrade costs, skills and attribute values.
 * Rows for each unit and level live in the attribute dictionary taken from
 * HolyItemAttrConfigCategory, keyed by Id2AttrKey. This category's own dict holds one config per
 * unit with its attribute name arrays and MaxLevel. The attribute getters and
 * GetUpgradeItemAndCount clamp the level to 0..MaxLevel first, while
 * GetUpgradeItemAndCountForLevel, GetSkillForLevel and GetRollbackHolyReward use the level as
 * given.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class HolyItemConfigCategory : ACategory<HolyItemConfig>
    {
        /// <summary>
        /// Shared reference to HolyItemAttrConfigCategory.HolyItemAttrs, keyed by unitId * 100 +
        /// level.
        /// </summary>
        private Dictionary<int, HolyItemAttrConfig> m_HolyItemAttrs;

        /// <summary>
        /// Unit ids that have a holy item config, filled in OnInitialized.
        /// </summary>
        public List<int> HolyItemOwners;

        public static HolyItemConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.HolyItemOwners = new List<int>();
            // Requires HolyItemAttrConfigCategory.Instance to be set already.
            this.m_HolyItemAttrs = HolyItemAttrConfigCategory.Instance.HolyItemAttrs;
            base.dict.Foreach<int, HolyItemConfig>(delegate (int key, HolyItemConfig value)
            {
                this.HolyItemOwners.Add(key);
            });
        }

        /// <summary>
        /// Upgrade items and counts on the row for this exact level, without clamping; (null, null)
        /// when the row is missing.
        /// </summary>
        public (int[] items, int[] counts) GetUpgradeItemAndCountForLevel(int unitId, int level)
        {
            HolyItemAttrConfig holyItemAttrConfig;
            bool result = this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, level), out holyItemAttrConfig);
            if (result)
            {
                return (holyItemAttrConfig.UpgradeItem, holyItemAttrConfig.UpgradeItemCount);
            }
            return (null, null);
        }

        /// <summary>
        /// Walks down from level to 0 and returns the first non-empty Skill, so a level inherits
        /// the skill of the nearest lower level that defines one. Example: with skills set at
        /// levels 0 and 4, asking for level 6 gives the level 4 skill. Empty when none is found.
        /// </summary>
        public string GetSkillForLevel(int unitId, int level)
        {
            string result = string.Empty;
            for (int i = level; i >= 0; i--)
            {
                HolyItemAttrConfig holyItemAttrConfig;
                bool result2 = this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, i), out holyItemAttrConfig);
                if (result2)
                {
                    result = this.m_HolyItemAttrs[this.Id2AttrKey(unitId, i)].Skill;
                    bool flag = !string.IsNullOrEmpty(result);
                    if (flag)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        public UnitSkillConfig HolyItemSkill(int unitId)
        {
            // Starts the search at level 10, so it exports the skill of the highest level at or
            // below 10 that defines one.
            string skillForLevel = this.GetSkillForLevel(unitId, 10);
            return SingleComponent<BehaviourComponent>.Instance.ExportSkillConfig(skillForLevel, false);
        }

        /// <summary>
        /// MaxLevel from the unit's config, or 0 for an unknown unit; LimitHolyItemLevel uses it as
        /// the upper bound.
        /// </summary>
        public int GetHolyItemMaxLevelForUnit(int unitId)
        {
            HolyItemConfig holyItemConfig;
            bool result = this.dict.TryGetValue(unitId, out holyItemConfig);
            if (result)
            {
                return holyItemConfig.MaxLevel;
            }
            return 0;
        }

        /// <summary>
        /// Name and value of one stage attribute at the clamped level. The result is (null, 0) when
        /// the level row or the unit config is missing, or when index is past the unit's stage
        /// attribute names.
        /// </summary>
        public (string, float) GetAttrForLevel(int index, int unitId, int level)
        {
            level = this.LimitHolyItemLevel(unitId, level);
            HolyItemAttrConfig holyItemAttrConfig;
            bool flag = !this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, level), out holyItemAttrConfig);
            (string, float) result;
            if (flag)
            {
                result = (null, 0f);
            }
            else
            {
                HolyItemConfig holyItemConfig;
                bool flag2 = !this.dict.TryGetValue(unitId, out holyItemConfig);
                if (flag2)
                {
                    result = (null, 0f);
                }
                else
                {
                    bool flag3 = index > holyItemConfig.HolyItemStageAttr.Length - 1;
                    if (flag3)
                    {
                        result = (null, 0f);
                    }
                    else
                    {
                        string item = holyItemConfig.HolyItemStageAttr[index];
                        float item2 = holyItemAttrConfig.StageAttr[index];
                        result = (item, item2);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns base attributes followed by stage attributes as parallel arrays. With 2 base and
        /// 3 stage names, both arrays have 5 entries and the stage values start at index 2. A
        /// missing level row gives zero values, and an unknown unit gives (null, null).
        /// </summary>
        public (string[], float[]) GetAllAttrForLevel(int unitId, int level)
        {
            level = this.LimitHolyItemLevel(unitId, level);
            HolyItemConfig holyItemConfig;
            bool flag = !this.dict.TryGetValue(unitId, out holyItemConfig);
            (string[], float[]) result;
            if (flag)
            {
                result = (null, null);
            }
            else
            {
                string[] holyItemBaseAttr = holyItemConfig.HolyItemBaseAttr;
                float[] array = new float[holyItemBaseAttr.Length];
                for (int i = 0; i < holyItemBaseAttr.Length; i++)
                {
                    array[i] = this.GetBaseAttr(i, unitId, level);
                }
                string[] holyItemStageAttr = holyItemConfig.HolyItemStageAttr;
                float[] array2 = new float[holyItemStageAttr.Length];
                for (int j = 0; j < holyItemStageAttr.Length; j++)
                {
                    array2[j] = this.GetStageAttr(j, unitId, level);
                }
                string[] array3 = new string[holyItemBaseAttr.Length + holyItemStageAttr.Length];
                float[] array4 = new float[array.Length + array2.Length];
                holyItemBaseAttr.CopyTo(array3, 0);
                holyItemStageAttr.CopyTo(array3, holyItemBaseAttr.Length);
                array.CopyTo(array4, 0);
                array2.CopyTo(array4, array.Length);
                result = (array3, array4);
            }
            return result;
        }

        /// <summary>
        /// Base attribute names from the unit config, paired with their values at the clamped
        /// level; an unknown unit gives (null, null).
        /// </summary>
        public (string[], float[]) GetBaseAttrForLevel(int unitId, int level)
        {
            level = this.LimitHolyItemLevel(unitId, level);
            HolyItemConfig holyItemConfig;
            bool flag = !this.dict.TryGetValue(unitId, out holyItemConfig);
            (string[], float[]) result;
            if (flag)
            {
                result = (null, null);
            }
            else
            {
                string[] holyItemBaseAttr = holyItemConfig.HolyItemBaseAttr;
                float[] array = new float[holyItemBaseAttr.Length];
                for (int i = 0; i < holyItemBaseAttr.Length; i++)
                {
                    array[i] = this.GetBaseAttr(i, unitId, level);
                }
                result = (holyItemBaseAttr, array);
            }
            return result;
        }

        public (string[], float[]) GetStageAttrForLevel(int unitId, int level)
        {
            level = this.LimitHolyItemLevel(unitId, level);
            HolyItemConfig holyItemConfig;
            bool flag = !this.dict.TryGetValue(unitId, out holyItemConfig);
            (string[], float[]) result;
            if (flag)
            {
                result = (null, null);
            }
            else
            {
                string[] holyItemStageAttr = holyItemConfig.HolyItemStageAttr;
                float[] array = new float[holyItemStageAttr.Length];
                for (int i = 0; i < holyItemStageAttr.Length; i++)
                {
                    array[i] = this.GetStageAttr(i, unitId, level);
                }
                result = (holyItemStageAttr, array);
            }
            return result;
        }

        /// <summary>
        /// Value of one stage attribute from the level row; 0 for a negative level or a missing
        /// row. Callers pass indexes taken from the unit's stage name array.
        /// </summary>
        private float GetStageAttr(int index, int unitId, int level)
        {
            bool flag = level < 0;
            float result;
            if (flag)
            {
                result = 0f;
            }
            else
            {
                HolyItemAttrConfig holyItemAttrConfig;
                bool flag2 = !this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, level), out holyItemAttrConfig);
                if (flag2)
                {
                    result = 0f;
                }
                else
                {
                    result = holyItemAttrConfig.StageAttr[index];
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup as GetStageAttr, but reads BaseAttr.
        /// </summary>
        private float GetBaseAttr(int index, int unitId, int level)
        {
            bool flag = level < 0;
            float result;
            if (flag)
            {
                result = 0f;
            }
            else
            {
                HolyItemAttrConfig holyItemAttrConfig;
                bool flag2 = !this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, level), out holyItemAttrConfig);
                if (flag2)
                {
                    result = 0f;
                }
                else
                {
                    result = holyItemAttrConfig.BaseAttr[index];
                }
            }
            return result;
        }

        /// <summary>
        /// Same as GetUpgradeItemAndCountForLevel, but clamps the level first, so an unknown unit
        /// reads level 0.
        /// </summary>
        public (int[], int[]) GetUpgradeItemAndCount(int unitId, int level)
        {
            level = this.LimitHolyItemLevel(unitId, level);
            HolyItemAttrConfig holyItemAttrConfig;
            bool result = this.m_HolyItemAttrs.TryGetValue(this.Id2AttrKey(unitId, level), out holyItemAttrConfig);
            if (result)
            {
                return (holyItemAttrConfig.UpgradeItem, holyItemAttrConfig.UpgradeItemCount);
            }
            return (null, null);
        }

        /// <summary>
        /// Clamps to 0..MaxLevel; an unknown unit has a max of 0, so every level becomes 0.
        /// </summary>
        private int LimitHolyItemLevel(int unitId, int level)
        {
            return UnityEngine.Mathf.Clamp(level, 0, this.GetHolyItemMaxLevelForUnit(unitId));
        }

        /// <summary>
        /// Packs unit and level into one key, e.g. unit 12 at level 3 gives 1203; keys stay
        /// distinct only while the level is 0 to 99.
        /// </summary>
        private int Id2AttrKey(int unitId, int level)
        {
            return unitId * 100 + level;
        }

        /// <summary>
        /// Totals the upgrade costs of every level from level down to 0 and merges the counts by
        /// item id; level comes first in the parameter list here. Example: a level 1 row with A×3
        /// and B×1 plus a level 0 row with A×5 gives A 8, B 1. Levels without a row are skipped,
        /// and the level is not clamped.
        /// </summary>
        public Dictionary<int, int> GetRollbackHolyReward(int level, int unitId)
        {
            Dictionary<int, int> rewards = new Dictionary<int, int>();
            for (int i = level; i >= 0; i--)
            {
                var data = HolyItemConfigCategory.Instance.GetUpgradeItemAndCountForLevel(unitId, i);
                if (data.Item1 != null && data.Item2 != null)
                {
                    for (int index = 0; index < data.Item1.Length; index++)
                    {
                        if (rewards.ContainsKey(data.Item1[index]))
                        {
                            rewards[data.Item1[index]] += data.Item2[index];
                        }
                        else
                        {
                            rewards.Add(data.Item1[index], data.Item2[index]);
                        }
                    }
                }
            }
            return rewards;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(HolyItemConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "HolyItem/HolyItemConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
