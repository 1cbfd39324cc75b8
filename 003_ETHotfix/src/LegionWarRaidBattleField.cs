/*
 * Sets up a guild war raid PvP battle with colosseum teams, tactics changes turned off, exit jump,
 * no exiting and a 180-second limit set after base entry.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 军团战战场
    /// </summary>
    public class LegionWarRaidBattleField : PlayerBattleField
    {
        /// <summary>
        /// Not read or written in this class.
        /// </summary>
        public string PointGuid;

        public override BattleType BattleType => BattleType.LegionWarRaid;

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
            base.OnEnterBattle();
            BattleTime = 180;
        }
    }
}
