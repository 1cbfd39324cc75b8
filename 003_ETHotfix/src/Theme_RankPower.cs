/*
 * Ranks players by role.MaxPower, which Theme_Rank.OnOpen inserts when it is positive and
 * CheckRule passes.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战力检验
    /// </summary>
    public class Theme_RankPower : Theme_Rank
    {
        protected override long GetScore(ETModel.Role role, ETModel.Theme theme)
        {
            return role.MaxPower;
        }
    }
}
