/*
 * Behavior-tree data node that overrides the animation names a unit uses, stored as Motion_*
 * entries in its battle data, or resets them. Empty fields leave the matching entry untouched, so
 * one node can change only, say, the move animation. After idle or move is changed, the unit's
 * current state is set again, so a unit already idling or running is re-applied with the new name.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/修改动画")]
    public class NPChangeAnim : NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        [CustomLabel("待机动画")]
        public string IdleAnim;
        [CustomLabel("移动动画")]
        public string MoveAnim;
        [CustomLabel("攻击动画")]
        public string AtkAnim;
        [CustomLabel("技能动画")]
        public string SkillAnim;
        [CustomLabel("技能攻击动画个数（SkillAtk)")]
        public int SkillAtkNum;
        [CustomLabel("死亡动画")]
        public string DieAnim;

        [CustomLabel("自定义死亡")]
        public bool CustomDie;
        [CustomLabel("是否重置")]
        public bool IsReset;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
                return true;

            if (this.IsReset)
            {
                SingleComponent<SkillHelper>.Instance.ResetAnim(target);
                // After a reset, the current state is re-set only when its numeric value is 2 or
                // less.
                if ((int)target.UnitState <= 2)
                    target.SetUnitState(target.UnitState, null);
            }
            else
            {
                string s = this.IdleAnim;
                if (!string.IsNullOrEmpty(s))
                {
                    target.BattleData.SetOther("Motion_Idle", s);
                    if (target.UnitState == UnitState.Idle)
                        target.SetUnitState(UnitState.Idle, null);
                }
                s = this.MoveAnim;
                if (!string.IsNullOrEmpty(s))
                {
                    target.BattleData.SetOther("Motion_Move", s);
                    if (target.UnitState == UnitState.Run)
                        target.SetUnitState(UnitState.Run, null);
                }
                s = this.AtkAnim;
                if (!string.IsNullOrEmpty(s))
                {
                    // Attack, skill and die names are only stored; unlike idle and move, the
                    // current state is not re-set for them.
                    target.BattleData.SetOther("Motion_Attack", s);
                }
                s = this.SkillAnim;
                if (!string.IsNullOrEmpty(s))
                {
                    target.BattleData.SetOther("Motion_Skill", s);
                }
                s = this.DieAnim;
                if (!string.IsNullOrEmpty(s))
                {
                    target.BattleData.SetOther("Motion_Die", s);
                }
                // This branch only ever sets Motion_CustomFall to true and never sets it back to
                // false.
                if (CustomDie)
                {
                    target.BattleData.SetBoolean("Motion_CustomFall", true);
                }
                int num = this.SkillAtkNum;
                // A SkillAtkNum of zero or less keeps the existing Motion_SkillAtkNum.
                if (num > 0)
                {
                    target.BattleData.SetOther("Motion_SkillAtkNum", num);
                }
            }

            return true;
        }
    }
}
