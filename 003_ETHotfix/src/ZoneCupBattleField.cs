/*
 * Cross-server cup PvP battle that uses the cup-war team type, fixed tactics, locked skill
 * animations and custom time balancing. On entry it sets a 180 battle time and applies the first
 * entry of CommonConfig.GameTimeScale.
 */
using ETModel;


namespace ETHotfix {
    /// <summary> 
    /// 跨服口袋杯
    /// </summary>
    public class ZoneCupBattleField : PlayerBattleField {
        #region 重写属性
        public override BattleType BattleType {
            get {
                return BattleType.ZoneCup;
            }
        }

        public override TeamType TeamType {
            get {
                return TeamType.CupWar;
            }
        }

        /// <summary> 竞技场数值计算 </summary>
        public override bool CloseTacticsSet { get { return true; } }
        /// <summary> 战斗锁定技能动画 </summary>
        public override bool LockSkillAnim { get { return true; } }
        protected override bool IsCustomTimeBalance { get { return true; } }
        public override bool IsRealPvp { get { return true; } }
        #endregion
        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 180;
            // Runs after the base entry, so this time scale replaces whatever scale the base entry
            // set.
            RefreshTimeScale(CommonConfig.GameTimeScale[0], false);
        }
    }
}
