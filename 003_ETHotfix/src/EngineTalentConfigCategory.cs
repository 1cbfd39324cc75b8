/*
 * Groups engine talent rows by Arrange so callers can count the arrangements and fetch the nodes
 * of one of them.
 */
using System;
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EngineTalentConfigCategory : ACategory<EngineTalentConfig>
	{
		private Dictionary<int, List<EngineTalentConfig>> m_Groups;
		
		public static EngineTalentConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, List<EngineTalentConfig>>();
			foreach (var value in dict.Values)
			{
				if (!m_Groups.ContainsKey(value.Arrange))
				{
					m_Groups.Add(value.Arrange, new List<EngineTalentConfig>());
				}
				m_Groups[value.Arrange].Add(value);
			}
		}

		public int GetArrange()
		{
			// Counts distinct Arrange values, not the largest one: values 1, 2 and 5 give 3.
			return m_Groups.Count;
		}

		public List<EngineTalentConfig> GetNodes(int arrange)
		{
			// Returns null, not an empty list, for an Arrange with no rows.
			if (m_Groups.TryGetValue(arrange, out var list))
			{
				return list;
			}
			return null;
		}

		public override Type ConfigType => typeof(EngineTalentConfig);

		public override string ConfigFile => "EngineTalentConfig";

		public override void EndInit()
		{
			base.EndInit();
			EngineTalentConfigCategory.Instance = this;
		}
	}
}
