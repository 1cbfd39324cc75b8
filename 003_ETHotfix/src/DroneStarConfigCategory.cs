/*
 * Client-and-server table of drone star rows, regrouped after load by group and then Level, so a
 * row can be looked up by both keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.ClientAndServer)]
	public class DroneStarConfigCategory: ACategory<DroneStarConfig>
	{
		private Dictionary<int, Dictionary<int, DroneStarConfig>> m_Groups;

        public static DroneStarConfigCategory Instance;

        protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Groups = new Dictionary<int, Dictionary<int, DroneStarConfig>>();
			foreach (var cfg in dict.Values)
			{
				if (!m_Groups.TryGetValue(cfg.Group, out var group))
				{
					group = new Dictionary<int, DroneStarConfig>();
					m_Groups.Add(cfg.Group, group);
				}
				
				// A repeated Level within one group makes Dictionary.Add throw.
				group.Add(cfg.Level, cfg);
			}
		}

		public DroneStarConfig GetConfig(int group, int level)
		{
			return m_Groups.Get(group, level);
		}
		
		public int GetMaxLevel(int group)
		{
			if (!m_Groups.TryGetValue(group, out var cfgs))
			{
				return 0;
			}

			// The max level is taken as the number of rows in the group, so levels 1..N with no
			// gaps give N.
			return cfgs.Count;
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
		
		public List<DroneStarConfig> GetConfigs(int group)
		{
			if (!m_Groups.TryGetValue(group, out var cfgs))
			{
				return null;
			}

			// Returns null for an unknown group rather than an empty list.
			return cfgs.Values.ToList();
		}
		
		public override Type ConfigType => typeof (DroneStarConfig);
		public override string ConfigFile => "Drone/DroneStarConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }
}
