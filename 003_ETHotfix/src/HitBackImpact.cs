/*
 * Knocks back a living target by the skill's configured HitBackDist, passing 0 where the other
 * knock-back impact passes a position. A missing or dead target counts as success.
 */
using ETModel;

namespace ETHotfix
{
    public class HitBackImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            if (target == null || target.IsDie)
            {
                return true;
            }

            var skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>(ConstValue.SkillData);
            target.MoveComponent?.PlayHitBack(skillData.Config.HitBackDist, 0, skillData.UnitIID);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
