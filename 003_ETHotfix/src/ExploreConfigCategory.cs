/*
 * Indexes idle exploration rows after loading, checks them in Validate, and answers per-chapter
 * questions. OnInitialized puts each row into the ExploreGroup for its Group and remembers, for
 * each Item, the Id of the first row producing it. The chapter queries walk every group and ask it
 * for its row at that chapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExploreConfigCategory: ACategory<ExploreConfig>
	{
		private Dictionary<int, ExploreGroup> m_Groups;
		private Dictionary<int, int> m_Records;
		public static ExploreConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, ExploreGroup>();
			m_Records = new Dictionary<int, int>();
			foreach (var config in dict.Values)
			{
				var group = config.Group;
				if (!m_Groups.TryGetValue(group, out var eg))
				{
					// Create seeds the group from this config, and the Add below still adds the
					// same config, as it does for every later row.
					eg = ExploreGroup.Create(config);
					m_Groups.Add(group, eg);
				}
				eg.Add(config);
				if (!m_Records.ContainsKey(config.Item))
				{ // 记录首个属于该道具的挂机ID
					m_Records[config.Item] = config.Id;
				}
			}
		}
		public override void Validate()
		{
			// Random rows must have non-empty Items and ItemWeights arrays of equal length, and
			// all other types need a positive Item. Num must be positive except for Gold,
			// DiamondLimit, Page and ExploreBoard. The first bad row throws ArgumentException and
			// stops validation.
			foreach (var config in dict.Values)
			{
				if (config.Interval <= 0) throw new ArgumentException($"配置表{config}的Interval字段必须大于0");
				switch (config.Type)
				{
					case (int)ExploreType.Random:
						if (config.Items == null || config.Items.Length == 0) throw new ArgumentException($"配置表{config}随机道具的{nameof(config.Items)}字段不能为空");
						if (config.ItemWeights == null || config.ItemWeights.Length == 0) throw new ArgumentException($"配置表{config}随机道具的{nameof(config.ItemWeights)} 字段不能为空");
						if (config.Items.Length != config.ItemWeights.Length) throw new ArgumentException($"配置表{config}的{nameof(config.Items)}和{nameof(config.ItemWeights)}不匹配");
						break;
					default:
						if (config.Item <= 0) throw new ArgumentException($"配置表{config}非随机道具的Item字段不能为空");
						break;
				}
				switch (config.Type)
				{
					case (int)ExploreType.Gold:
					case (int)ExploreType.DiamondLimit:
					case (int)ExploreType.Page:
					case (int)ExploreType.ExploreBoard:
						break;
					default:
						if (config.Num <= 0) throw new ArgumentException($"配置表{config}产出数量Num字段必须大于0");
						break;
				}

			}
		}

		public ICollection<ExploreGroup> GetGroups()
		{
			return m_Groups.Values;
		}

		public ExploreGroup GetGroup(int group)
		{
			return m_Groups.GetValue(group);
		}

		public ExploreConfig GetConfig(int group)
		{
			return GetGroup(group)?.Config;
		}

		public int GetMaxEquipQuality(int chapter)
		{
			int quality = 0;
			// Starts from 0 and replaces the result whenever IsQualitySmaller(quality, candidate)
			// holds, so the result stays 0 when no enabled type 7 row matches.
			foreach (var kv in m_Groups)
			{
				var config = kv.Value.GetConfig(chapter);
				if (config != null && !config.Disable)
				{
					if (config.Type == 7)
					{
						var itemConfig = ItemConfigCategory.Instance.Get(config.Item);
						if (quality.IsQualitySmaller(itemConfig.Quality))
						{
							quality = itemConfig.Quality;
						}
					}
				}
			}
			return quality;
		}

        public int GetRewardBoardPoints(int chapter)
        {
			// Returns Num of the first enabled row for the chapter with Item 1271, in group
			// iteration order, or 0 when none matches.
			foreach (var item in m_Groups)
			{
				var config = item.Value.GetConfig(chapter);
				if (config != null && !config.Disable && config.Item == 1271)
				{
					return config.Num;
				}
			}
			return 0;
        }

		public ExploreConfig GetConfigByItem(int itemId)
		{
			// Returns the first row recorded for the item during OnInitialized, without checking
			// Disable.
			if (m_Records.ContainsKey(itemId))
			{
				return Get(m_Records[itemId]);
			}
			return null;
		}

		public override Type ConfigType => typeof(ExploreConfig);
		public override string ConfigFile => "ExploreConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
