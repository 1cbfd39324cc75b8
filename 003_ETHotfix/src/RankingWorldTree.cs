/*
 * Ranking handler with period 99 whose unlock score is the profile's world tree level, taken as
 * is.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 天界排行
    /// </summary>
    public class RankingWorldTree : ARankHandler
    {
        public override int Type => RankTypes.WorldTree;

        protected override int Period => 99;

        protected override long GetUnlockScore(Role role)
        {
            return role.Profile.WorldTreeLevel;
        }
    }
}
