/*
 * Loads the legion boss display table for the game server and sorts its rows by unit type once
 * loading is done. OnInitialized keeps one boss row and builds the castle and turret lists. The
 * getters then return the boss row, or a castle or turret row chosen at random through RandomX,
 * and EndInit publishes the category in Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionBossDisplayConfigCategory : ACategory<LegionBossDisplayConfig>
	{
        protected override void OnInitialized()
        {
            base.OnInitialized();
			// The lists are created anew on each call, so a repeated OnInitialized adds no
			// duplicates, but m_BossCfg is not reset here.
			m_CastleList = new List<LegionBossDisplayConfig>();
			m_TurretList = new List<LegionBossDisplayConfig>();
			dict.Foreach((key) =>
			{
				// Rows whose Type matches none of the three cases are skipped and end up in no
				// list.
				LegionBossShowUnitType type = (LegionBossShowUnitType)(dict[key].Type);
				if (type.Equals(LegionBossShowUnitType.Boss))
                {
					// If several rows have the Boss type, each one overwrites the previous, so the
					// row visited last is kept; if there are none, m_BossCfg stays null.
					m_BossCfg = dict[key];
				}
				else if (type.Equals(LegionBossShowUnitType.Castle))
				{
					m_CastleList.Add(dict[key]);
                }
				else if (type.Equals(LegionBossShowUnitType.Turret))
				{
					m_TurretList.Add(dict[key]);
				}
			});
        }

		private LegionBossDisplayConfig m_BossCfg;

		private List<LegionBossDisplayConfig> m_CastleList;
		private List<LegionBossDisplayConfig> m_TurretList;
		/// <summary>
		/// Returns null until OnInitialized has found a Boss row.
		/// </summary>
		public LegionBossDisplayConfig GetBossCfg()
        {
			return m_BossCfg;
        }
		public LegionBossDisplayConfig GetRandomCastleCfg()
        {
			return RandomX.I.SelectItem<LegionBossDisplayConfig>(m_CastleList);
		}
		public LegionBossDisplayConfig GetRandomTurretCfg()
		{
			return RandomX.I.SelectItem<LegionBossDisplayConfig>(m_TurretList);
		}
		public static LegionBossDisplayConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionBossDisplayConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionBossDisplayConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
