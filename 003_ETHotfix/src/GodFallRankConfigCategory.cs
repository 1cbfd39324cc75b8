/*
 * Indexes the rank table two ways. OnInitialized builds a major-to-minor-to-row map for lookups by
 * rank, while the score lookup scans the flat table directly. The other queries answer from that
 * map: the rows of one major, its lowest minor and a star count. EndInit stores the category in
 * the static Instance once loading is done.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GodFallRankConfigCategory: ACategory<GodFallRankConfig>
    {
        private Dictionary<int, Dictionary<int, GodFallRankConfig>> m_Groups;

        public static GodFallRankConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Groups = new Dictionary<int, Dictionary<int, GodFallRankConfig>>();
            foreach (var value in this.dict.Values)
            {
                Dictionary<int, GodFallRankConfig> dict;
                if (!m_Groups.TryGetValue(value.RankMajor, out dict))
                {
                    dict = new Dictionary<int, GodFallRankConfig>();
                    m_Groups.Add(value.RankMajor, dict);
                }
                // Dictionary.Add throws on a repeated minor within one major, so each RankMajor
                // and RankMinor pair must be unique across the table.
                dict.Add(value.RankMinor, value);
            }
        }

        public GodFallRankConfig GetConfig(int score)
        {
            // Scores at or below 1000 are all treated as 1000, so a score of 400 is matched as
            // 1000.
            if (score <= 1000) score = 1000;
            // Returns the first row in table order whose range holds the score, or null if none
            // does; a Max of -1 leaves the range open above.
            foreach (var value in this.dict.Values)
            {
                if (score >= value.Min)
                {
                    if (score <= value.Max || value.Max == -1)
                    {
                        return value;
                    }
                }
            }
            return null;
        }
        public GodFallRankConfig GetConfig(int major, int minor)
        {
            return m_Groups.Get(major, minor);
        }
        public int GetMaxStar(int major)
        {
            if (!m_Groups.TryGetValue(major, out var list)) return 0;
            // Gives the number of minor rows less one, so a major with four minor rows yields 3
            // and an unknown major yields 0.
            return list.Count - 1;
        }
        public IEnumerable<int> GetMajorList()
        {
            return m_Groups.Keys;
        }
        public IEnumerable<GodFallRankConfig> GetMinorConfigs(int major)
        {
            if (!m_Groups.TryGetValue(major, out var dict)) return Enumerable.Empty<GodFallRankConfig>();
            return dict.Values;
        }

        public bool IsMajorOneTeam(int major)
        {
            return major <= 3;
        }

        public GodFallRankConfig GetMajorMinConfig(int major)
        {
            if (!m_Groups.TryGetValue(major, out var dict)) return null;
            GodFallRankConfig minConfig = null;
            foreach (var value in dict.Values)
            {
                // Keeps the row with the smallest RankMinor, whatever order the dictionary yields
                // the rows in.
                if (minConfig == null || value.RankMinor < minConfig.RankMinor)
                {
                    minConfig = value;
                }
            }
            return minConfig;
        }

        public override System.Type ConfigType { get { return typeof(GodFallRankConfig); } }
        public override string ConfigFile { get { return "GodFall/GodFallRankConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
