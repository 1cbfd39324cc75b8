/*
 * Loads "Unit/UnitRestrainConfig" into two maps: a forward map from a race to the race it
 * restrains, and a reverse map back, so each direction is a single lookup. A race without an entry
 * returns UnitRace.None from either lookup, and IsRestrain returns false for it.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{

	[ETModel.Config(-1073741568)]
	public class UnitRestrainConfigCategory : ETModel.ACategory<UnitRestrainConfig>
	{
		protected Dictionary<UnitRace, UnitRace> m_Restrain;
		protected Dictionary<UnitRace, UnitRace> m_Restrained;

		public static UnitRestrainConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Restrain = new Dictionary<UnitRace, UnitRace>();
			m_Restrained = new Dictionary<UnitRace, UnitRace>();

			foreach (var cfg in dict.Values)
			{
				// Rows whose Restrain is 0 are skipped. Dictionary.Add throws on a repeated key,
				// so each race may restrain at most one race and be restrained by at most one.
				if (cfg.Restrain != 0)
				{
					m_Restrain.Add(cfg.Race, cfg.Restrain);
					m_Restrained.Add(cfg.Restrain, cfg.Race);
				}
			}
		}

		public UnitRace GetRestrain(UnitRace race)
		{
			if (m_Restrain.TryGetValue(race, out UnitRace value))
				return value;
			return UnitRace.None;
		}

		public UnitRace GetRestrained(UnitRace race)
		{
			if (m_Restrained.TryGetValue(race, out UnitRace value))
				return value;
			return UnitRace.None;
		}

		/// <summary>
		/// Returns true only when race has an entry equal to target. The relation is one-way, so
		/// swapping the arguments can give a different answer.
		/// </summary>
		public bool IsRestrain(UnitRace race, UnitRace target)
		{
			if (!m_Restrain.TryGetValue(race, out UnitRace value))
				return false;
			return value == target;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitRestrainConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitRestrainConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
