/*
 * Flattens the tower reward rows into two parallel lists and walks them to find the first reward a
 * player has reached but not yet had marked by CheckServerAchieveBonus. EndInit publishes the
 * category as the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TowerRewardConfigCategory : ACategory<TowerRewardConfig>
    {
        /// <summary>
        /// Parallel lists in dictionary enumeration order: m_Ids[i] is the key under which
        /// m_Configs[i] was stored.
        /// </summary>
        private List<TowerRewardConfig> m_Configs;
        private List<int> m_Ids;
        public static TowerRewardConfigCategory Instance;

        /// <summary>
        /// Returns the cached list itself, not a copy.
        /// </summary>
        public List<int> Ids
        {
            get
            {
                return m_Ids;
            }
        }
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new List<TowerRewardConfig>();
            m_Ids = new List<int>();
            DictionaryExtend.Foreach(dict, delegate (int key)
            {
                m_Configs.Add(dict[key]);
                m_Ids.Add(key);
            });
        }
        /// <summary>
        /// Scans the rows in list order. A reached row that CheckServerAchieveBonus reports false
        /// for returns its id with true. A reached row it reports true for is skipped. The first
        /// unreached row ends the scan, returning its id with false. If every row is reached and
        /// reported true, the result is id 0 with false.
        /// </summary>
        public bool GetReach(Player player, out int id)
        {
            for (var i = 0; i < m_Configs.Count; i++)
            {
                // Row N counts as reached when TowerLevel - 1 >= N * 5. For example, Id 2 needs
                // TowerLevel 11 or more.
                if (player.Profile.TowerLevel - 1 >= m_Configs[i].Id * 5)
                {
                    if (!player.Role.CheckServerAchieveBonus(m_Configs[i].Id))
                    {
                        id = m_Configs[i].Id;
                        return true;
                    }
                }
                else
                {
                    id = m_Configs[i].Id;
                    return false;
                }
            }
            id = 0;
            return false;
        }
        public override Type ConfigType
        {
            get
            {
                return typeof(TowerRewardConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "TowerRewardConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
