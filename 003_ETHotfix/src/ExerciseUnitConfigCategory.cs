/*
 * Groups exercise unit rows by Type after loading, so GetSpecialData can find a unit's Other data
 * within one type; Instance is published after base EndInit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;
namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExerciseUnitConfigCategory : ACategory<ExerciseUnitConfig>
	{
		private Dictionary<int, List<ExerciseUnitConfig>> m_Dictionary;
		public static ExerciseUnitConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<int, List<ExerciseUnitConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Type))
				{
					m_Dictionary.Add(value.Type, new List<ExerciseUnitConfig>());
				}

				m_Dictionary[value.Type].Add(value);
			});
		}

		/// <summary>
		/// Scans the type's rows in load order and returns Other from the first row whose UnitId
		/// matches; an unknown type or unit gives null.
		/// </summary>
		public DData GetSpecialData(int type, int unitId)
		{
			if (m_Dictionary.ContainsKey(type))
			{
				foreach (var unit in m_Dictionary[type])
				{
					if(unit.UnitId == unitId)
					{
						return unit.Other;
					}
				}
			}

			return null;
	
		}
		public override Type ConfigType => typeof(ExerciseUnitConfig);
		public override string ConfigFile => "ExerciseUnitConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
