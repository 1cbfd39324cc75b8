/*
 * Holds the cost rows of one emblem Group keyed by Mat, and tracks the largest Mat seen in
 * MaxCount.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class EmblemCostGroupConfig
    {
        public int MaxCount;
        public Dictionary<int, EmblemCostConfig> Configs;

        public static EmblemCostGroupConfig Create(EmblemCostConfig cfg)
        {
            var group = new EmblemCostGroupConfig {Configs = new Dictionary<int, EmblemCostConfig>()};
            group.AddConfig(cfg);
            return group;
        }

        public void AddConfig(EmblemCostConfig cfg)
        {
            Configs.Add(cfg.Mat, cfg);
            if (cfg.Mat > MaxCount)
            {
                MaxCount = cfg.Mat;
            }
        }

        /// <summary>
        /// Matches the exact Mat only. With Mats 1, 3 and 5, amount 2 gives null and MaxCount is 5.
        /// </summary>
        public EmblemCostConfig GetConfig(int amount)
        {
            if (Configs.TryGetValue(amount, out var cfg))
            {
                return cfg;
            }

            return null;
        }
    }
}
