/*
 * Sets up a real player-versus-player castle peak battle that cannot be exited and has tactics
 * setting closed, with a battle time of 180.
 */
using ETModel;

namespace ETHotfix
{
    public class CastlePeakBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.CastlePeak;
        public override TeamType TeamType => TeamType.CastlePeak;
        public override bool CloseTacticsSet => true;
        public override bool ExitJump => true;
        public override bool BeforeBattleResult => true;
        public override bool PreJumpBeforeFight => true;
        public override bool CantExit => true;
        public override bool IsRealPvp => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            // Assigned after base.OnEnterBattle, so it replaces any BattleTime the base set during
            // entry.
            BattleTime = 180;
        }
    }
}
