/*
 * Declares a real PvP display battle without automatic player teams, with tactics setting left
 * open, and with a 180-second timer set after the base entry.
 */
using ETModel;

namespace ETHotfix
{
    public class DisplayPvPBattleField: PlayerBattleField
    {
        public override BattleType BattleType => BattleType.PvPDisplay;

        public override bool AutoPlayerTeam => false;

        public override bool CloseTacticsSet => false;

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
