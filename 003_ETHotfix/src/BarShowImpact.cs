/*
 * Shows the bar of the skill's own unit, not of the target, once for each target passed in; the
 * step is skipped when BarComponent is null.
 */
using System;
namespace ETHotfix
{
    public class BarShowImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData").Unit.BarComponent?.ShowBar(true);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
