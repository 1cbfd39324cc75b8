/*
 * Ranked cross-server PvP battle. It enables a pre-fight result, a pre-fight jump, an exit jump
 * and blocked exit, and it uses the cup-war team type with fixed tactics. After the base entry
 * logic it sets the battle time to 180.
 */
using ETModel;


namespace ETHotfix {
    /// <summary>
    /// 虚空错位者
    /// </summary>
    public class ZoneDanBattleField : PlayerBattleField {
        public int BattleRankId;
        #region 重写属性
        public override BattleType BattleType { get { return BattleType.ZoneDan; } }

        public override TeamType TeamType { get { return TeamType.CupWar; } }

        /// <summary> 竞技场数值计算 </summary>
        public override bool CloseTacticsSet { get { return true; } }
        /// <summary> 退出跳转结算 </summary>
        public override bool ExitJump { get { return true; } }
        /// <summary> 战斗前需要后台计算战斗结果 </summary>
        public override bool BeforeBattleResult { get { return true; } }
        /// <summary> 战斗前可以跳转 </summary>
        public override bool PreJumpBeforeFight { get { return true; } }
        /// <summary> 不允许退出 </summary>
        public override bool CantExit { get { return true; } }
        /// <summary> 真实pvp </summary>
        public override bool IsRealPvp { get { return true; } }
        #endregion

        protected override void OnAwake() {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            // This is set after base.OnEnterBattle so the 180 value is the one left in place.
            BattleTime = 180;
        }
    }
}
