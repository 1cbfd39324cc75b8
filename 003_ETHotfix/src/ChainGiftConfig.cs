// ReSharper disable ConvertToNullCoalescingCompoundAssignment
#pragma warning disable CS1591
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Groups the chain gift rows by their Group value once the base theme category has
    /// initialized. GetGroup returns null for a group number that has no rows.
    /// </summary>
    public class ChainGiftConfigCategory : ThemeConfigCategory
    {
        Dictionary<int, ChainGiftGroupConfig> m_Groups;
        public int GroupCount => m_Groups.Count;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, ChainGiftGroupConfig>();
            dict.Foreach
            (
                key => 
                {
                    // The first row of a group creates the group through
                    // ChainGiftGroupConfig.Create, and later rows are appended. Each group's
                    // Configs therefore follows the order in which dict yields the keys.
                    ChainGiftConfig cfg = dict[key] as ChainGiftConfig;
                    if (m_Groups.ContainsKey(cfg.Group))
                    {
                        m_Groups[cfg.Group].Add(cfg);
                    }
                    else 
                    {
                        m_Groups.Add(cfg.Group, ChainGiftGroupConfig.Create(cfg));
                    }
                }
            );
        }

        public ChainGiftGroupConfig GetGroup(int group) => m_Groups.TryGetValue(group, out var config) ? config : null;

    }

    public class ChainGiftConfig: ThemeConfig
    {
    }

    /// <summary>
    /// Rows that share one Group number; Count mirrors the size of Configs.
    /// </summary>
    public class ChainGiftGroupConfig
    {
        public int Group;
        public int Count => Configs.Count;
        public List<ChainGiftConfig> Configs = new List<ChainGiftConfig>();

        public static ChainGiftGroupConfig Create(ChainGiftConfig cfg) 
        { 
            ChainGiftGroupConfig group = new ChainGiftGroupConfig();
            group.Group = cfg.Group;
            group.Add(cfg);
            return group;
        }

        public void Add(ChainGiftConfig cfg) 
        {
            Configs.Add(cfg);
        }

    }
}
