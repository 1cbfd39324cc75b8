/*
 * Builds a two-level index from group to hero to row when the category initializes. Exists,
 * GetConfig and GetConfigs use it to answer group and hero queries without scanning every row.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public partial class HeroBoostGiftUnitConfigCategory
	{
		private Dictionary<int, Dictionary<int, HeroBoostGiftUnitConfig>> m_Groups;

		protected override void OnInitialized()
        {
            base.OnInitialized();

			m_Groups = new Dictionary<int, Dictionary<int, HeroBoostGiftUnitConfig>>();

			foreach(var config in dict.Values)
            {
				if(!m_Groups.TryGetValue(config.Group, out var hashset))
                {
					hashset = new Dictionary<int, HeroBoostGiftUnitConfig>();
					m_Groups.Add(config.Group, hashset);
                }
				// Dictionary.Add throws on a repeated key, so each Group and Hero pair must appear
				// only once in the data.
				hashset.Add(config.Hero, config);
            }
        }

		public bool Exists(int group, int classId)
		{
			if(!m_Groups.TryGetValue(group, out var hashset))
            {
				return false;
            }
			return hashset.ContainsKey(classId);
		}

		public HeroBoostGiftUnitConfig GetConfig(int group, int classId)
        {
			if(!m_Groups.TryGetValue(group, out var hashset))
            {
				return null;
            }
			// Returns null when the group is unknown.
			return hashset.GetValue(classId);
        }

		/// <summary>
		/// Returns the index's own inner dictionary, so any change a caller makes also changes
		/// later lookups.
		/// </summary>
		public Dictionary<int, HeroBoostGiftUnitConfig> GetConfigs(int group)
        {
			if(!m_Groups.TryGetValue(group, out var hashset))
            {
				return null;
            }
			return hashset;
        }
	}
}
