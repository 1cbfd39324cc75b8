/*
 * Defines a real PvP battle of kind GodFall with tactics setting closed and a battle length fixed
 * at 3 * 60.
 */
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [BattleField(typeof(GodFallBattleField), BattleType.GodFall)]
    public class GodFallBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.GodFall;
        public override TeamType TeamType => (TeamType)101;

        public override bool CloseTacticsSet => true;

        public override bool IsRealPvp => true;

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 3 * 60;
        }
    }
}
