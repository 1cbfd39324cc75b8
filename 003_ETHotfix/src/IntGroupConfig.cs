/*
 * Groups config rows by their integer Group value. After loading, OnInitialized walks every row in
 * the category's dict and files it under its group, and GetGroup then returns the bucket for one
 * group value. GroupConfig is the bucket type, holding the group value and its rows in the order
 * they were visited.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	public class IntGroupConfigCategory: ETModel.ACategory<IntGroupConfig>
	{
		protected Dictionary<int, GroupConfig> m_Groups;

		/// <summary>
		/// Rows with Group values 1, 1 and 2 give two buckets: group 1 with Count 2 and group 2
		/// with Count 1. The first row of a group creates the bucket through Create, which already
		/// adds that row.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, GroupConfig>(); //分组
			dict.Foreach((key, value) =>
			{
				var cfg = value;
				if (!m_Groups.ContainsKey(cfg.Group))
				{
					m_Groups.Add(cfg.Group, GroupConfig.Create(cfg));
				}
				else
				{
					m_Groups[cfg.Group].Add(cfg);
				}
			});
		}

		/// <summary>
		/// Returns null for an unknown group. m_Groups is only built in OnInitialized, so this must
		/// not be called before then.
		/// </summary>
		public GroupConfig GetGroup(int group)
		{
			GroupConfig config;
			if (m_Groups.TryGetValue(group, out config))
				return config;
			return null;
		}
	}
	
	public class IntGroupConfig : ETModel.IConfig
	{
		public virtual int Group { get; protected set; } // 分组
	}

	public class GroupConfig
	{
		public int Group;

		public List<IntGroupConfig> Configs = new List<IntGroupConfig>();

		public int Count => Configs.Count;

		public static GroupConfig Create(IntGroupConfig cfg)
		{
			GroupConfig group = new GroupConfig {Group = cfg.Group};
			group.Add(cfg);
			return group;
		}

		public void Add(IntGroupConfig cfg)
		{
			Configs.Add(cfg);
		}
	}
}
