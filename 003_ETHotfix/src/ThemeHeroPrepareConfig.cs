/*
 * Loads the hero-prepare rows of a theme table and indexes them by group and number. After base
 * loading, OnInitialized nests every row in a dictionary keyed by Group and then by No. GetGroups
 * looks up a group by number or through a theme's config GroupId, falling back to an arbitrary
 * group when the number is unknown. Each row reads its columns lazily on first property access.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeHeroPrepareConfigCategory : ACategory<ThemeHeroPrepareConfig>
	{
		/// <summary>
		/// Outer key is Group and inner key is No; filled once in OnInitialized and only read
		/// afterwards.
		/// </summary>
		private Dictionary<int, Dictionary<int, ThemeHeroPrepareConfig>> m_Groups;

		public static ThemeHeroPrepareConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Groups = new Dictionary<int, Dictionary<int, ThemeHeroPrepareConfig>>();
			// Reading config.Group here triggers the row's lazy Initialize, so every row's columns
			// are parsed during this pass.
			foreach (var config in dict.Values)
			{
				if (!m_Groups.TryGetValue(config.Group, out var configs))
				{
					configs = new Dictionary<int, ThemeHeroPrepareConfig>();
					m_Groups.Add(config.Group, configs);
				}
				// A repeated No within one Group makes Dictionary.Add throw, which aborts the
				// whole category initialisation.
				configs.Add(config.No, config);
			}
		}

		/// <summary>
		/// 按照组编号获取
		/// </summary>
		/// <param name="group">组编号 > 0</param>
		/// <returns>若不存在则返回第一组</returns>
		public Dictionary<int, ThemeHeroPrepareConfig> GetGroups(int group)
		{
			if (m_Groups.TryGetValue(group, out var configs))
			{
				return configs;
			}
			// The fallback returns whichever group the dictionary enumerates first, so an unknown
			// group yields some group's rows rather than null; null is returned only when the
			// table has no rows at all.
			foreach (var kv in m_Groups)
			{
				return kv.Value;
			}
			return null;
		}

		/// <summary>
		/// 按照组编号获取
		/// </summary>
		public Dictionary<int, ThemeHeroPrepareConfig> GetGroups(Theme theme)
		{
			if (theme is null)
			{
				return null;
			}
			// A null theme gives null; otherwise this resolves the theme's configured GroupId
			// through the fallback lookup above.
			return GetGroups(theme.GetConfig().GroupId);
		}

		public bool CheckGroups(Theme theme)
		{
			if (theme is null)
			{
				return false;
			}
			// Because of that fallback, this is true for any non-null theme whenever the table
			// holds at least one row, even if that theme's group id is missing.
			return GetGroups(theme.GetConfig().GroupId) != null;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(ThemeHeroPrepareConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeHeroPrepareConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance is published only after base EndInit has run, so it stays null until
			// loading finishes.
			Instance = this;
		}
	}
	public class ThemeHeroPrepareConfig: IConfig
	{
		protected int m_Group;
		public int Group
		{
			get
			{
				// Every getter calls Initialize first; the m_Initialized check makes the repeated
				// calls cheap.
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}
		protected int m_No;
		public int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}
		protected int[] m_Units;
		public int[] Units
		{
			get
			{
				Initialize();
				return m_Units;
			}
			protected set
			{
				m_Units = value;
			}
		}
		protected int m_AutoUnit;
		public int AutoUnit
		{
			get
			{
				Initialize();
				return m_AutoUnit;
			}
			protected set
			{
				m_AutoUnit = value;
			}
		}
		protected int m_AutoUnitSolt;
		public int AutoUnitSolt
		{
			get
			{
				Initialize();
				return m_AutoUnitSolt;
			}
			protected set
			{
				m_AutoUnitSolt = value;
			}
		}
		protected int m_Level;
		public int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}
		protected int m_Quality;
		public int Quality
		{
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set
			{
				m_Quality = value;
			}
		}
		protected int m_HolyItemLv;
		public int HolyItemLv
		{
			get
			{
				Initialize();
				return m_HolyItemLv;
			}
			protected set
			{
				m_HolyItemLv = value;
			}
		}

		public ThemeHeroPrepareConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Returns false on later calls without re-reading the columns; only the first call
			// parses them.
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			No = QueryInt("No");
			// Units is parsed with QueryIntArrayS into an int array.
			Units = QueryIntArrayS("Units");
			AutoUnit = QueryInt("AutoUnit");
			AutoUnitSolt = QueryInt("AutoUnitSolt");
			Level = QueryInt("Level");
			Quality = QueryInt("Quality");
			HolyItemLv = QueryInt("HolyItemLv");
			return base.Initialize();
		}
	}
}
