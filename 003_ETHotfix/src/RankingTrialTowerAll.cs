/*
 * Ranking handler with period 99; everything else is inherited from ARankHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class RankingTrialTowerAll : ARankHandler
    {
        public override int Type => RankTypes.TrialTowerAll;

        protected override int Period => 99;
    }
}
