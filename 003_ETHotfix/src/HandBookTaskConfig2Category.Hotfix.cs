/*
 * Groups the loaded HandBookTaskConfig2 rows by their Group value when the category initializes.
 * GetConfigs can then return all rows of one group with a single lookup, and it returns null for a
 * group with no rows.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public partial class HandBookTaskConfig2Category
	{
		private Dictionary<int, List<HandBookTaskConfig2>> m_AllDatas;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_AllDatas = new Dictionary<int, List<HandBookTaskConfig2>>();
			dict.Foreach(delegate (int key, HandBookTaskConfig2 value)
			{
				if(!m_AllDatas.ContainsKey(value.Group))
                {
					m_AllDatas.Add(value.Group, new List<HandBookTaskConfig2>());
				}
                m_AllDatas[value.Group].Add(value);
            }
			);
        }
		public List<HandBookTaskConfig2> GetConfigs(int group)
		{
			List<HandBookTaskConfig2> list;
			if (m_AllDatas.TryGetValue(group, out list))
			{
				return list;
			}
			return null;
		}
    }
}
