/*
 * Indexes the fishing-level rows by their Level column instead of by row id. EndInit publishes the
 * category through Instance.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [ETModel.Config(ConfigGroup.Main)]
	public partial class FishLevelConfigCategory: ETModel.ACategory<FishLevelConfig>
	{
		public static FishLevelConfigCategory Instance;
		
		private Dictionary<int, FishLevelConfig> m_Configs;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			// The level index is rebuilt from dict on every initialization.
			m_Configs = new Dictionary<int, FishLevelConfig>();
			dict.Foreach((k, v) =>
						 {
							 var cfg = v;
							 // If two rows share a Level, the row enumerated later replaces the
							 // earlier one.
							 m_Configs[cfg.Level] = cfg;
						 });
		}

		public FishLevelConfig GetConfig(int level)
		{
			if (m_Configs.TryGetValue(level, out var cfg))
			{
				return cfg;
			}

			// An unknown level gives null, not an exception.
			return null;
		}
		
		public override System.Type ConfigType
		{
			get
			{
				return typeof(ETHotfix.FishLevelConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Fish/FishLevelConfig";
			}
		}
		
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
