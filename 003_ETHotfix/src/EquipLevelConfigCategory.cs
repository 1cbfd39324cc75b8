/*
 * Holds the equipment enhancement table for each equipment slot. Each row covers a band of levels
 * from MinLevel to MaxLevel, and rows are stored per EquipType, keyed by their MaxLevel. Lookups
 * find the band that holds a level, compute the experience at that level, and add up per-level
 * attribute gains across bands. EndInit publishes the category as Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipLevelConfigCategory : ACategory<EquipLevelConfig>
	{
		/// <summary>
		/// The highest MaxLevel over the rows of every type. GetLevelConfig expects each type to
		/// have a row ending exactly at this level.
		/// </summary>
		public int MaxLevel;
		private Dictionary<EquipType, Dictionary<int, EquipLevelConfig>> m_LevelConfigs;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Only these four types are prepared. A row of any other EquipType makes the indexer
			// below throw KeyNotFoundException.
			m_LevelConfigs = new Dictionary<EquipType, Dictionary<int, EquipLevelConfig>>
			{
				{ EquipType.Weapon, new Dictionary<int, EquipLevelConfig>() },
				{ EquipType.Helmet, new Dictionary<int, EquipLevelConfig>() },
				{ EquipType.Shoes, new Dictionary<int, EquipLevelConfig>() },
				{ EquipType.Clothes, new Dictionary<int, EquipLevelConfig>() }
			};
			dict.Foreach((key, value) =>
			{
				EquipLevelConfig config = value;
				MaxLevel = Mathf.Max(MaxLevel, config.MaxLevel);
				// A second row with the same type and MaxLevel is logged and dropped, and the
				// first row stays.
				if (!m_LevelConfigs[config.EquipType].ContainsKey(config.MaxLevel))
				{
					m_LevelConfigs[config.EquipType].Add(config.MaxLevel, config);
				}
				else
				{
					Log.Error($"配置了重复的装备强化配置：{config.Id}");
				}
			});
		}

		/// <summary>
		/// At or above the global MaxLevel, returns the top band. Otherwise returns the first band,
		/// in enumeration order, whose MaxLevel is at least the level, so the bands must be visited
		/// in ascending order. For example, bands ending at 10, 20 and 30 give level 15 the band
		/// ending at 20. Returns null when no band reaches the level.
		/// </summary>
		public EquipLevelConfig GetLevelConfig(EquipType equipType, int level)
		{
			if (level >= MaxLevel)
			{
				return m_LevelConfigs[equipType][MaxLevel];
			}
			foreach (var config in m_LevelConfigs[equipType])
			{
				if (level <= config.Key)
				{
					return config.Value;
				}
			}
			return null;
		}
		
		public int GetLevelExp(EquipType equipType, int level)
		{
			EquipLevelConfig config = GetLevelConfig(equipType, level);
			if (config == null)
			{
				return 0;
			}
			// For example, BExp 100, Exp 20, MinLevel 11 and level 15 give 100 + 20 * 4 = 180.
			return config.BExp + config.Exp * (level - config.MinLevel);
		}
		
		/// <summary>
		/// Walks the bands in order and stops at the first one whose MinLevel lies above the level.
		/// Each band reached adds (level − MinLevel) times its values to Attr1 and Attr2, with no
		/// cap at the band's own MaxLevel. For example, bands starting at 1 and 11 give level 15 14
		/// steps from the first band and 4 from the second.
		/// </summary>
		public Dictionary<string, Fix64> GetEquipLevelAttr(EquipType equipType, int level)
		{
			Dictionary<string, Fix64> result = new Dictionary<string, Fix64>();
			foreach (var config in m_LevelConfigs[equipType])
			{
				if (level < config.Value.MinLevel)
				{
					break;
				}
				int diffLevel = level - config.Value.MinLevel;
				result.AddValue(config.Value.Attr1, diffLevel * config.Value.AttrValue1);
				result.AddValue(config.Value.Attr2, diffLevel * config.Value.AttrValue2);
			}
			return result;
		}

		public int GetEquipExp(Player player, EquipType equipType, int level, Quality quality, int exp = 0)
		{
			int currentExp = exp;
			var config = GetLevelConfig(equipType, level);
			for (int i = 1; i <= level; i++)
			{
				currentExp += config.GetLevelExp(i);
			}
			return 0;
		}

		public static EquipLevelConfigCategory Instance;
		public override Type ConfigType => typeof(EquipLevelConfig);
		public override string ConfigFile => "Equip/EquipLevelConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
