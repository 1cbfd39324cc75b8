/*
 * Indexes Kuroshio level rows by their Group, which the lookups take as a theme id, and sorts each
 * group's list once after loading. Every lookup walks that sorted order. GetConfig returns the
 * first row whose Limit the score reaches, GetNextConfig returns the row one Level above that one,
 * and GetFirstConfig returns the last row of the list.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(Constant.ConfigRange.Both | Constant.ConfigRange.ClientCustom | Constant.ConfigRange.Theme)]
	public class KuroshioLevelConfigCategory : ACategory<KuroshioLevelConfig>
	{
		private Dictionary<int, List<KuroshioLevelConfig>> m_Dictionary;
		
		public static KuroshioLevelConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<int, List<KuroshioLevelConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Group))
				{
					m_Dictionary.Add(value.Group, new List<KuroshioLevelConfig>());
				}

				m_Dictionary.Add(value.Group, value);
			});
			
			foreach (var list in m_Dictionary.Values)
			{
				list.SortQ(GetConfigScore, false);
			}
		}

		/// <summary>
		/// Builds the sort key only from the row's Id through SetSortValueBits, so no other column
		/// affects the list order.
		/// </summary>
		private ulong GetConfigScore(KuroshioLevelConfig cfg)
		{
			ulong value = 0;
			value.SetSortValueBits(0, 10, cfg.Id);
			return value;
		}	
		
		public KuroshioLevelConfig GetConfig(int themeId, long score)
		{
			if (m_Dictionary.ContainsKey(themeId))
			{
				foreach (var value in m_Dictionary[themeId])
				{
					if (value.Limit <= score)
					{
						return value;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Example: if the first reached row has Level 3, the row with Level 4 is returned. When no
		/// row has that Level, configs[0] is returned instead. The result is null when the theme is
		/// unknown or no row's Limit is reached.
		/// </summary>
		public KuroshioLevelConfig GetNextConfig(int themeId, long score)
		{
			if (m_Dictionary.ContainsKey(themeId))
			{
				var configs = m_Dictionary[themeId];
				foreach (var value in configs)
				{
					if (value.Limit <= score)
					{
						foreach (var level in configs)
						{
							if (level.Level - 1 == value.Level)
							{
								return level;
							}
						}
						return configs[0];
					}
				}
			}

			return null;
		}
		
		public KuroshioLevelConfig GetFirstConfig(int themeId)
		{
			if (m_Dictionary.ContainsKey(themeId))
			{
				var configs = m_Dictionary[themeId];
				return configs[configs.Count - 1];
			}
			return null;
		}

		/// <summary>
		/// Returns an empty list, not null, for an unknown theme, unlike GetConfigs.
		/// </summary>
		public List<int> GetConfigId(int themeId)
		{
			List<int> idList = new List<int>();
			if (m_Dictionary.ContainsKey(themeId))
			{
				foreach (var config in m_Dictionary[themeId])
				{
					idList.Add(config.Id);
				}
			}

			return idList;
		}

		public List<KuroshioLevelConfig> GetConfigs(int themeId)
		{
			if (m_Dictionary.ContainsKey(themeId))
			{
				return m_Dictionary[themeId];
			}

			return null;
		}
		
		#region OVERRIDE

		public override Type ConfigType => typeof(KuroshioLevelConfig);

		public override string ConfigFile => "KuroshioLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
		#endregion
	}
}
