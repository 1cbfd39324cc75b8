/*
 * Tower ranking whose unlock score is one below the profile's tower level, so level 1 gives 0; the
 * rest is inherited.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 试炼塔
    /// </summary>
    public class RankingTower : ARankHandler
    {
        public override int Type => RankTypes.Tower;

        protected override int Period => 99;

        protected override long GetUnlockScore(Role role)
        {
            return role.Profile.TowerLevel - 1;
        }
    }
}
