/*
 * Builds lookup tables over TrialTowerRewardConfig rows after loading: a row list per mode keyed
 * by IsSingle, a storey map per mode and the highest storey per mode. Every query reads only these
 * tables, so results are valid once OnInitialized has run. The static Instance is set at EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class TrialTowerRewardConfigCategory : ACategory<TrialTowerRewardConfig>
	{
		protected Dictionary<bool, List<TrialTowerRewardConfig>> m_Groups;

		protected Dictionary<int, TrialTowerRewardConfig> m_SingleConfigs;

		protected Dictionary<int, TrialTowerRewardConfig> m_AllConfigs;

		protected int m_SingleMaxLv;

		protected int m_AllMaxLv;

		public static TrialTowerRewardConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<bool, List<TrialTowerRewardConfig>>();
			m_SingleConfigs = new Dictionary<int, TrialTowerRewardConfig>();
			m_AllConfigs = new Dictionary<int, TrialTowerRewardConfig>();
			m_SingleMaxLv = 0;
			m_AllMaxLv = 0;
			// A duplicate storey within one mode overwrites the map entry but stays in the group
			// list, so the list size and the max storey can differ.
			foreach (TrialTowerRewardConfig i in dict.Values)
			{
				if (!m_Groups.ContainsKey(i.IsSingle))
				{
					m_Groups.Add(i.IsSingle, new List<TrialTowerRewardConfig>());
				}
				m_Groups[i.IsSingle].Add(i);
				if (i.IsSingle)
				{
					m_SingleConfigs[i.Storey] = i;
					if (m_SingleMaxLv < i.Storey)
					{
						m_SingleMaxLv = i.Storey;
					}
				}
				else
				{
					m_AllConfigs[i.Storey] = i;
					if (m_AllMaxLv < i.Storey)
					{
						m_AllMaxLv = i.Storey;
					}
				}
			}
		}

		public List<TrialTowerRewardConfig> GetGroup(bool isSingle)
		{
			if (m_Groups.TryGetValue(isSingle, out var value))
			{
				return value;
			}
			return new List<TrialTowerRewardConfig>();
		}

		/// <summary>
		/// Returns null when the storey is absent in the chosen mode.
		/// </summary>
		public TrialTowerRewardConfig GetConfig(bool isSingle, int storey)
		{
			if (isSingle)
			{
				if (m_SingleConfigs.TryGetValue(storey, out var value))
				{
					return value;
				}
			}
			else if (m_AllConfigs.TryGetValue(storey, out var value2))
			{
				return value2;
			}
			return null;
		}

		public List<int> GetLevelList(bool isSingle, int storey)
		{
			List<int> list = new List<int>();
			if (m_Groups.TryGetValue(isSingle, out var value))
			{
				// Starts three levels below storey, clamped to 1, and ends at the group's row
				// count. With storey 5 and 8 rows the list is 2 to 8; with storey 2 it is 1 to 8;
				// if storey minus 3 exceeds the count, the list is empty.
				storey -= 3;
                
				storey = System.Math.Max(1, storey);
				
				for (int i = storey; i <= value.Count; i++)
				{
					list.Add(i);
				}
				// Reorders the levels by a sort key that SortHelper builds by packing each level
				// value into the low bits.
				list.SortQ((int v) =>
				{
					ulong sortValue = 0uL;
					SortHelper.SetSortValueBits(ref sortValue, 0, 10, v, true);
					return sortValue;
				}, true);
				return list;
			}
			return new List<int>();
		}

		public int GetMaxLevel(bool isSingle)
		{
			if (!isSingle)
			{
				// Stays 0 when the mode has no rows.
				return m_AllMaxLv;
			}
			return m_SingleMaxLv;
		}

		public override System.Type ConfigType
		{
			get { return typeof(TrialTowerRewardConfig); }
		}

		public override string ConfigFile
		{
			get { return "Emblem/TrialTowerRewardConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
