/*
 * Mirror of BuffBindImpact: it adds the skill's buff to the skill's own unit and removes that buff
 * when the target dies. The release reference is retained until then; the OnDead handler releases
 * it, but only if the skill is still available at that moment.
 */
using System;
namespace ETHotfix
{
    public class BuffBindTargetImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            if (target == null || target.IsDie)
                return true;

            var releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, true, releaseID, false);
            battleField.SkillRelease.RefRetain(releaseID);
            target.OnDead += () =>
            {
                if (battleField.UnAvailableSkill(releaseID))
                    return;

                ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, false, 0);
                battleField.SkillRelease.RefRelease(releaseID);
            };
            await ETModel.ETTask.CompletedTask;

            return true;
        }
    }
}
