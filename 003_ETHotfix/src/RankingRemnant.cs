/*
 * Ranking handler with period 1; everything else is inherited from ARankHandler.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 新服后期残局排名
    /// </summary>
    public class RankingRemnant : ARankHandler
    {
        public override int Type => RankTypes.Remnant;

        protected override int Period => 1;
    }
}
