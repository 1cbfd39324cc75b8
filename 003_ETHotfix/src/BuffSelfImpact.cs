/*
 * Whole-array impact that adds the skill's buff to the skill's own unit once per run and ignores
 * the targets, so only one buff is applied however many targets were selected.
 */
using System;
namespace ETHotfix
{
    public class BuffSelfImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, true, releaseID, false);
            await ETModel.ETTask.CompletedTask;

            return true;
        }
    }
}
