/*
 * Groups draw rows by Group and keeps a weight list per group, built in the same loop. The i-th
 * weight therefore belongs to the i-th config.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{    
	public class ThemeDrawPropConfigCategory : ACategory<ThemeDrawPropConfig>
	{
		private Dictionary<int, List<ThemeDrawPropConfig>> m_Groups;
		private Dictionary<int, List<int>> m_Weights;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Weights = new Dictionary<int, List<int>>();
			m_Groups = new Dictionary<int, List<ThemeDrawPropConfig>>();
			foreach (var config in dict.Values)
			{
				m_Groups.Add(config.Group, config);
				m_Weights.Add(config.Group, config.Weight);
			}
		}

		public List<ThemeDrawPropConfig> GetConfigs(int group)
		{
			if (m_Groups.TryGetValue(group, out var itemList))
			{
				return itemList;
			}
			// An unknown group falls back to the entry for group 0. GetWeights does the same.
			return m_Groups.GetValue(0);
		}
		
		public List<int> GetWeights(int group)
		{
			if (m_Weights.TryGetValue(group, out var itemList))
			{
				return itemList;
			}
			return m_Weights.GetValue(0);
		}
	}
}
