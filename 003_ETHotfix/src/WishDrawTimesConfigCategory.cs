/*
 * Indexes wish-draw count rows by group and then by draw count, and answers which counts are
 * configured for a group. GetLastConfigTimes finds the nearest configured count below a given one.
 * Instance is set in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 许愿池抽奖次数
    /// </summary>
    [Config(-1073741568)]
    public class WishDrawTimesConfigCategory: ACategory<WishDrawTimesConfig>
    {
        private Dictionary<int, Dictionary<int, WishDrawTimesConfig>> m_Groups;

        public static WishDrawTimesConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new();
            foreach (var value in dict.Values)
            {
                if (!m_Groups.TryGetValue(value.Group, out var groups))
                {
                    groups = new();
                    m_Groups.Add(value.Group, groups);
                }
                // Dictionary.Add throws ArgumentException on a repeated Times value within a
                // group.
                groups.Add(value.Times, value);
            }
        }

        public bool Exists(int group, int times)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return false;
            }
            return groups.ContainsKey(times);
        }
        public WishDrawTimesConfig GetConfig(int group, int times)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return null;
            }

            return groups.GetValue(times);
        }

        /// <summary>
        /// Returns the shared inner dictionary, or null when the group is missing.
        /// </summary>
        public Dictionary<int, WishDrawTimesConfig> GetConfigs(int group)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return null;
            }
            return groups;
        }

        /// <summary>
        /// Returns the largest key below times. It scans in enumeration order and stops at the
        /// first key not below it, so keys must come in ascending order. With keys 10, 50 and 100,
        /// times 50 gives 10, times 10 gives 0 and times 200 gives 100; a missing group also gives
        /// 0.
        /// </summary>
        public int GetLastConfigTimes(int group, int times)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return 0;
            }

            int lastTimes = 0;
            foreach (var pair in groups)
            {
                // The comparison is strictly less than, so a count equal to times is not its own
                // last count.
                if (pair.Key < times)
                {
                    lastTimes = pair.Key;
                }
                else
                {
                    break;
                }
            }
            return lastTimes;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(WishDrawTimesConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Theme/WishDrawTimesConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
