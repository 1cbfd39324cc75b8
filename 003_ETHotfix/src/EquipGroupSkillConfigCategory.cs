/*
 * Builds a reverse index from each member item id to the set row that lists it, then counts
 * equipped items per set for several equipment sources. OnInitialized fills the index from the
 * loaded rows. GetConfig reads that index, so it only works after initialization. Every
 * GetEquipGroupSkills overload reduces its input to item ids and applies the same gold-or-better
 * and set-membership filters. EndInit publishes the category as Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipGroupSkillConfigCategory : ACategory<EquipGroupSkillConfig>
	{
		/// <summary>
		/// Maps an item id to its set row; filled by OnInitialized.
		/// </summary>
		public Dictionary<int, EquipGroupSkillConfig> m_Configs;

		protected override void OnInitialized()
		{
			// Runs the base initialization before dict is read.
			base.OnInitialized();
			if (m_Configs == null)
			{
				m_Configs = new Dictionary<int, EquipGroupSkillConfig>();
			}
			dict.Foreach((k, v) =>
			{
				EquipGroupSkillConfig config = v;
				foreach (int item in config.GetItems())
				{
					// If an item id is listed by more than one set, the first row visited keeps it
					// and later ones are ignored.
					if (!m_Configs.ContainsKey(item))
					{
						m_Configs.Add(item, config);
					}
				}
			});
		}

		/// <summary>
		/// Returns null for an item that belongs to no set.
		/// </summary>
		public EquipGroupSkillConfig GetConfig(int item)
		{
			EquipGroupSkillConfig value;
			if (m_Configs.TryGetValue(item, out value))
			{
				return value;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Counts equipped pieces per set id, considering only gold-or-better items. Gold items
		/// that belong to no set are skipped.
		/// </summary>
		public Dictionary<int, int> GetEquipGroupSkills(List<HeroEquipEns> equips)
		{
			Dictionary<int, int> result = new Dictionary<int, int>();
			if (equips == null)
			{
				return result;
			}
			foreach (var equip in equips)
			{
				var itemConfig = ItemConfigCategory.Instance.Get(equip.ClassId);
				if (itemConfig.Quality.IsQualitySmaller(Quality.Gold)) continue;
				var config =  GetConfig(equip.ClassId);
				if (config == null) continue;
				result.AddValue(config.Id);
			}
			return result;
		}
		
		/// <summary>
		/// Same counting, but item ids come from each entry's "EquipId" field, and entries with no
		/// item config are skipped.
		/// </summary>
		public Dictionary<int, int> GetEquipGroupSkills(List<DData> equips)
		{
			Dictionary<int, int> result = new Dictionary<int, int>();
			if (equips == null)
			{
				return result;
			}
			foreach (var equip in equips)
			{
				var itemConfig = ItemConfigCategory.Instance.Get(equip.QueryInt("EquipId"));
				if (itemConfig == null) continue;
				if (itemConfig.Quality.IsQualitySmaller(Quality.Gold)) continue;
				var config =  GetConfig(equip.QueryInt("EquipId"));
				if (config == null) continue;
				result.AddValue(config.Id);
			}
			return result;
		}
		
		/// <summary>
		/// Reads the equipment list stored under "allEquips" and counts it like the list overload.
		/// </summary>
		public Dictionary<int, int> GetEquipGroupSkills(DData equips)
		{
			Dictionary<int, int> result = new Dictionary<int, int>();
			if (equips == null)
			{
				return result;
			}
			foreach (var equip in equips.QueryList<HeroEquipEns>("allEquips"))
			{
				var itemConfig = ItemConfigCategory.Instance.Get(equip.ClassId);
				if (itemConfig.Quality.IsQualitySmaller(Quality.Gold)) continue;
				var config =  GetConfig(equip.ClassId);
				if (config == null) continue;
				result.AddValue(config.Id);
			}
			return result;
		}
		
		/// <summary>
		/// Resolves ids through the player and drops ids that do not resolve, then delegates to the
		/// HeroEquipEns list overload.
		/// </summary>
		public Dictionary<int, int> GetEquipGroupSkills(Player player, List<long> equipIds)
		{
			List<HeroEquipEns> equips = new List<HeroEquipEns>();
			foreach (var equipId in equipIds)
			{
				var equip = player.GetHeroEquip(equipId);
				if (equip != null)
				{
					equips.Add(equip);
				}
			}
			return GetEquipGroupSkills(equips);
		}
		
		
		public static EquipGroupSkillConfigCategory Instance;
		public override Type ConfigType => typeof(EquipGroupSkillConfig);
		public override string ConfigFile => "Equip/EquipGroupSkillConfig";
		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit so that Instance is only published once the base step
			// has run.
			Instance = this;
		}
	}
}
