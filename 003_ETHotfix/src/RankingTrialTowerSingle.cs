/*
 * Ranking handler with period 99; everything else is inherited from ARankHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class RankingTrialTowerSingle : ARankHandler
    {
        public override int Type => RankTypes.TrialTowerSingle;

        protected override int Period => 99;
    }
}
