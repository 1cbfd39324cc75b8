/*
 * Knocks back the target by the skill's configured HitBackDist away from the position stored in
 * the release data. A missing or dead target is treated as success.
 */
using ETModel;

namespace ETHotfix
{
    public class HitBackAroundImpact : AImpactEffect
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

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            var pos = releaseData.Query<Fix3>("Position");
            // The push source is the release's Position entry, not the caster. Without a
            // MoveComponent nothing happens.
            target.MoveComponent?.PlayHitBack(skillData.Config.HitBackDist, pos, skillData.UnitIID);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
