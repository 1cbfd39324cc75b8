/*
 * Groups HeroRankConfig rows by OpenDay at initialization. GetOpenDayList walks the groups in
 * dictionary order and returns the last group seen before a key above day, or null when the first
 * key already exceeds it.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public partial class HeroRankConfigCategory
	{
		private Dictionary<int, List<HeroRankConfig>> m_OpenDayDict;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_OpenDayDict = new Dictionary<int, List<HeroRankConfig>>();
			dict.Foreach(delegate (int key, HeroRankConfig value)
			{
				if (m_OpenDayDict.TryGetValue(value.OpenDay, out var list))
				{
					list.Add(value);
				}
				else
				{
					list = new List<HeroRankConfig>();
					list.Add(value);
					m_OpenDayDict.Add(value.OpenDay, list);
				}
			}
			);
		}

		public List<HeroRankConfig> GetOpenDayList(int day)
		{
			List<HeroRankConfig> ret = null;
			foreach(var kv in m_OpenDayDict)
            {
				if(kv.Key > day) { break; }
				ret = kv.Value;
            }
			return ret;
		}
	}
}
