/*
 * Client-and-server table of drone level bands, regrouped after load by group and then Index, so
 * callers can find the band that holds a level or the top level of a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.ClientAndServer)]
	public class DroneLevelConfigCategory: ACategory<DroneLevelConfig>
	{
		private Dictionary<int, Dictionary<int, DroneLevelConfig>> m_Groups;

        public static DroneLevelConfigCategory Instance;

        protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Groups = new Dictionary<int, Dictionary<int, DroneLevelConfig>>();
			foreach (var cfg in dict.Values)
			{
				if (!m_Groups.TryGetValue(cfg.Group, out var group))
				{
					group = new Dictionary<int, DroneLevelConfig>();
					m_Groups.Add(cfg.Group, group);
				}
				
				// A repeated Index within one group makes Dictionary.Add throw.
				group.Add(cfg.Index, cfg);
			}
		}

		/// <summary>
		/// Returns the first band in the group whose Min..Max range holds lv, or null when none
		/// does. With bands 1-10 and 11-20, lv 15 gives the second.
		/// </summary>
		public DroneLevelConfig GetConfig(int group, int lv)
		{
			var configs = GetConfigs(group);
			DroneLevelConfig result = null;
			foreach (var cfg in configs)
			{
				if (cfg.Min <= lv && lv <= cfg.Max)
				{
					result = cfg;
					break;
				}
			}

			return result;
		}

		public int GetMaxLevel(int group)
		{
			if (!m_Groups.TryGetValue(group, out var cfgs))
			{
				return 0;
			}

			// Reads the entry whose Index equals the group size, so with Index values 1..N this is
			// the Max of band N.
			return cfgs[cfgs.Count].Max;
		}

		/// <summary>
		/// The highest max level over all groups (0 when there are none).
		/// </summary>
		public int GetMaxLevel()
		{
			// The Count check is needed because Enumerable.Max throws on an empty sequence.
			return m_Groups.Count == 0 ? 0 : m_Groups.Keys.Max(g => GetMaxLevel(g));
		}

		public List<int> GetGroups()
		{
			return m_Groups.Keys.ToList();
		}
		
		public List<DroneLevelConfig> GetConfigs(int group)
		{
			if (!m_Groups.TryGetValue(group, out var cfgs))
			{
				return null;
			}

			return cfgs.Values.ToList();
		}
		
		public override Type ConfigType => typeof (DroneLevelConfig);
		public override string ConfigFile => "Drone/DroneLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }
}
