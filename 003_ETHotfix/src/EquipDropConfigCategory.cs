/*
 * Groups drop rows by chapter after loading, and answers two queries: a random drop quality for a
 * chapter, and the raw row list for a chapter. The Rate values drive the random pick. EndInit
 * publishes the category as Instance after base.EndInit has run.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipDropConfigCategory : ACategory<EquipDropConfig>
	{
		/// <summary>
		/// Maps a chapter to its rows in the order dict.Foreach visits them.
		/// </summary>
		private Dictionary<int, List<EquipDropConfig>> m_DropConfigs;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_DropConfigs = new Dictionary<int, List<EquipDropConfig>>();
			dict.Foreach((key, value) =>
			{
				EquipDropConfig config = value;
				if (!m_DropConfigs.ContainsKey(config.Chapter))
				{
					m_DropConfigs.Add(config.Chapter, new List<EquipDropConfig>());
				}
				m_DropConfigs[config.Chapter].Add(config);
			});
		}
		
		/// <summary>
		/// Builds a list of Rate values in the same order as the chapter's rows, so the index that
		/// RandomX.I.Select returns maps straight back to a row. A chapter with no rows throws
		/// instead of returning a default quality.
		/// </summary>
		public Quality GetDropQualityConfig(int chapter)
		{
			List<EquipDropConfig> configs = null;
			if (m_DropConfigs.ContainsKey(chapter))
			{
				configs = m_DropConfigs[chapter];
			}
			if (configs == null) throw new Exception($"不存在关卡{chapter}掉落装备配置表");
			List<int> rates = new List<int>();
			foreach (var config in configs)
			{
				rates.Add(config.Rate);
			}
			int index = RandomX.I.Select(rates);
			return (Quality)configs[index].Quality;
		}
		
		/// <summary>
		/// Returns null, not an empty list, when the chapter has no rows.
		/// </summary>
		public List<EquipDropConfig> GetDropConfigs(int chapter)
		{
			List<EquipDropConfig> configs = null;
			if (m_DropConfigs.ContainsKey(chapter))
			{
				configs = m_DropConfigs[chapter];
			}
			return configs;
		}
		public static EquipDropConfigCategory Instance;
		public override Type ConfigType => typeof(EquipDropConfig);
		public override string ConfigFile => "Equip/EquipDropConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
