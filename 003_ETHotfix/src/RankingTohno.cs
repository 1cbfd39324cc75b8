/*
 * Ranking handler with period 99; everything else is inherited from ARankHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class RankingTohno : ARankHandler
    {
        public override int Type => RankTypes.Tohno;

        protected override int Period => 99;
    }
}
