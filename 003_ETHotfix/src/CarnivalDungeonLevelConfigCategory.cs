/*
 * Indexes level rows by Group, keeping only the first row visited for each group; later rows with
 * the same group are ignored. GetGroup returns null for an unknown group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
	public class CarnivalDungeonLevelConfigCategory : ETModel.ACategory<CarnivalDungeonLevelConfig>
	{
		private Dictionary<int, CarnivalDungeonLevelConfig> m_Groups;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, CarnivalDungeonLevelConfig>();
			dict.Foreach((key) =>
			{
				var item = dict[key];
				if (!m_Groups.ContainsKey(item.Group))
				{
					m_Groups.Add(item.Group, item);
				}
			});
		}

		public CarnivalDungeonLevelConfig GetGroup(int group)
		{
			if (m_Groups.TryGetValue(group, out var config))
			{
				return config;
			}
			return null;
		}
	}
}
