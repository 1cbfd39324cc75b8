/*
 * Adds the Locked ability to the caster once a living target is present. The target itself is only
 * checked, not changed.
 */
using ETModel;

namespace ETHotfix
{
    public class LockCurTargetImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            // The caster (skillData.Unit), not the target, receives the Locked tag.
            skillData.Unit.UnitData.Ability.AddAbility(AbilityTag.Locked);
            
            await ETTask.CompletedTask;
            return true;
        }
    }
}
