/*
 * Loads upgrade-cost rows and groups them by Quality into CollectionLevelGroupConfig objects so
 * that a quality's rows can be searched together; Instance is published in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class CollectionLevelConfigCategory : ACategory<CollectionLevelConfig>
    {
        /// <summary>
        /// 同品质分组
        /// </summary>
        private Dictionary<int, CollectionLevelGroupConfig> m_Groups;

        public static CollectionLevelConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Groups = new Dictionary<int, CollectionLevelGroupConfig>();
            // The first row seen for a quality creates its group and later ones are appended, so
            // each group's row order follows the order dict.Foreach visits them.
            dict.Foreach((key, value) =>
            {
                if (!m_Groups.ContainsKey(value.Quality))
                {
                    m_Groups.Add(value.Quality, CollectionLevelGroupConfig.Create(value));
                }
                else
                {
                    m_Groups[value.Quality].AddConfig(value);
                }
            });
        }

        public CollectionLevelGroupConfig GetGroupConfig(int quality)
        {
            // Returns null for a quality that has no rows.
            if (m_Groups.TryGetValue(quality, out var config))
            {
                return config;
            }
            return null;
        }

        public override System.Type ConfigType => typeof(CollectionLevelConfig);

        public override string ConfigFile => "Collection/CollectionLevelConfig";

        public override void EndInit()
        {
            base.EndInit();

            Instance = this;
        }
    }
}
