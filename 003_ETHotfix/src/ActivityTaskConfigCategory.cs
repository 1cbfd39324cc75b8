/*
 * Groups task rows by their Group column into lists and records the lowest and highest row key in
 * each group. Lookups by group return either that list or those bounds. GetUpper, GetLower and
 * GetBounds index the bounds dictionary directly, so an unknown group throws KeyNotFoundException;
 * GetTasks(group) goes through CollectionHelper.GetValue instead.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public abstract class ActivityTaskConfigCategory : ACategory<ActivityTaskConfig>
    {
        protected Dictionary<int, List<ActivityTaskConfig>> m_Group2List;
        /// <summary>
        /// Maps each group to a pair {lowest key, highest key}; a 0 in the first slot is read as
        /// "not set yet".
        /// </summary>
        protected Dictionary<int, int[]> m_Group2Bounds;

        /// <summary>
        /// The number of distinct groups, not a group id.
        /// </summary>
        public int Group => m_Group2List.Count;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Group2List = new Dictionary<int, List<ActivityTaskConfig>>();
            m_Group2Bounds = new Dictionary<int, int[]>();
            foreach (var pair in dict)
            {
                var group = pair.Value.Group;
                List<ActivityTaskConfig> list;
                if (!m_Group2List.TryGetValue(group, out list))
                {
                    list = new List<ActivityTaskConfig>();
                    m_Group2List.Add(group, list);
                    m_Group2Bounds.Add(group, new int[] { 0, 0 });
                }
                list.Add(pair.Value);
                var i = m_Group2Bounds[group];
                // For example, keys 5, 3 and 8 in one group give bounds {3, 8}.
                if (i[0] == 0 || i[0] > pair.Key)
                {
                    i[0] = pair.Key;
                }
                if (i[1] < pair.Key)
                {
                    i[1] = pair.Key;
                }
            }
        }

        public Dictionary<int, ActivityTaskConfig> GetTasks()
        {
            // Returns the category's own dictionary rather than a copy.
            return dict;
        }

        public Dictionary<int, List<ActivityTaskConfig>> GetGroupTasks()
        {
            return m_Group2List;
        }

        public IEnumerable<int> GetGroups()
        {
            return m_Group2List.Keys;
        }

        public List<ActivityTaskConfig> GetTasks(int group)
        {
            return CollectionHelper.GetValue(m_Group2List, group);
        }

        public bool HasGroup(int group)
        {
            return m_Group2List.ContainsKey(group);
        }

        public ActivityTaskConfig GetLast()
        {
            // Reads the MaxId of the ACategory base and indexes dict with it.
            return dict[((ACategory)this).MaxId];
        }

        public int GetUpper(int group)
        {
            return m_Group2Bounds[group][1];
        }

        public int GetLower(int group)
        {
            return m_Group2Bounds[group][0];
        }

        public (int, int) GetBounds(int group)
        {
            var i = m_Group2Bounds[group];
            return (i[0], i[1]);
        }
    }
}
