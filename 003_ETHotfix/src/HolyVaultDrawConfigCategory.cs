/*
 * Loads the holy vault draw rows and groups them by Type so a draw can be made from one group.
 * OnInitialized files each row into a HolyVaultDrawGroupConfig and then has every group build its
 * weight arrays. Select and SelectGuard on a group then pick an entry by those weights. Lookups by
 * type, entry index or class id go through the group's row list. EndInit publishes the category
 * through the static Instance.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
	[Config]
	public class HolyVaultDrawConfigCategory : ACategory<HolyVaultDrawConfig>
	{
		public static HolyVaultDrawConfigCategory Instance;

		/// <summary>
		/// Keyed by HolyVaultDrawConfig.Type. Each group holds every row sharing that type.
		/// </summary>
		private Dictionary<int, HolyVaultDrawGroupConfig> m_Groups = new Dictionary<int, HolyVaultDrawGroupConfig>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            foreach (HolyVaultDrawConfig config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Type, out var group))
                {
                    group = HolyVaultDrawGroupConfig.Create(config);
                    m_Groups.Add(config.Type, group);
                }
                group.Add(config);
            }

            // Weights are built only after all rows are added, because BuildWeights sizes its
            // arrays from the current row count. A row added afterwards would have no weight slot
            // and could never be chosen by index.
            foreach (var item in m_Groups)
            {
                item.Value.BuildWeights();
            }
        }

        public HolyVaultDrawGroupConfig GetGroupConfig(int type) => m_Groups.GetValue(type);

        /// <summary>
        /// Searches the type's rows one by one for a matching Index. Returns null when the type or
        /// the index is absent, and the first match if an Index repeats.
        /// </summary>
        public HolyVaultDrawConfig GetConfig(int type, int index)
        {
            var configs = this.GetBoxBonus(type);
            if (configs != null)
            {
                var config = configs.Find(a => a.Index == index);
                if (config != null)
                {
                    return config;
                }
            }
            return null;
        }

        public Dictionary<int, HolyVaultDrawGroupConfig> GetConfigs()
        {
            return m_Groups;
        }

        public bool Exists(int type)
        {
            return m_Groups.ContainsKey(type);
        }

        /// <summary>
        /// Returns the group's own list, not a copy. Changes made by a caller also change the
        /// group, while its weight arrays stay as they were built.
        /// </summary>
        public List<HolyVaultDrawConfig> GetBoxBonus(int type)
        {
            if (m_Groups.TryGetValue(type, out var group))
            {
                return group.GetItems();
            }
            return null;
        }

        /// <summary>
        /// Returns the Amount of the first row in the type whose ClassId matches, or 0 when there
        /// is none or the type is unknown.
        /// </summary>
        public int GetBoxBonuNum(int type, int classId)
        {
            var configs = this.GetBoxBonus(type);
            if (configs != null)
            {
                var config = configs.Find(a => a.ClassId == classId);
                if (config != null)
                {
                    return config.Amount;
                }
            }
            return 0;
        }

        public override Type ConfigType => typeof(HolyVaultDrawConfig);

		public override string ConfigFile => "HolyVault/HolyVaultDrawConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// Keeps one group's rows in load order, with weight arrays parallel to them, so an index
    /// chosen from a weight array is also the row index in m_Datas.
    /// </summary>
    public class HolyVaultDrawGroupConfig
    {
        private List<HolyVaultDrawConfig> m_Datas = new List<HolyVaultDrawConfig>();

        int m_TotalWeight;
        int[] m_Weights;
        /// <summary>
        /// Same length as m_Weights, but non-zero only for rows whose Index passes CheckBigReward.
        /// </summary>
        int[] m_GuardWeights;

        public int Id { get; private set; }

        public static HolyVaultDrawGroupConfig Create(HolyVaultDrawConfig config)
        {
            return new HolyVaultDrawGroupConfig()
            {
                Id = config.Type
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<HolyVaultDrawConfig> GetItems()
        {
            return m_Datas;
        }

        public void Add(HolyVaultDrawConfig config)
        {
            m_Datas.Add(config);
        }

        /// <summary>
        /// Example: rows with Index 1, 2 and 6 and weights 10, 5 and 3 give m_Weights {10, 5, 3},
        /// m_GuardWeights {10, 0, 3} and m_TotalWeight 18.
        /// </summary>
        public void BuildWeights()
        {
            m_TotalWeight = 0;
            m_Weights = new int[m_Datas.Count];
            m_GuardWeights = new int[m_Datas.Count];
            for (int i = 0; i < m_Weights.Length; i++)
            {
                m_Weights[i] = m_Datas[i].Weight;
                if (CheckBigReward(m_Datas[i].Index))
                {
                    m_GuardWeights[i] = m_Datas[i].Weight;
                } 
                else
                {
                    m_GuardWeights[i] = 0;
                }
                m_TotalWeight += m_Weights[i];
            }
        }

        public bool CheckBigReward(int id)
        {
            return id == 1 || id == 6 || id == 11 || id == 16;
        }

        public HolyVaultDrawConfig Select(RandomX random)
        {
            int index = random.Select(m_Weights, m_TotalWeight);
            return m_Datas[index];
        }

        public HolyVaultDrawConfig SelectGuard(RandomX random)
        {
            // Uses the guard weights, in which every row outside CheckBigReward has weight 0.
            int index = random.Select(m_GuardWeights, -1);
            return m_Datas[index];
        }
    }
}
