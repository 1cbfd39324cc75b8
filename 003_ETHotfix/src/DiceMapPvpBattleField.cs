/*
 * Runs a dice-map player battle that ignores its config argument. After the base entry runs it
 * sets a 180-second timer and switches to the game time scale at index 2 of the configured list.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 骰子地下城战斗
    /// </summary>
    public class DiceMapPvpBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.DiceMapPvp;

        public override TeamType TeamType => TeamType.BoosDaily;
        public override bool CloseTacticsSet => true;

        public override bool CantExit => true;

        public override bool BeforeBattleResult => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnConfig(object args)
        {
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 180;
            this.RefreshTimeScale(CommonConfig.GameTimeScale[2],false);
        }
    }
}
