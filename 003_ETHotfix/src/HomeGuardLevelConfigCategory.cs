/*
 * Collects the distinct chapters and, for each chapter, the ids of the levels at reward slots 1 to
 * 3. Both collections are rebuilt on each OnInitialized call.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
	[Config]
	public class HomeGuardLevelConfigCategory: ACategory<HomeGuardLevelConfig>
	{
		private List<int> m_Chapter = new List<int>();
		private Dictionary<int, int[]> m_RewardNode = new Dictionary<int, int[]>();
		public static HomeGuardLevelConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

            m_Chapter = new List<int>();
            m_RewardNode = new Dictionary<int, int[]>();

            this.dict.Foreach((key, value) =>
			{
				if (!m_Chapter.Contains(value.Chapter))
				{
					m_Chapter.Add(value.Chapter);
				}

				if (!m_RewardNode.ContainsKey(value.Chapter))
				{
					// Every chapter gets three slots, and each stays 0 until a row fills it.
					m_RewardNode.Add(value.Chapter, new int[3]);
				}

				// 默认关卡一开始就解锁了
				if (value.Chapter == 1)
				{
					m_RewardNode[value.Chapter][0] = 1;
					m_RewardNode[value.Chapter][1] = 1;
					m_RewardNode[value.Chapter][2] = 1;
				}
				else
				{
					if (value.RewardIndex > 0)
					{
						// Example: a chapter 2 row with Id 205 and RewardIndex 2 stores 205 in
						// slot 1, so GetRewardRewardLevel(2, 1) returns (true, 205).
						m_RewardNode[value.Chapter][value.RewardIndex - 1] = value.Id;
					}
				}
			});
		}

		public List<int> GetChapter()
		{
			return m_Chapter;
		}

        /// <summary>
        /// Returns false for an unknown chapter or for an index of 3 or more. The index must not be
        /// negative, and a slot that is found can still hold 0.
        /// </summary>
        public (bool, int) GetRewardRewardLevel(int chapter, int index)
        {
            if (m_RewardNode.TryGetValue(chapter, out var data))
            {
				if (index < data.Length)
				{
					return (true, data[index]);
				}
            }

			return (false, 0);
        }

		public override Type ConfigType => typeof(HomeGuardLevelConfig);

		public override string ConfigFile => "HomeGuardLevelConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
