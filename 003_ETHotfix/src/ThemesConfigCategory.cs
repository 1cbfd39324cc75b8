/*
 * Loads the main themes table and builds its lookup indexes in a single pass over every row. That
 * pass groups rows by GroupId, maps gift types to ids and records upgradeable ids. It also records
 * item-to-theme links, score items, a set of red items and rows per ThemeId. The public queries
 * only read these indexes, and Instance is published once loading ends.
 */
using ETModel;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemesConfigCategory : ACategory<ThemesConfig>
	{
		/// <summary>
		/// GroupId to its ThemeGroupConfig; the first row seen for a GroupId creates the entry and
		/// later rows are added to it.
		/// </summary>
		private Dictionary<int, ThemeGroupConfig> m_Groups;
		private Dictionary<string, int> m_Gift2ID;
		private HashSet<int> m_ExpiredItems;
		private Dictionary<int, List<int>> m_Item2Themes;
		private HashSet<int> m_UpgradeSet;
		private HashSet<int> m_RedItems;
		private Dictionary<int, List<int>> m_ScoreItems;

		private Dictionary<int, List<ThemesConfig>> m_ThemeDict;

		public static ThemesConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Groups = new Dictionary<int, ThemeGroupConfig>();
			m_Gift2ID = new Dictionary<string, int>();
			m_UpgradeSet = new HashSet<int>();
			m_ExpiredItems = new HashSet<int>();
			m_Item2Themes = new Dictionary<int, List<int>>();
			m_RedItems = new HashSet<int>();
			m_ScoreItems = new Dictionary<int, List<int>>();
			m_ThemeDict = new Dictionary<int, List<ThemesConfig>>();

			foreach (var kv in dict)
			{
				int id = kv.Key;
				string gift = kv.Value.GiftType;
				if(!string.IsNullOrEmpty(gift))
				{
					// Dictionary.Add throws if two rows share the same gift type, aborting
					// initialisation.
					m_Gift2ID.Add(gift, id);
				}

				if(!string.IsNullOrEmpty(kv.Value.ChargeItem))
				{
					// Any row with a non-empty ChargeItem is marked as upgradeable by id.
					m_UpgradeSet.Add(id);
				}

				if (!m_Groups.TryGetValue(kv.Value.GroupId, out var group))
				{
					group = ThemeGroupConfig.Create(kv.Value);
					m_Groups.Add(kv.Value.GroupId, group);
					// Only the first row of each GroupId contributes its Items to the expire set
					// and item-to-theme map; items of later rows in the same group are not
					// indexed.
					var items = kv.Value.Items;
					if (items != null)
					{
						foreach (var item in items)
						{
							m_ExpiredItems.Add(item);
							CollectionHelper.Add(m_Item2Themes, item, kv.Key);
						}
					}
				}
				else
				{
					group.Add(kv.Value);
				}

				// Rows with ScoreItem 0 or below are left out of the score-item index.
				if(kv.Value.ScoreItem > 0)
				{
					CollectionHelper.Add(m_ScoreItems, kv.Value.ScoreItem, kv.Key);
				}

				switch (kv.Value.ThemeId)
				{
					case 13:
					case 14:
					case 15:
					case 111:
						// For these ThemeId values only the first entry of Items is recorded as a
						// red item, and only when Items is non-empty.
						if(kv.Value.Items != null && kv.Value.Items.Length > 0)
						{
							m_RedItems.Add(kv.Value.Items[0]);
						}
						break;
				}
				CollectionHelper.Add(m_ThemeDict, kv.Value.ThemeId, kv.Value);
			}
		}

		public ThemeGroupConfig GetGroup(int group)
		{
			return CollectionHelper.GetValue(m_Groups, group);
		}

		/// <summary>
		/// Returns the internal dictionary itself, so changes made by a caller alter the category's
		/// own index.
		/// </summary>
		public Dictionary<int, ThemeGroupConfig> GetGroups()
        {
			return m_Groups;
        }

		public int GetIDByGiftType(string gift)
		{
			// An unknown gift type yields 0.
			if(!m_Gift2ID.TryGetValue(gift, out var id))
			{
				return 0;
			}
			return id;
		}

		public string GetGiftType(int id)
		{
			// Yields null when no row has the id.
			return this.Get(id)?.GiftType;
		}

		public bool CanUpgrade(int id)
		{
			return m_UpgradeSet.Contains(id);
		}

		public IEnumerable<string> GetGiftTypes()
		{
			// Returns the live key collection of the gift index, not a copy.
			return m_Gift2ID.Keys;
		}

		public bool IsExpireItem(int classId)
		{
			return m_ExpiredItems.Contains(classId);
		}

		public List<int> GetListByItem(int classId)
		{
			return CollectionHelper.GetValue(m_Item2Themes, classId);
		}

		public bool IsThemeRedItem(int id)
		{
			return m_RedItems.Contains(id);
		}

		public List<ThemesConfig> GetThemeList(int themeId)
		{
			return CollectionHelper.Get(m_ThemeDict, themeId);
		}

		public bool ContainsItem(int classId)
		{
			return m_ScoreItems.ContainsKey(classId);
		}

		public List<int> GetIDByItem(int classId)
		{
			return CollectionHelper.GetValue(m_ScoreItems, classId);
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(ThemesConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemesConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
