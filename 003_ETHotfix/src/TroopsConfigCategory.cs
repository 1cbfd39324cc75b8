/*
 * Indexes TroopsConfig rows after loading, once by group and once by group then wave, so callers
 * can fetch all rows of a group or that group's rows split by wave.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class TroopsConfigCategory : ACategory<TroopsConfig>
	{
		protected Dictionary<int, List<TroopsConfig>> m_Groups;

		protected Dictionary<int, Dictionary<int, List<TroopsConfig>>> m_Waves;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, List<TroopsConfig>>();
			m_Waves = new Dictionary<int, Dictionary<int, List<TroopsConfig>>>();
			foreach (TroopsConfig i in dict.Values)
			{
				m_Groups.Add(i.Group, i);
				// Creates the wave map for a group when its first row is seen.
				if (!m_Waves.TryGetValue(i.Group, out var value))
				{
					value = new Dictionary<int, List<TroopsConfig>>();
					m_Waves[i.Group] = value;
				}
				value.Add(i.Wave, i);
			}
		}

		public List<TroopsConfig> GetDatas(int group)
		{
			return m_Groups.Get(group);
		}

		public Dictionary<int, List<TroopsConfig>> GetWaves(int group)
		{
			if (m_Waves.TryGetValue(group, out var value))
			{
				return value;
			}
			// A group with no rows gives null, not an empty map.
			return null;
		}
	}
}
