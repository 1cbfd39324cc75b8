/*
 * Indexes TrialTowerRankRewardConfig rows by storey into two maps, one for rows with IsSingle set
 * and one for the rest, and publishes the category through the static Instance when EndInit runs.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class TrialTowerRankRewardConfigCategory : ACategory<TrialTowerRankRewardConfig>
	{
		private Dictionary<int, TrialTowerRankRewardConfig> m_SingleConfig;

		private Dictionary<int, TrialTowerRankRewardConfig> m_AllConfig;

		public static TrialTowerRankRewardConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_SingleConfig = new Dictionary<int, TrialTowerRankRewardConfig>();
			m_AllConfig = new Dictionary<int, TrialTowerRankRewardConfig>();
			// A later row with the same mode and storey replaces the earlier one, since the
			// indexer overwrites.
			foreach (TrialTowerRankRewardConfig i in dict.Values)
			{
				if (i.IsSingle)
				{
					m_SingleConfig[i.Storey] = i;
				}
				else
				{
					m_AllConfig[i.Storey] = i;
				}
			}
		}

		/// <summary>
		/// Uses the dictionary indexer, so a storey missing from the chosen map throws
		/// KeyNotFoundException instead of returning null.
		/// </summary>
		public TrialTowerRankRewardConfig GetConfig(bool isSingle, int storey)
		{
			if (!isSingle)
			{
				return m_AllConfig[storey];
			}
			return m_SingleConfig[storey];
		}

		public Dictionary<int, TrialTowerRankRewardConfig> GetDic(bool isSingle)
		{
			if (!isSingle)
			{
				return m_AllConfig;
			}
			return m_SingleConfig;
		}

		public override System.Type ConfigType
		{
			get { return typeof(TrialTowerRankRewardConfig); }
		}

		public override string ConfigFile
		{
			get { return "Emblem/TrialTowerRankRewardConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
