/*
 * Sets up a ladder PvP battle with the colosseum team layout and flags for no tactics changes,
 * exit jump and no exiting. On entry it runs the base setup, then camp power suppression, then a
 * 180-second limit.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 天梯战场
    /// </summary>
    public class LadderBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.Ladder;


        public override TeamType TeamType => TeamType.Colosseum;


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
            // Base entry runs first, so the suppression works on teams that are already set up.
            base.OnEnterBattle();
            CampPowerSuppress();
            BattleTime = 180;
        }
    }
}
