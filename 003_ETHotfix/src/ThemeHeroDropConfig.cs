/*
 * Loads hero drop rows and indexes them by Group and then by UnitId, giving each group a map from
 * UnitId to row. Each row reads Group, UnitId and Weight lazily on first property access. EndInit
 * publishes the category as Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeHeroDropConfigCategory : ACategory<ThemeHeroDropConfig>
	{
		public static ThemeHeroDropConfigCategory Instance;

		// 卡池 UnitId -> ThemeHeroDropConfig
		private Dictionary<int, Dictionary<int, ThemeHeroDropConfig>> m_Groups;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, Dictionary<int, ThemeHeroDropConfig>>();
			foreach (var config in dict.Values)
			{
				if (!m_Groups.TryGetValue(config.Group, out var groupDict))
				{
					groupDict = new Dictionary<int, ThemeHeroDropConfig>();
					m_Groups.Add(config.Group, groupDict);
				}

				// Dictionary.Add throws when one group lists the same UnitId twice.
				groupDict.Add(config.UnitId, config);
			}
		}


		/// <summary>
		/// An unknown group falls back to whichever group the dictionary enumerates first. The
		/// result is null only when no rows were loaded.
		/// </summary>
		public Dictionary<int, ThemeHeroDropConfig> GetGroups(int group)
		{
			if (m_Groups.TryGetValue(group, out var groupDict))
			{
				return groupDict;
			}

			foreach (var pair in m_Groups)
			{
				return pair.Value;
			}
			return null;
		}

		public Dictionary<int, ThemeHeroDropConfig> GetGroups(Theme theme)
		{
			if (theme == null)
				return null;
			return GetGroups(theme.GetConfig().GroupId);
		}

		/// <summary>
		/// Because GetGroups falls back, this is true for any non-null theme whenever at least one
		/// group exists.
		/// </summary>
		public bool CheckGroups(Theme theme)
		{
			if (theme == null)
				return false;
			return GetGroups(theme.GetConfig().GroupId) != null;
		}
		
		public override Type ConfigType => typeof(ThemeHeroDropConfig);
		public override string ConfigFile { get { return "Theme/ThemeHeroDropConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeHeroDropConfig : IConfig
	{
		protected int m_Group;

		public int Group
		{
			get { Initialize(); return m_Group; }
			protected set { m_Group = value; }
		}

		protected int m_UnitId;

		public int UnitId
		{
			get { Initialize(); return m_UnitId; }
			protected set { m_UnitId = value; }
		}

		protected int m_Weight;

		public int Weight
		{
			get { Initialize(); return m_Weight; }
			protected set { m_Weight = value; }
		}

		public ThemeHeroDropConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized) return false;
			Group = QueryInt("Group");
			UnitId = QueryInt("UnitId");
			Weight = QueryInt("Weight");
			return base.Initialize();
		}
	}
}
