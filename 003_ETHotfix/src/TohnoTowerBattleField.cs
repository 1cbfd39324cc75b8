/*
 * Runs the same star grading, but takes its star conditions from the theme tower config keyed by
 * SubId instead of the level config keyed by ConfigId.
 */
using ETModel;

namespace ETHotfix
{
    public class TohnoTowerBattleField : TohnoBattleField
    {
        public override BattleType BattleType => BattleType.TohnoTower;

        protected override void DoOverBattle()
        {
            RefreshHeroHpAverage();
            if (IsWin)
            {
                var cfg = ThemeTohnoTowerConfigCategory.Instance.Get(SubId);
                // A missing entry, or one that is not a ThemeTohnoTowerConfig, skips all star
                // bits, including the win bit.
                if (cfg is ThemeTohnoTowerConfig config)
                {
                    BitsHelper.SetBit(ref StarBit, 0, true);
                    if (CheckStar(config.StarType2, config.StarValue2))
                        BitsHelper.SetBit(ref StarBit, 1, true);
                    if (CheckStar(config.StarType3, config.StarValue3))
                        BitsHelper.SetBit(ref StarBit, 2, true);
                }
            }
            else
            {
                StarBit = 0;
            }
        }
    }
}
