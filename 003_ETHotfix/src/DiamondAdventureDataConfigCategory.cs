/*
 * Loads the diamond adventure rows and groups them by Level after loading. Callers can then fetch
 * all cells of one difficulty, or one cell by level and position. The grouping is built in
 * OnInitialized, and the static Instance is set in EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DiamondAdventureDataConfigCategory : ACategory<DiamondAdventureDataConfig>
    {
        /// <summary>
        /// Maps Level to the rows of that level, in the order dict.Foreach visits them.
        /// </summary>
        private Dictionary<int, List<DiamondAdventureDataConfig>> m_Dictionary;

        public static DiamondAdventureDataConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Dictionary = new Dictionary<int, List<DiamondAdventureDataConfig>>();
            dict.Foreach(OnForeach);

            void OnForeach(int key, DiamondAdventureDataConfig value)
            {
                if (!m_Dictionary.ContainsKey(value.Level))
                {
                    m_Dictionary.Add(value.Level, new List<DiamondAdventureDataConfig>());
                }
                m_Dictionary[value.Level].Add(value);
            }
        }

        public List<DiamondAdventureDataConfig> GetConfigs(int level)
        {
            // Returns the shared list itself, so changes by a caller alter the cache. An unknown
            // level gives null.
            if (m_Dictionary.ContainsKey(level)) return m_Dictionary[level];
            return null;
        }

        public DiamondAdventureDataConfig GetConfig(int level, int index)
        {
            if (m_Dictionary.ContainsKey(level))
            {
                // Linear scan in which the first row whose Index matches wins. Null is returned if
                // the level or the index is absent.
                foreach (var item in m_Dictionary[level])
                {
                    if (index == item.Index) return item;
                }
            }
            return null;
        }

        public override System.Type ConfigType => typeof(DiamondAdventureDataConfig);

        public override string ConfigFile => "DiamondAdventureDataConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
