/*
 * Hooks the target's OnDead so that, when the target dies, the caster releases the UnitDieSkill
 * skill at the target's position.
 */
using ETModel;

namespace ETHotfix
{
	// 死完触发技能 2018/12/18
	public class DieSkillImpact: AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
	        if (battleField.UnAvailableSkill(releaseID))
	        {
		        return false;
	        }

	        if (target == null || target.IsDie)
	        {
		        return true;
	        }

	        SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
	        // Only the caster's ID is captured; the caster is looked up again when the target
	        // dies, and the release is skipped if the caster or its SkillComponent is gone.
	        long unitId = skillData.UnitIID;
	        int dieSkillId = skillData.Other.QueryInt("UnitDieSkill");
            // Without a configured skill ID, no handler is attached.
            if (dieSkillId <= 0)
            {
                return true;
            }

            target.OnDead += () =>
            {
                SubUnit unit = battleField.GetUnit(unitId);
                if (unit == null || unit.SkillComponent == null)
                {
	                return;
                }

                unit.SkillComponent.GetSkillData(dieSkillId)?.ReleaseSkill(target.Position);
            };
            await ETTask.CompletedTask;
            return true;
        }
    }
}
