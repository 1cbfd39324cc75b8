/*
 * Puts a target unit into a chosen state, optionally overriding the animation played for that
 * state and optionally returning the unit to idle afterwards.
 */
using NPBehave;
using Action = System.Action;
using System;
using ETModel;

namespace ETHotfix
{
    [NodeMenuLabel("6_数据/设置单位状态")]
    [Serializable]
    public class NPSetUnitState : NPImpactData
    {
        //想要改变的状态
        [CustomLabel("状态")]
        [Popup(new int[] { (int)UnitState.Idle, (int)UnitState.Run, (int)UnitState.Attack, (int)UnitState.Skill, (int)UnitState.Die }
            , new string[] { "待机", "移动", "攻击", "技能", "死亡" })]
        public int State = (int)UnitState.Idle;

        [CustomLabel("是否回到待机")]
        public bool IsAuto = false;

        [CustomLabel("实际动画名")]
        public string RealAnim = string.Empty;

        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        protected override void OnInit()
        {
            // The self-targeting flag is copied from the configured field at init time.
            IsSelfTarget = IsSelf;
        }

        public async override ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie) return true;
            Action onEnd = null;
            string animKey = string.Empty;
            // An animation override applies only to Attack, Run and Skill. For Idle and Die,
            // animKey stays empty and RealAnim is ignored.
            if (!string.IsNullOrEmpty(RealAnim))
            {
                switch (State)
                {
                    case (int)UnitState.Attack:
                        animKey = "Motion_Attack";
                        break;
                    case (int)UnitState.Run:
                        animKey = "Motion_Move";
                        break;
                    case (int)UnitState.Skill:
                        animKey = "Motion_Skill";
                        break;
                }
            }
            if (!string.IsNullOrEmpty(animKey))
            {
                target.BattleData.SetOther(animKey, RealAnim);
                // Clearing the override is added to the end callback first, so it runs before the
                // idle reset added below, since combined delegates run in the order they were
                // added.
                onEnd += () =>
                {
                    target.BattleData.SetOther(animKey, string.Empty);
                };
            }
            if (IsAuto)
            {
                // The idle reset is skipped if the target has died by the time the end callback
                // runs.
                onEnd += () =>
                {
                    if (!target.IsDie)
                    {
                        target.SetUnitState(UnitState.Idle);
                    }
                };
            }
            // onEnd is still null when neither an override nor IsAuto applies.
            target.SetUnitState((UnitState)State, onEnd);
            return true;
        }
    }
}
