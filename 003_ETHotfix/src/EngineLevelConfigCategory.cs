/*
 * Indexes engine level rows in buckets of five levels, records which levels grant crystals, and
 * sums the attribute bonuses earned up to a level by walking rows 1 to lv.
 */
using System;
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EngineLevelConfigCategory : ACategory<EngineLevelConfig>
	{
		private Dictionary<int, List<EngineLevelConfig>> m_Dictionary;
		
		public static EngineLevelConfigCategory Instance;
		
		public Dictionary<int, int> CrystalReward { get; private set; }

		protected override void OnInitialized()
		{
			m_Dictionary = new Dictionary<int, List<EngineLevelConfig>>();
			CrystalReward = new Dictionary<int, int>();
			dict.Foreach((key, value) =>
			{
				// Keys 1–5 land in bucket 0, keys 6–10 in bucket 1, and so on; subtracting one
				// keeps level 5 in the first bucket.
				int lvKey = (key - 1) / 5;
				if (!m_Dictionary.ContainsKey(lvKey))
				{
					m_Dictionary.Add(lvKey, new List<EngineLevelConfig>());
				}
				m_Dictionary[lvKey].Add(value);
				if (value.Crystal > 0)
				{
					// Only levels with a positive Crystal get an entry, keyed by level.
					CrystalReward.Add(key, value.Crystal);
				}
			});
		}

		public List<EngineLevelConfig> GetConfigs(int lv)
		{
			// Uses lv / 5 without the minus one, so it returns the bucket that holds level lv + 1:
			// lv 5 gives bucket 1, rows 6–10. Returns null when that bucket has no rows.
			int k = lv / 5;
			if (m_Dictionary.ContainsKey(k))
			{
				return m_Dictionary[k];
			}
			return null;
		}

		/// <summary>
		/// Returns the row for the next level, matching the lv + 1 offset of GetConfigs.
		/// </summary>
		public EngineLevelConfig GetUpConfig(int lv)
		{
			return Get(lv + 1);
		}
		/// <summary>
		/// 到目前等级为止能获得的属性加成
		/// </summary>
		public (int, int, int, int, int) GetAddition(int lv)
		{
			int defGrow = 0;
			int resGrow = 0;
			int hitValue = 0;
			int dodgeValue = 0;
			int expDrop = 0;
			// Levels with no row are skipped, Attr values outside the five cases add nothing, and
			// lv 0 or below returns all zeros. For example, rows Def 10, Res 5 and Def 4 for
			// levels 1–3 give GetAddition(3) = (14, 5, 0, 0, 0).
			for (int i = 1; i <= lv; i++)
			{
				var config = Get(i);
				if (config == null)
				{
					continue;
				}
				switch (config.Attr)
				{
					case (int)EngineAttr.Def:
						defGrow += config.Value;
						break;
					case (int)EngineAttr.Res:
						resGrow += config.Value;
						break;
					case (int)EngineAttr.HitValue:
						hitValue += config.Value;
						break;
					case (int)EngineAttr.DodgeValue:
						dodgeValue += config.Value;
						break;
					case (int)EngineAttr.ExpDrop:
						expDrop += config.Value;
						break;
				}
			}
			return (defGrow, resGrow, hitValue, dodgeValue, expDrop);
		}

		public override Type ConfigType => typeof(EngineLevelConfig);

		public override string ConfigFile => "EngineLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			EngineLevelConfigCategory.Instance = this;
		}
	}
}
