/*
 * Groups card pool row ids by pool type after loading and publishes the category through Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ETModel.Config(ConfigLocation.Server)]
	public class CarnivalCardPoolConfigCategory : ETModel.ACategory<CarnivalCardPoolConfig>
	{
		private Dictionary<int, List<int>> m_Groups;
		public static CarnivalCardPoolConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, List<int>>();
			foreach (var item in dict.Values)
			{
				// Row ids are gathered under their pool Type, so GetConfigs can return every row
				// id of one pool type.
				m_Groups.Add(item.Type, item.Id);
			}
		}
		
		/// <summary>
		/// Returns the stored list for the pool type, shared with the category rather than copied.
		/// </summary>
		public List<int> GetConfigs(int group)
		{
			return m_Groups.GetValue(group);
		}

		public override Type ConfigType => typeof(CarnivalCardPoolConfig);

		public override string ConfigFile => "Theme/CarnivalCardPoolConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
