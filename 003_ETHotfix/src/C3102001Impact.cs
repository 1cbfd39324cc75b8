/*
 * Adds the skill's buff to a target only if it is alive, IsGuard is set and its Floor is 2 or
 * lower; other targets are skipped, but the call still returns true.
 */
using ETModel;

namespace ETHotfix
{
    // 增加buff
    public class C3102001Impact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            if (target == null || target.IsDie || !target.IsGuard || target.UnitData.Floor > 2)
            {
                return true;
            }

            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");

            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID);
            
            await ETTask.CompletedTask;
            return true;
        }
    }
}
