/*
 * Loads "Unit/UnitRollbackConfig" and groups its rows by force and then by quality, the same way
 * the quality table is grouped.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{

	[ETModel.Config(-1073741568)]
	public class UnitRollbackConfigCategory : ETModel.ACategory<UnitRollbackConfig>
	{
		private Dictionary<UnitForce, Dictionary<int, UnitRollbackConfig>> m_Sort2Force;

		public static UnitRollbackConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_Sort2Force = new Dictionary<UnitForce, Dictionary<int, UnitRollbackConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Sort2Force.ContainsKey(value.Force))
					m_Sort2Force.Add(value.Force, new Dictionary<int, UnitRollbackConfig>());
				// Dictionary.Add throws on a repeated quality within one force, so each pair of
				// force and quality must be unique.
				m_Sort2Force[value.Force].Add(value.Quality, value);
			});
		}

		/// <summary>
		/// An unknown unit returns the row under key 1. Otherwise the unit's force is collapsed to
		/// one of two values: Dimming maps to (UnitForce)2 and every other force to (UnitForce)1.
		/// Rows stored under any other force value are never returned here.
		/// </summary>
		public UnitRollbackConfig GetConfig(int unitId, int quality)
		{
			UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
			if(unitConfig == null)
				return Get(1);
			UnitForce force = (UnitForce)(unitConfig.GetUnitForce() == UnitForce.Dimming ? 2 : 1);
			return ETModel.CollectionHelper.Get(m_Sort2Force, force, quality);
		}

		/// <summary>
		/// Returns null, not an empty map, for a force with no rows.
		/// </summary>
		public Dictionary<int, UnitRollbackConfig> GetConfigs(UnitForce force)
		{
			if (m_Sort2Force.TryGetValue(force, out var value))
				return value;
			return null;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitRollbackConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitRollbackConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
