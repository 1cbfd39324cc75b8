/*
 * Behavior-tree data node that adds to, subtracts from or sets the elapsed cooldown time of the
 * target's main skill. The amount is Value as given, or Value percent of the skill's CoolTime,
 * optionally multiplied by the tree's target count. While the skill is being released, the change
 * goes to InitPassTime in its release data instead of the live pass time. In that case it is
 * applied only if that skill is the releaser's own main skill.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/改变冷却")]
    public class NPChangeCooldown: NPImpactData
    {
        public enum ChangeType
        {
            Add,
            Reduce,
            Set,
        }

        [Popup(new int[] { (int)ChangeType.Add, (int)ChangeType.Reduce, (int)ChangeType.Set },
            new string[] {"增加", "减少", "设置"})]
        [CustomLabel("改变类型")]
        public int Type;

        [CustomLabel("改变值")]
        public float Value;

        [CustomLabel("是否是百分比")]
        public bool IsPercent;

        [CustomLabel("乘以目标数量")]
        public bool IsTargetNum;

        [CustomLabel("是否释放者触发")]
        public bool IsSelf;


        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // An unavailable node fails with false, unlike the target checks below, which succeed
            // as no-ops.
            if (this.UnAvailable)
                return false;

            if (target == null || target.IsDie || target.SkillComponent == null || !target.SkillComponent.ExistMain)
                return true;

            int num = 1;
            if (IsTargetNum)
            {
                num = this.RuntimeTree.GetTargetsNum();
                // With IsTargetNum and no targets, the change is skipped rather than multiplied by
                // zero.
                if (num <= 0)
                    return true;
            }

            var skill = target.SkillComponent.MainSkill;
            var releaseData = skill.GetReleaseData();
            bool isRelease = skill.IsRelease;
            if (isRelease)
            {
                // A skill mid-release is only altered when it is the main skill of the running
                // tree's own unit.
                if (this.RuntimeTree.SubUnit?.SkillComponent?.MainSkill != skill)
                    return true;
            }

            Fix64 value = Fix64.zero;
            if (this.IsPercent)
            {
                // For example, Value 20 with CoolTime 10 gives 0.2 * 10 = 2; with three targets
                // and IsTargetNum, that becomes 6.
                value = Fix64.New(this.Value / 100) * skill.CoolTime;
            }
            else
            {
                value = Fix64.New(this.Value);
            }
            value *= num;

            // Type values 0, 1 and 2 match ChangeType Add, Reduce and Set; any other value changes
            // nothing.
            switch (this.Type)
            {
                case 0:
                    if (isRelease)
                        releaseData.AddFix64("InitPassTime", value);
                    else
                        skill.ResetTime(skill.PassTime + value);
                    break;
                case 1:
                    if (isRelease)
                        releaseData.AddFix64("InitPassTime", -value);
                    else
                        skill.ResetTime(skill.PassTime - value);
                    break;
                // Set writes the amount directly, so the target-count multiplier applies here too.
                case 2:
                    if (isRelease)
                        releaseData.SetFix64("InitPassTime", value);
                    else
                        skill.ResetTime(value);
                    break;
            }



            await ETTask.CompletedTask;

            return true;
        }
    }
}
