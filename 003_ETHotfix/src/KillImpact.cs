/*
 * Forces the target dead, crediting the caster's id and this release, after checking only that the
 * release is still available.
 */
using ETModel;

namespace ETHotfix
{
    public class KillImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>(ConstValue.SkillData);
            // Unlike most impacts here, the target is not checked for null or death before this
            // call.
            target.ForceDead(skillData.UnitIID, releaseID);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
