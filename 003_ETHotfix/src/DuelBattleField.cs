/*
 * Runs a real PvP duel with tactics setting closed; after the base entry runs it applies camp
 * power suppression and sets a 180-second timer.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 决斗
    /// </summary>
    public class DuelBattleField: PlayerBattleField
    {
        public override BattleType BattleType => BattleType.Duel;

        public override TeamType TeamType => TeamType.Max;
        public override bool CloseTacticsSet => true;

        public override bool IsRealPvp => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            CampPowerSuppress();
            BattleTime = 180;
        }
    }
}
