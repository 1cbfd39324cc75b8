/*
 * Holds the upgrade-cost rows of one quality, answers which row covers a given level or star, and
 * tracks the highest MaxLevel among them.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class CollectionLevelGroupConfig
    {
        /// <summary>
        /// 升级材料配置
        /// </summary>
        public List<CollectionLevelConfig> LevelCfgs;
        /// <summary>
        /// 最大星级
        /// </summary>
        public int MaxLevel { get; private set; }

        public static CollectionLevelGroupConfig Create(CollectionLevelConfig cfg)
        {
            CollectionLevelGroupConfig group = new CollectionLevelGroupConfig()
            {
                LevelCfgs = new List<CollectionLevelConfig>()
            };

            group.AddConfig(cfg);
            return group;
        }

        /// <summary>
        /// Relies on LevelCfgs already existing, which Create ensures. MaxLevel starts at 0 and
        /// only rises: rows covering 1 to 10 and 11 to 20 give 20.
        /// </summary>
        public void AddConfig(CollectionLevelConfig cfg)
        {
            MaxLevel = System.Math.Max(MaxLevel, cfg.MaxLevel);

            LevelCfgs.Add(cfg);
        }

        public CollectionLevelConfig GetConfigByLevel(int level)
        {
            // Scans in insertion order with inclusive bounds and returns the first match, so where
            // ranges overlap the earlier row wins; null when no row covers the level.
            foreach (var cfg in LevelCfgs)
            {
                if (level >= cfg.MinLevel && level <= cfg.MaxLevel)
                {
                    return cfg;
                }
            }
            return null;
        }

        public CollectionLevelConfig GetConfigByStar(int star)
        {
            foreach (var cfg in LevelCfgs)
            {
                if (cfg.Star == star)
                {
                    return cfg;
                }
            }
            return null;
        }

    }
}
