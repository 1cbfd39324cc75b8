/*
 * Keeps every engine step in a list sorted on LevelNeed and reports which steps a level has
 * reached and which one is the latest.
 */
using System;
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EngineStepConfigCategory : ACategory<EngineStepConfig>
	{
		private List<EngineStepConfig> m_Configs;
		
		public static EngineStepConfigCategory Instance;

		protected override void OnInitialized()
		{
			m_Configs = new List<EngineStepConfig>();
			dict.Foreach(AddConfig);
			// GetCompliances and GetInStep both read m_Configs as ascending in LevelNeed; this
			// sort keys on LevelNeed alone.
			SortHelper.SortQ(m_Configs, config =>
			{
				ulong u = 0;
				SortHelper.SetSortValueBits(ref u, 0, 20, config.LevelNeed, false);
				return u;
			}, true);
		}

		public List<EngineStepConfig> GetCompliances(int lv)
		{
			List<EngineStepConfig> configs = new List<EngineStepConfig>();
			foreach (var config in m_Configs)
			{
				// The loop stops at the first step above lv: steps needing 10, 20 and 30 with lv
				// 25 return the first two.
				if (config.LevelNeed > lv)
				{
					break;
				}
				configs.Add(config);
			}
			return configs;
		}

		public int GetInStep(int lv)
		{
			// Scans from the end for the highest step whose LevelNeed is at or below lv and
			// returns its Id. With the steps above, lv 25 returns the Id of the 20 step, and a
			// level below every step returns 0.
			for (int i = m_Configs.Count - 1; i >= 0; i--)
			{
				if (m_Configs[i].LevelNeed <= lv)
				{
					return m_Configs[i].Id;
				}
			}
			return 0;
		}

		public override Type ConfigType => typeof(EngineStepConfig);

		public override string ConfigFile => "EngineStepConfig";

		public override void EndInit()
		{
			base.EndInit();
			EngineStepConfigCategory.Instance = this;
		}
		
		/// <summary>
		/// Adapter that matches Foreach's (key, value) callback; the key is not used.
		/// </summary>
		private void AddConfig(int key, EngineStepConfig value)
		{
			m_Configs.Add(value);
		}
	}
}
