/*
 * Indexes achievement rows by Group and then by Level after loading. It answers lookups of one
 * row, a group's level count and the list of groups. The static Instance is set in EndInit.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DiceMapAchieveConfigCategory : ACategory<DiceMapAchieveConfig>
    {
        // key1:类型  key2:等级
        private Dictionary<int, Dictionary<int, DiceMapAchieveConfig>> m_Groups;
        public static DiceMapAchieveConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, Dictionary<int, DiceMapAchieveConfig>>();
            foreach (DiceMapAchieveConfig config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Group, out var groupDict))
                {
                    groupDict = new Dictionary<int, DiceMapAchieveConfig>();
                    m_Groups.Add(config.Group, groupDict);
                }
                // Dictionary.Add throws if two rows share the same group and level, so loading
                // fails on such duplicates.
                groupDict.Add(config.Level, config);
            }
        }

        public DiceMapAchieveConfig GetConfig(int group, int level)
        {
            return m_Groups.Get(group, level);
        }

        /// <summary>
        /// Returns how many levels the group has, taken as its highest level. This equals the top
        /// level only when levels run from 1 without gaps. Unknown groups give 0.
        /// </summary>
        public int GetMaxLevel(int group)
        {
            if(!m_Groups.TryGetValue(group,out var groupDict))
            {
                return 0;
            }
            return groupDict.Count;
        }

        public List<int> GetGroups()
        {
            // Returns a new list on each call, in the dictionary's key order.
            return m_Groups.Keys.ToList();
        }

        public override System.Type ConfigType => typeof(DiceMapAchieveConfig);

        public override string ConfigFile => "DiceMap/DiceMapAchieveConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
