/*
 * Loads the adventure activity table and indexes its rows by Level, tracking the highest Level
 * seen. OnInitialized builds the index after the base category has loaded, GetLevelConfigs reads
 * it, and EndInit exposes the category through the static Instance.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
	/// 探险活动
	/// </summary>
	[ETModel.Config(-1073741568)]
    public class ActivityAdventureConfigCategory : ActivityConfigCategory
    {
        private Dictionary<int, List<ActivityAdventureConfig>> m_Configs;
        /// <summary>
        /// Starts at 0, so MaxLevel stays 0 when every Level is 0 or below.
        /// </summary>
        private int m_MaxLevel;

        public static ActivityAdventureConfigCategory Instance;
        public int MaxLevel => m_MaxLevel;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new Dictionary<int, List<ActivityAdventureConfig>>();
            foreach (var kv in dict)
            {
                ActivityAdventureConfig config = kv.Value as ActivityAdventureConfig;
                if (config.Level > m_MaxLevel)
                {
                    m_MaxLevel = config.Level;
                }

                if (!m_Configs.TryGetValue(config.Level, out var configs))
                {
                    configs = new List<ActivityAdventureConfig>();
                    m_Configs.Add(config.Level, configs);
                }

                configs.Add(config);
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes to it alter the index; a level
        /// with no rows gives null.
        /// </summary>
        public List<ActivityAdventureConfig> GetLevelConfigs(int level)
        {
            if (m_Configs.TryGetValue(level, out var config))
            {
                return config;
            }

            return null;
        }

        public override System.Type ConfigType => typeof(ActivityAdventureConfig);

        public override string ConfigFile => "Activity/ActivityAdventureConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
