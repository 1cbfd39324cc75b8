/*
 * Computes equipment set attribute bonuses from a collection of equipped items. Each item is
 * tallied under a code: its quality, or quality * 10 + (star − 1) for a starred gold-or-above
 * item. The codes are sorted by GetQualityScore and the counts are made cumulative along that
 * order. Each code is then tried with every piece count from its total down to 2, and rows are
 * found through BuildKey. For each Group only the largest Value / 100 is kept. The HeroEquipEns
 * overload also keeps an awakening tally, which counts only when a resonance item is present.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipGroupAttrConfigCategory : ACategory<EquipGroupAttrConfig>
	{
        public static List<string> s_AttrTypes = new List<string>()
        {
            "G_HpPercent",
            "G_AtkPercent",
            "G_DefendPercent",
        };
		/// <summary>
		/// Each result entry holds the bonus value, plus the code and piece count that produced it.
		/// A null or empty list gives an empty result.
		/// </summary>
		public Dictionary<string, (Fix64 value, int quality, int count)> GetEquipGroupAttrs(List<HeroEquipEns> equips)
		{
			Dictionary<string, (Fix64, int, int)> result = new Dictionary<string, (Fix64, int, int)>();
			if ((equips?.Count ?? 0) <= 0)
			{
				return result;
			}
			
			bool existResonance = false;
			int maxStarCount = 0;
			Dictionary<int, int> qualityCounts = new Dictionary<int, int>();
			Dictionary<int, int> awakeQualityCounts = new Dictionary<int, int>();
			foreach (var equip in equips)
			{
				var itemConfig = ItemConfigCategory.Instance.Get(equip.ClassId);
				// Items below purple never count toward either tally.
				if (SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(itemConfig.Quality, (int)Quality.Purple))
				{
					continue;
				}
				// Resonance items below gold are skipped. The others add to maxStarCount and to
				// the awakening tally only, never to qualityCounts. For example, a gold resonance
				// item at star 3 is tallied under Gold * 10 + 2.
				if (equip is ResonanceEquipEns)
				{
					if (itemConfig.Quality.IsQualitySmaller(Quality.Gold)) continue;
					existResonance = true;
					if (itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold) && equip.Star > 1)
					{
						maxStarCount++;
						awakeQualityCounts.AddValue(itemConfig.Quality * 10 + equip.Star - 1);
					}
					else
					{
						maxStarCount++;
						awakeQualityCounts.AddValue(itemConfig.Quality);
					}
					continue;
				}
				// A non-resonance item at gold or above goes into both tallies, starred or plain.
				// A purple item goes only into qualityCounts.
				if (itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold) && equip.Star > 1)
				{
					maxStarCount++;
					qualityCounts.AddValue(itemConfig.Quality * 10 + equip.Star - 1);
					awakeQualityCounts.AddValue(itemConfig.Quality * 10 + equip.Star - 1);
				}
				else
				{
					if (itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Gold))
					{
						maxStarCount++;
						awakeQualityCounts.AddValue(itemConfig.Quality);
					}
					qualityCounts.AddValue(itemConfig.Quality);
				}
			}
			// maxStarCount counts every gold-or-above item, resonance included. Once it exceeds 2
			// with a resonance item present, only the awakening tally contributes.
			if (existResonance && maxStarCount > 2)
			{
				qualityCounts.Clear();
			}
			//觉醒属性
			if (!existResonance)
			{
				awakeQualityCounts.Clear();
			}
            // Both tallies write into the same result, so a Group keeps the larger value across
            // them.
            CalculateAttr(qualityCounts, result);
            CalculateAttr(awakeQualityCounts, result);
            return result;
		}

        /// <summary>
        /// Changes qualityCounts in place. After sorting, each code adds the running count of the
        /// code before it, so the i-th code ends up holding the total of codes 0 through i. For
        /// example, the order [A: 2, B: 1] becomes A 2, B 3. Because the comparison is strict, a
        /// value equal to the current best does not replace it.
        /// </summary>
        private void CalculateAttr(Dictionary<int, int> qualityCounts, Dictionary<string, (Fix64, int, int)> attrs) 
        {
			List<int> qualityRank = new List<int>(qualityCounts.Keys);
			qualityRank.SortQ(GetQualityScore);
			//大品质向下兼容小数量
			for (int i = 1; i < qualityRank.Count; i++)
			{
				qualityCounts[qualityRank[i]] += qualityCounts[qualityRank[i - 1]];
			}
			
			//从大品质检索增加的属性
			for (int i = qualityRank.Count; i > 0; i--)
			{
				int quality = qualityRank[i - 1];
				for (int j = qualityCounts[quality]; j >= 2; j--)
				{
					var groupAttrConfig =  GetConfig(j, quality);
					if (groupAttrConfig != null)
					{
						// A Value of 15 becomes 0.15.
						Fix64 value = groupAttrConfig.Value / Fix64.hundred;
						if (!attrs.ContainsKey(groupAttrConfig.Group) ||
							(attrs[groupAttrConfig.Group].Item1 < value))
						{
							attrs[groupAttrConfig.Group] = (value, quality, j);
						}
					}
				}
			}
        }
        
        /// <summary>
        /// Does the same selection as the HeroEquipEns overload, but from raw data. It reads
        /// EquipId and falls back to ClassId, and items with neither are skipped. The star comes
        /// from "st", only exactly Gold gets a starred code, and there is no resonance or awakening
        /// tally.
        /// </summary>
        public Dictionary<string, (Fix64, int, int)> GetEquipGroupAttrs(List<DData> allEquips)
        {
			Dictionary<string, (Fix64, int, int)> result = new Dictionary<string, (Fix64, int, int)>();
			if ((allEquips?.Count ?? 0) <= 0)
			{
				return result;
			}

			Dictionary<int, int> qualityCounts = new Dictionary<int, int>();
			foreach (DData data in allEquips)
			{
				var itemConfig = ItemConfigCategory.Instance.Get(data.QueryInt("EquipId"));
				if (itemConfig == null)
				{
					itemConfig = ItemConfigCategory.Instance.Get(data.QueryInt("ClassId"));
				}
				if(itemConfig == null) continue;
				if (SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(itemConfig.Quality, (int)Quality.Purple))
				{
					continue;
				}
				else if (itemConfig.Quality == (int)Quality.Gold && data.QueryInt("st") > 1)
				{
					qualityCounts.AddValue(itemConfig.Quality * 10 + data.QueryInt("st") - 1);
				}
				else
				{
					qualityCounts.AddValue(itemConfig.Quality);
				}
			}
			List<int> qualityRank = new List<int>(qualityCounts.Keys);
			qualityRank.SortQ(GetQualityScore);
			for (int i = 1; i < qualityRank.Count; i++)
			{
				qualityCounts[qualityRank[i]] += qualityCounts[qualityRank[i - 1]];
			}
			for (int i = qualityRank.Count; i > 0; i--)
			{
				int quality = qualityRank[i - 1];
				for (int j = qualityCounts[quality]; j >= 2; j--)
				{
					var groupAttrConfig =  GetConfig(j, quality);
					if (groupAttrConfig != null)
					{
						Fix64 value = groupAttrConfig.Value / Fix64.hundred;
						if (!result.ContainsKey(groupAttrConfig.Group) ||
						    (result[groupAttrConfig.Group].Item1 < value))
						{
							result[groupAttrConfig.Group] = (value, quality, j);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The row id is need * 100 plus the code from BuildKey.
		/// </summary>
		public EquipGroupAttrConfig GetConfig(int need, int quality)
		{
			int id = BuildKey(quality, need);
			return Get(id);
		}

		/// <summary>
		/// Codes above 10 are taken as already starred. A plain quality q becomes q * 10, which no
		/// starred code shares, since starred codes add star − 1 ≥ 1. For example, need 3 with
		/// quality 4 gives 340, and need 3 with code 42 gives 342.
		/// </summary>
		private int BuildKey(int quality, int need)
		{
			return need * 100 + (quality > 10 ? quality : (quality * 10));
		}

		/// <summary>
		/// 排序
		/// 1.品质：高->低
		/// </summary>
		private ulong GetQualityScore(int quality)
		{
			ulong value = 0;
			value.SetSortValueBits(0, 20, SingleComponent<CollectionUtil>.Instance.Quality2Index[quality], false);
			return value;
		}
		
		
		public static EquipGroupAttrConfigCategory Instance;
		public override Type ConfigType => typeof(EquipGroupAttrConfig);
		public override string ConfigFile => "Equip/EquipGroupAttrConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
