/*
 * Loads the trial level tiers, sorts them by MaxPower, and maps a power value to the first tier
 * whose MaxPower exceeds it, falling back to the highest tier.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TrialLevelConfigCategory : ACategory<TrialLevelConfig>
    {
        /// <summary>
        /// Difficulty tiers sorted ascending by MaxPower, as GetConfig needs them.
        /// </summary>
        private List<TrialLevelConfig> m_Configs;
        public static TrialLevelConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new List<TrialLevelConfig>();
            // Any dictionary order is fine here, because the sort below fixes the order.
            DictionaryExtend.Foreach(dict, delegate (int key)
            {
                m_Configs.Add(dict[key]);
            });
            m_Configs.Sort((a, b) => a.MaxPower.CompareTo(b.MaxPower));
        }
        public TrialLevelConfig GetConfig(long power)
        {
            // With MaxPower 100 and 500, a power of 100 fails the strict less-than check and gets
            // the 500 tier. A power of 900 drops to the last tier.
            for (var i = 0; i < m_Configs.Count; i++)
            {
                if (power < m_Configs[i].MaxPower)
                    return m_Configs[i];
            }
            return m_Configs[m_Configs.Count - 1];
        }
        public override Type ConfigType
        {
            get
            {
                return typeof(TrialLevelConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "TrialLevelConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            // Instance is set only here, after initialization.
            Instance = this;
        }
    }

}
