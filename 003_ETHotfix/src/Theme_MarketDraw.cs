/*
 * A Theme_Rank whose BalanceTime of 0 lets ranking inserts continue until EndTime.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 市场激活
    /// </summary>
    public class Theme_MarketDraw : Theme_Rank
    {
        protected override int BalanceTime => 0;
    }
}
