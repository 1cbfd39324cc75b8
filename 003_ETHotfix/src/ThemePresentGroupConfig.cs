/*
 * Loads the present-group table and groups its rows into per-group lists after base loading. Rows
 * are appended in the order the category dictionary enumerates them. GetConfigs returns a whole
 * group's list and GetConfig picks one entry by its position in that list. Row columns are read
 * lazily on first property access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemePresentGroupConfigCategory : ACategory<ThemePresentGroupConfig>
	{
		/// <summary>
		/// Group id to its rows in enumeration order; the stored lists are returned directly to
		/// callers.
		/// </summary>
		private Dictionary<int, List<ThemePresentGroupConfig>> m_Groups;

		public static ThemePresentGroupConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Groups = new Dictionary<int, List<ThemePresentGroupConfig>>();
			dict.Foreach((key, val) =>
			{
				if (!m_Groups.ContainsKey(val.Group))
				{
					m_Groups.Add(val.Group, new List<ThemePresentGroupConfig>());
				}
				// Reading val.Group triggers that row's lazy Initialize.
				m_Groups[val.Group].Add(val);
			});
		}

		public List<ThemePresentGroupConfig> GetConfigs(int group)
		{
			if (m_Groups.TryGetValue(group, out var configs))
			{
				return configs;
			}
			return null;
		}

		/// <summary>
		/// The no argument is a zero-based position in the group's list, not a column value. For a
		/// group of three rows, no 2 gives the third row and no 3 gives null, as does an unknown
		/// group.
		/// </summary>
		public ThemePresentGroupConfig GetConfig(int group, int no)
		{
			if(m_Groups.TryGetValue(group, out var configs))
			{
				if(configs.Count <= no)
				{
					return null;
				}
				return configs[no];
			}

			return null;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(ThemePresentGroupConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemePresentGroupConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance becomes usable only after base EndInit completes.
			Instance = this;
		}
	}
	public class ThemePresentGroupConfig: IConfig
	{
		protected int m_Group;
		public int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}
		protected int m_ItemId;
		public int ItemId
		{
			get
			{
				Initialize();
				return m_ItemId;
			}
			protected set
			{
				m_ItemId = value;
			}
		}
		protected int m_Num;
		public int Num
		{
			get
			{
				Initialize();
				return m_Num;
			}
			protected set
			{
				m_Num = value;
			}
		}

		public ThemePresentGroupConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Parses Group, ItemId and Num on the first call; later calls return false without
		/// re-reading.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			ItemId = QueryInt("ItemId");
			Num = QueryInt("Num");
			return base.Initialize();
		}
	}
}
