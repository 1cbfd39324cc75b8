/*
 * Groups carnival dungeon rows by Group after the base theme loading, then maps a damage amount to
 * a level within a group or to a degree bonus across all rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ETHotfix
{
	public class CarnivalDungeonConfigCategory : ThemeConfigCategory
	{
		private Dictionary<int, CarnivalDungeonGroupConfig> m_Groups;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, CarnivalDungeonGroupConfig>();
			// The first row of a group creates it through Create; later rows are appended.
			dict.Foreach((key) =>
			{
				var item = dict[key] as CarnivalDungeonConfig;
				if (m_Groups.ContainsKey(item.Group))
				{
					m_Groups[item.Group].Add(item);
				}
				else
				{
					m_Groups.Add(item.Group, CarnivalDungeonGroupConfig.Create(item));
				}
			});
		}

		public CarnivalDungeonGroupConfig GetGroup(int group)
		{
			if (m_Groups.TryGetValue(group, out var config))
			{
				return config;
			}
			return null;
		}

		public int GetDamageLevel(int degree, long damage)
		{
			CarnivalDungeonConfig temp = null;
			var config = GetGroup(degree);
			if (config == null) return 0;
			// The early break treats Configs as ascending by Damage: with thresholds 100, 200, 300
			// and damage 250, temp ends on the second row and the level is 2. Damage below 100
			// leaves temp null, IndexOf gives -1, and the result is 0.
			foreach (var item in config.Configs)
			{
				if (damage < item.Damage)
				{
					break;
				}
				temp = item;
			}
			return Mathf.Max(0, config.Configs.IndexOf(temp) + 1);
		}

		public int GetNextDegree(long damage)
		{
			var result = 0;
			foreach (var item in Values)
			{
				var value = (item as CarnivalDungeonConfig).Damage;
				if (value > damage)
				{
					break;
				}
				// Keeps the AddDegree of the last row whose Damage is strictly below the damage;
				// an equal Damage neither stops the walk nor sets the result.
				if (damage > value)
				{
					result = (item as CarnivalDungeonConfig).AddDegree;
				}
			}
			return result;
		}
	}
}
