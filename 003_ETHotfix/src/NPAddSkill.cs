/*
 * Behavior-tree data node that gives the target unit a skill, resolved from the skill config table
 * by SkillId or exported from a behavior tree by BehaveId. CustomTarget can pick the releaser (1)
 * or the target's master (4). If that unit already holds a skill with the same MainID, its config
 * replaces the resolved one, so the added skill matches it. The new skill's release data records
 * the releasing unit's id under FromUnitId.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/添加技能")]
    public class NPAddSkill: NPImpactData
    {
        [CustomLabel("技能ID")]
		public int SkillId;

        [CustomLabel("行为树ID")]
        public string BehaveId;

        [CustomLabel("同步目标技能")]
        [Popup(new int[] {0, 1, 4 }, new string[] { "无", "释放者", "召唤者" }) ]
        public int CustomTarget;

        [CustomLabel("不包含关联技能")]
        public bool NoChild;

		[CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A missing, dead or skill-less target is a no-op that still reports success.
            if (target == null || target.IsDie || target.SkillComponent == null)
                return true;

            UnitSkillConfig skill = null;
            // SkillId takes precedence; BehaveId is only consulted when SkillId is zero or
            // negative.
            if (this.SkillId > 0)
                skill = UnitSkillConfigCategory.Instance.GetSkill(this.SkillId);
            else if (!string.IsNullOrEmpty(this.BehaveId))
                skill = SingleComponent<BehaviourComponent>.Instance.ExportSkillConfig(this.BehaveId);
            if (skill == null)
            {
                ETModel.Log.Error($"[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(target.UnitId)}]尝试添加不存在的技能: {this.SkillId} {this.BehaveId}");
                return true;
            }

            SkillData data = null;
            switch (this.CustomTarget)
            {
                case 1:
                    data = this.RuntimeTree.SubUnit.SkillComponent?.GetSkillData(skill.MainID);
                    break;
                case 4:
                    var master = battleField.GetUnit(target.UnitData.MasterID, true);
                    if (master != null)
                    {
                        data = master.SkillComponent?.GetSkillData(skill.MainID);
                    }
                    break;
            }
            if (data != null)
                skill = data.Config;
            

            SkillData newData;
            // NoChild selects the overload that takes the config object. The other branch goes
            // through the behavior id or the config id instead.
            if (this.NoChild)
            {
                newData = target.SkillComponent.AddSkillData(skill);
            }
            else
            {
                // The behavior id is used only when no synced skill was found; a synced config
                // always goes through its Id.
                if (data == null && !string.IsNullOrEmpty(this.BehaveId))
                    newData = target.SkillComponent.AddBehave(this.BehaveId);
                else
                    newData = target.SkillComponent.AddSkillData(skill.Id);
            }
            newData?.GetReleaseData()?.SetLong("FromUnitId", RuntimeTree.SubUnit.Id);
            return true;
        }
    }
}
