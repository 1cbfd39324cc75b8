/*
 * Loads the awakening table and then derives two summaries across all rows: the smallest NeedStar,
 * and for each NeedStar the highest Level. EndInit publishes the loaded category through the
 * static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipAwakeConfigCategory : ACategory<EquipAwakeConfig>
	{
		/// <summary>
		/// Starts at int.MaxValue so the first row lowers it. It stays at int.MaxValue if the table
		/// is empty.
		/// </summary>
		public int MinStar = int.MaxValue;
		/// <summary>
		/// The number of loaded rows, not the largest Level value.
		/// </summary>
		public int MaxAwake { get { return Count; } }
        public Dictionary<int, int> m_AwakeLimit;
		protected override void OnInitialized()
		{
			base.OnInitialized();
            m_AwakeLimit = new Dictionary<int, int>();
            dict.Foreach((k, v) =>
            {
                var config = v;
                if (config.NeedStar < MinStar)
                {
                    MinStar = config.NeedStar;
                }
                // Keeps the largest Level per star count. For example, rows (NeedStar 3, Level 1),
                // (3, 2) and (4, 3) give {3: 2, 4: 3}.
                if (m_AwakeLimit.ContainsKey(config.NeedStar))
                {
                    if (config.Level > m_AwakeLimit[config.NeedStar])
                    {
                        m_AwakeLimit[config.NeedStar] = config.Level;
                    }
                }
                else
                {
                    m_AwakeLimit.Add(config.NeedStar, config.Level);
                }
            });
        }
		public static EquipAwakeConfigCategory Instance;
		public override Type ConfigType => typeof(EquipAwakeConfig);
		public override string ConfigFile => "Equip/EquipAwakeConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
