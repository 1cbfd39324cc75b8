/*
 * Adds the skill's buff to each live target and hooks the caster's OnDead to remove that buff from
 * the same target, so the buff ends with the caster. A null or dead target is skipped and still
 * counts as success. Each run adds another handler.
 */
using System;
namespace ETHotfix
{
    public class BuffBindImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            if (target == null || target.IsDie)
                return true;

            var releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID, false);
            skillData.Unit.OnDead += () =>
            {
                ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, releaseID, false, false);
            };
            await ETModel.ETTask.CompletedTask;

            return true;
        }
    }
}
