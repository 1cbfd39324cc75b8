/*
 * Holds the pool rows that share one Group and picks one of them at random, passing each row's
 * Weight as its selection weight.
 */
namespace ETHotfix
{
    using System.Collections.Generic;

    using ETModel;
    public class EmblemPoolGroupConfig
    {
        public List<EmblemPoolConfig> Configs;
        /// <summary>
        /// Seeds the list with its first config, so a group made through Create is never empty.
        /// </summary>
        public static EmblemPoolGroupConfig Create(EmblemPoolConfig config)
        {
            return new EmblemPoolGroupConfig()
            {
                Configs = new List<EmblemPoolConfig>() { config }
            };
        }
        public void AddConfig(EmblemPoolConfig config)
        {
            Configs.Add(config);
        }
        public EmblemPoolConfig GetRandomConfig(RandomX random)
        {
            return random.Select(Configs, (cfg, weight) => cfg.Weight);
        }
    }
}
