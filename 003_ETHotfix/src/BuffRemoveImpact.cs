/*
 * Removes the skill's buff from each live target by calling AddBuff with false and release id 0; a
 * null or dead target is skipped and still counts as success.
 */
using System;
namespace ETHotfix
{
    public class BuffRemoveImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            if (target == null || target.IsDie)
                return true;

            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, 0);
            await ETModel.ETTask.CompletedTask;

            return true;
        }
    }
}
