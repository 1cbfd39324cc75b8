/*
 * Indexes the surprise theme rows by GameSys and returns the row for a given key through Instance.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config]
	public class IceSnowSurpriseConfigCategory: ThemeConfigCategory
	{
		Dictionary<int, IceSnowSurpriseConfig> m_GameCfg;

		public static IceSnowSurpriseConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			this.m_GameCfg = new Dictionary<int, IceSnowSurpriseConfig>();
			this.dict.Foreach((k, v) =>
			{
				var cfg = v as IceSnowSurpriseConfig;
				// The first row seen for a GameSys is kept, and later rows with the same value are
				// skipped.
				if (!m_GameCfg.ContainsKey(cfg.GameSys))
				{
					m_GameCfg.Add(cfg.GameSys, cfg);
				}
			});
		}

		/// <summary>
		/// Looks up unlockKind as a GameSys value, and returns null when no row has it.
		/// </summary>
		public IceSnowSurpriseConfig GetGameConfig(int unlockKind)
        {
			if (m_GameCfg.TryGetValue(unlockKind, out var cfg))
            {
				return cfg;
            }
			return null;
        }

		public override Type ConfigType => typeof(IceSnowSurpriseConfig);

		public override string ConfigFile => "Theme/IceSnowSurpriseConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
