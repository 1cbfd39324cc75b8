/*
 * Loads the diamond adventure task rows, groups them by TaskType and sorts each group by Level.
 * GetConfigs then picks, for each task type, the row whose Level is one past the value the
 * adventure reports for that type. OnInitialized must run before GetConfigs, since m_Dictionary is
 * created there.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DiamondAdventureTaskConfigCategory : ACategory<DiamondAdventureTaskConfig>
    {
        private Dictionary<int, List<DiamondAdventureTaskConfig>> m_Dictionary;

        public static DiamondAdventureTaskConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Dictionary = new Dictionary<int, List<DiamondAdventureTaskConfig>>();
            dict.Foreach(OnForeach);

            void OnForeach(int key, DiamondAdventureTaskConfig value)
            {
                if (!m_Dictionary.ContainsKey(value.TaskType))
                {
                    m_Dictionary.Add(value.TaskType, new List<DiamondAdventureTaskConfig>());
                }
                m_Dictionary[value.TaskType].Add(value);
            }

            // Sorting after grouping orders each list by Level. GetConfigs relies on this when it
            // stops at the first match.
            foreach (var values in m_Dictionary.Values)
            {
                values.SortQ(GetSort, true);
            }
        }

        /// <summary>
        /// Packs Level into a ulong key via SetSortValueBits, so only Level affects the order.
        /// </summary>
        private ulong GetSort(DiamondAdventureTaskConfig config)
        {
            ulong value = 0;
            value.SetSortValueBits(0, 10, config.Level);
            return value;
        }

        public List<DiamondAdventureTaskConfig> GetConfigs(DiamondAdventure adventure)
        {
            List<DiamondAdventureTaskConfig> list = new List<DiamondAdventureTaskConfig>();
            foreach (var configs in m_Dictionary.Values)
            {
                // configs[0] always exists because a list is only created when a row is added to
                // it. Trace with levels 1, 2, 3: a value of 1 selects Level 2 and breaks. A value
                // of 3 finds no Level 4, so the Level 3 row is added because it equals the list
                // count.
                int level = adventure.GetTaskRewardValue(configs[0].TaskType);
                foreach (var item in configs)
                {
                    if (item.Level - 1 == level)
                    {
                        list.Add(item);
                        break;
                    }
                    if (item.Level == configs.Count)
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public override System.Type ConfigType => typeof(DiamondAdventureTaskConfig);

        public override string ConfigFile => "DiamondAdventureTaskConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
