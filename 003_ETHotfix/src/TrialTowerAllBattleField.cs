/*
 * Runs the all-heroes trial tower battle, with its own battle and team types.
 */
using ETModel;

namespace ETHotfix
{
    public class TrialTowerAllBattleField : TrialTowerSingleBattleField
    {
        public override BattleType BattleType => BattleType.TrialTowerAll;
        public override TeamType TeamType => TeamType.TrialTowerAll;
    }
}
