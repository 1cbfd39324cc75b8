/*
 * Indexes holy vault configs by group and then by level in OnInitialized. Lookups work per group:
 * a single config, the level count, the list of groups and all configs of a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class HolyVaultConfigCategory : ACategory<HolyVaultConfig>
	{
		// { group, { level, config } }
		private Dictionary<int, Dictionary<int, HolyVaultConfig>> m_Groups;

		public static HolyVaultConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, Dictionary<int, HolyVaultConfig>>();
			foreach (var cfg in dict.Values)
			{
				Dictionary<int, HolyVaultConfig> levelConfigs;
				if (!m_Groups.TryGetValue(cfg.Group, out levelConfigs))
				{
					levelConfigs = new Dictionary<int, HolyVaultConfig>();
					m_Groups.Add(cfg.Group, levelConfigs);
				}
				// Two configs with the same level in one group make Dictionary.Add throw, so each
				// group and level pair must be unique.
				levelConfigs.Add(cfg.Level, cfg);
			}
		}

		public HolyVaultConfig GetConfig(int group, int level)
		{
			return m_Groups.Get(group, level);
		}

		/// <summary>
		/// Counts the group's configs rather than reading the highest level number, so it equals
		/// the top level only when levels run from 1 to n without gaps; 0 for an unknown group.
		/// </summary>
		public int GetMaxLevel(int group)
		{
			Dictionary<int, HolyVaultConfig> levelConfigs;
			if (!m_Groups.TryGetValue(group, out levelConfigs))
			{
				return 0;
			}
			return levelConfigs.Count;
		}

		/// <summary>
		/// Returns a new list on each call.
		/// </summary>
		public List<int> GetGroups()
		{
			return m_Groups.Keys.ToList();
		}

		/// <summary>
		/// Null for an unknown group. The list follows dictionary enumeration order and is not
		/// sorted by level.
		/// </summary>
		public List<HolyVaultConfig> GetConfigs(int group)
		{
			Dictionary<int, HolyVaultConfig> levelConfigs;
			if (!m_Groups.TryGetValue(group, out levelConfigs))
			{
				return null;
			}
			return levelConfigs.Values.ToList();
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(HolyVaultConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "HolyVault/HolyVaultConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
