/*
 * Loads recommended team rows, keeps them in both an id map and a list, and checks whether a
 * player has finished every team. EndInit publishes the category as Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

 namespace ETHotfix
{
	[ConfigAttribute((int) AppType.AllServer | (int) AppType.Robot)]
    public class RecommendTeamConfigCategory : ACategory<RecommendTeamConfig>
    {
        private Dictionary<int, RecommendTeamConfig> m_RecommendTeamDict;
        private List<RecommendTeamConfig> m_Configs;
        public static RecommendTeamConfigCategory Instance;
        protected override void OnInitialized()
		{
			base.OnInitialized();
			m_RecommendTeamDict = new Dictionary<int, RecommendTeamConfig>();
            m_Configs = new List<RecommendTeamConfig>();
            // The map and the list are filled in dict order from the same rows.
            foreach (var pair in dict)
            {
	            var id = pair.Key;
	            m_RecommendTeamDict.Add(id, pair.Value);
	            m_Configs.Add(pair.Value);
            }
		}

		public List<int> GetHeroListByIndex(int index)
		{
			var result = new List<int>();
			// Throws KeyNotFoundException for an unknown index. The returned list is new, so
			// callers may change it freely.
			var config = m_RecommendTeamDict[index];
			result.AddRange(config.HeroList);
			return result;
		}

		public Dictionary<int, RecommendTeamConfig> GetRecommendTeamDict()
		{
			// Returns the category's own map, not a copy.
			return m_RecommendTeamDict;
		}

		public List<RecommendTeamConfig> GetRecommendTeamList() 
		{
			return m_Configs;
		}

		public bool IsAllAchieved(Player player)
		{
            foreach (var config in m_Configs)
            {
                // Stops at the first hero that lacks record 1509, or whose bonus at slot i for
                // this team has not been received. With no rows the result is true.
                for (int i = 0, length = config.HeroList.Length; i < length; i++)
                {
                    var heroId = config.HeroList[i];
                    if (!player.HasRecord(1509, heroId)) return false;
                    
                    if (!player.Profile.IsRecommendHeroBonusRecived(config.Id, i))
                        return false;
                }
            }
            return true;
        }

		public override Type ConfigType
		{
			get { return typeof(RecommendTeamConfig); }
		}

		public override string ConfigFile
		{
			get { return "RecommendTeamConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
