/*
 * Finds the bonus row for a rank. The base category ignores the group and scans all rows.
 * RankGroupBonusConfigCategory indexes rows by Group and Id and searches only the requested group,
 * returning null for a group it does not hold.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public abstract class RankBonusConfigCategory : ACategory<RankBonusConfig>
    {
        public virtual bool IsSupport(int group) => true;
        public RankBonusConfig GetRankBonus(int rank)
        {
            foreach (var pair in dict)
            {
                // The first row in dict order whose range holds the rank wins, so overlapping
                // bands are settled by enumeration order. Returns null when no row matches.
                if (pair.Value.IsInRange(rank)) return pair.Value;
            }

            return null;
        }

        public virtual RankBonusConfig GetRankBonus(int group, int rank)
        {
            return GetRankBonus(rank);
        }

        public virtual ICollection<RankBonusConfig> GetBonusConfigs(int group = 0)
        {
            // Returns every row; the group argument is ignored here.
            return Values;
        }
    }

    public abstract class RankGroupBonusConfigCategory : RankBonusConfigCategory
    {
        protected Dictionary<int, Dictionary<int, RankBonusConfig>> m_GroupBonus;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_GroupBonus = new Dictionary<int, Dictionary<int, RankBonusConfig>>();
            foreach (var config in dict.Values)
            {
                m_GroupBonus.Add(config.Group, config.Id, config);
            }
        }

        public override RankBonusConfig GetRankBonus(int group, int rank)
        {
            if (m_GroupBonus.TryGetValue(group, out var bonus))
            {
                foreach (var pair in bonus)
                {
                    if (pair.Value.IsInRange(rank)) return pair.Value;
                }
            }

            return null;
        }

        public override ICollection<RankBonusConfig> GetBonusConfigs(int group)
        {
            if (m_GroupBonus.TryGetValue(group, out var bonus))
            {
                return bonus.Values;
            }

            // An unknown group returns null, not an empty collection.
            return null;
        }

        public override bool IsSupport(int group)
        {
            // Returns false before OnInitialized builds the index, because the map is still null
            // then.
            return m_GroupBonus?.ContainsKey(group) ?? false;
        }
    }
}
