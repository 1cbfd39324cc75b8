/*
 * Declares a PvE display battle that keeps the normal battle flow but turns off automatic player
 * teams and tactics setting.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 演示战斗 这局像快进一样
    /// 目前使用情况：引导使用
    /// </summary>
    public class DisplayPvEBattleField : NormalBattleField
    {
        public override BattleType BattleType => BattleType.PvEDisplay;

        public override bool AutoPlayerTeam => false;

        public override bool CloseTacticsSet => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
        }
    }
}
