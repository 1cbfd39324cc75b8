/*
 * Attaches a one-shot skill trigger to a target's death: when the target dies, the releasing unit
 * casts the configured skill at the target's position at that moment.
 */
using ETModel;
using NPBehave;
using System;

namespace ETHotfix
{
    [NodeMenuLabel("6_数据/目标死亡释放技能")]
    [Serializable]
    public class NPDieSkill : NPImpactData
    {
        [CustomLabel("技能ID")]
        public int Skill = 0;

        public async override ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A missing or already dead target counts as success and is checked before
            // availability.
            if (target == null || target.IsDie) return true;
            if (UnAvailable) return false;
            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            // Only the releaser's ID is captured, so the unit is looked up again when the death
            // fires and may be gone by then.
            long unitId = skillData.UnitIID;
            if (Skill > 0)
            {
                // Each execution subscribes another handler, so running this node twice on one
                // target casts twice on death.
                target.OnDead += () =>
                {
                    SubUnit unit = battleField.GetUnit(unitId, true);
                    if (unit == null || unit.SkillComponent == null)
                    {
                        return;
                    }
                    unit.SkillComponent.GetSkillData(Skill)?.ReleaseSkill(target.Position, false, true);
                };
            }
            await ETTask.CompletedTask;
            return true;
        }
    }
}
