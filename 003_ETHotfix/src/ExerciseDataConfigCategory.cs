/*
 * Indexes exercise stage rows once loading finishes. It groups Ids by Type and then by Level,
 * stores the lowest and highest row key for each packed Type-and-Level key, and records the
 * smallest Id for the Pve and Pvp types. IsMinId exposes those smallest Ids to the unlock checks
 * on the row classes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExerciseDataConfigCategory : ACategory<ExerciseDataConfig>
	{
		private Dictionary<int, Dictionary<int, List<int>>> m_Dictionary;
		private Dictionary<int, int[]> m_Bonuds;

		private int m_ExerciseTypeMinId_1;
		private int m_ExerciseTypeMinId_2;

		public static ExerciseDataConfigCategory Instance;
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Bonuds = new Dictionary<int, int[]>();
			m_Dictionary = new Dictionary<int, Dictionary<int, List<int>>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Type))
				{
					m_Dictionary.Add(value.Type, new Dictionary<int, List<int>>());
				}

				// Level fills the low 8 bits, so Type 2 with Level 3 gives (2 << 8) | 3 = 515;
				// levels above 255 would spill into the Type bits.
				var bondId = (value.Type << 8) | value.Level;
				if (!m_Dictionary[value.Type].ContainsKey(value.Level))
				{
					m_Bonuds[bondId] = new int[2];
					m_Dictionary[value.Type].Add(value.Level, new List<int>());
				}
				m_Dictionary[value.Type][value.Level].Add(value.Id);

				var itemIds = m_Bonuds[bondId];
				// A value of 0 marks an unset bound, so the first key always replaces it, and a
				// key of 0 cannot stay as the lower bound.
				if (itemIds[0] == 0 || itemIds[0] > key)
				{
					itemIds[0] = key;
				}
				if (itemIds[1] < key)
				{
					itemIds[1] = key;
				}

				if (value.Type == (int)ExerciseType.Pve)
				{
					if (value.Id < m_ExerciseTypeMinId_1 || m_ExerciseTypeMinId_1 == 0)
					{
						m_ExerciseTypeMinId_1 = value.Id;
					}
				}

				if (value.Type == (int)ExerciseType.Pvp)
				{
					if (value.Id < m_ExerciseTypeMinId_2 || m_ExerciseTypeMinId_2 == 0)
					{
						m_ExerciseTypeMinId_2 = value.Id;
					}
				}
			});
		}

		public (int startId, int endId) GetBounds(int type, int level)
		{
			// The dictionary indexer throws KeyNotFoundException for a Type and Level pair that
			// had no rows.
			var boundIds = m_Bonuds[((type << 8) | level)];
			return (boundIds[0], boundIds[1]);
		}

		public List<int> GetConfigs(ExerciseType exerciseType, ExerciseLevelType levelType)
		{
			if (m_Dictionary.ContainsKey((int)exerciseType) && m_Dictionary[(int)exerciseType].ContainsKey((int)levelType))
			{
				// Hands out the stored list itself, so changes made by a caller alter the index;
				// unknown pairs get a fresh empty list.
				return m_Dictionary[(int)exerciseType][(int)levelType];
			}
			return new List<int>();
		}

		public bool IsMinId(int configId, int type)
		{
			switch (type)
			{
				case (int)ExerciseType.Pve:
					return configId == m_ExerciseTypeMinId_1;
				case (int)ExerciseType.Pvp:
					return configId == m_ExerciseTypeMinId_2;
			}
			return false;
		}

		public override Type ConfigType => typeof(ExerciseDataConfig);
		public override string ConfigFile => "ExerciseDataConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
