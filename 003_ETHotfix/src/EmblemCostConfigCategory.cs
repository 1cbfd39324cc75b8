/*
 * Client-and-server table of emblem cost rows, regrouped after load by Group into
 * EmblemCostGroupConfig objects that key each row by its Mat. This lets a cost be found for a
 * group and a part count.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.ClientAndServer)]
	public class EmblemCostConfigCategory : ACategory<EmblemCostConfig>
    {
        public const int MaxMat = 5;

        private Dictionary<int, EmblemCostGroupConfig> m_Configs;
        
        public static EmblemCostConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Configs = new Dictionary<int, EmblemCostGroupConfig>();
            // Returning from the lambda moves on to the next key. The first row of a Group creates
            // its group object and later rows join it; a repeated Mat in one Group throws.
            dict.Foreach(key => {
                var cfg = dict[key];
                if (m_Configs.ContainsKey(cfg.Group))
                {
                    m_Configs[cfg.Group].AddConfig(cfg);
                    return;
                }
                
                m_Configs.Add(cfg.Group, EmblemCostGroupConfig.Create(cfg));
            });
        }

        public EmblemCostConfig GetCostConfig(int group)
        {
            // Same as asking for a Mat of 1.
            return GetCostConfig(group, 1);
        }

        public EmblemCostConfig GetCostConfig(int group, int amount)
        {
            if (m_Configs.TryGetValue(group, out  var cfg))
            {
                return cfg.GetConfig(amount);
            }

            // Null when the group is unknown; GetConfig also gives null when the Mat is missing.
            return null;
        }

        public EmblemCostGroupConfig GetGroupConfig(int group)
        {
            if (m_Configs.TryGetValue(group, out var cfg))
            {
                return cfg;
            }

            return null;
        }

        public override Type ConfigType => typeof (EmblemCostConfig);
        public override string ConfigFile => "Emblem/EmblemCostConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
