/*
 * Tower ranking handler bound to race 6; all else comes from RankingRaceTower.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 本服前期试炼塔排名
    /// </summary>
    public class RankingRace6Tower : RankingRaceTower
    {
        public override int Type => RankTypes.Race6Tower;

        protected override int Race => 6;
    }
}
