/*
 * Adds the skill's buff to each live target. When BuffMonsterType in the skill's Other data is
 * positive, only targets whose MonsterType equals that number receive it; the others still count
 * as success.
 */
using System;
namespace ETHotfix
{
    public class BuffImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            if (target == null || target.IsDie)
                return true;

            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            int type = skillData.Other.QueryInt("BuffMonsterType", 0);
            if (type > 0 && (int)target.RefData.MonsterType != type)
                return true;

            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID, false);
            await ETModel.ETTask.CompletedTask;

            return true;
        }
    }
}
