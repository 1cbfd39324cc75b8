/*
 * Groups maze reward rows by RewardType, in the order dict.Foreach visits them with no sorting,
 * and picks one row by storey.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ConfigSection.Client)]
	public class MazeRewardConfigCategory : ACategory<MazeRewardConfig>
	{
		private Dictionary<int, List<MazeRewardConfig>> m_Dictionary;
		public static MazeRewardConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Dictionary=new Dictionary<int, List<MazeRewardConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.RewardType))
				{
					m_Dictionary.Add(value.RewardType, new List<MazeRewardConfig>());
				}
				m_Dictionary[value.RewardType].Add(value);
			});
		}

		/// <summary>
		/// Type 5 always returns the first row, type 3 uses index storey - 2, and any other type
		/// uses storey - 1. For example, type 3 at storey 4 gives the third row. With the default
		/// storey 1, type 3 indexes -1 and throws.
		/// </summary>
		public MazeRewardConfig GetConfig(int type,int storey=1)
		{
			if (m_Dictionary.ContainsKey(type))
			{
				if (type == 5)
				{
					return m_Dictionary[type][0];
				}
				if (type == 3)
				{
					return m_Dictionary[type][storey - 2];
				}

				return m_Dictionary[type][storey - 1];
			}

			return null;
		}

		public override Type ConfigType => typeof(MazeRewardConfig);

		public override string ConfigFile => "MazeRewardConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
