/*
 * Delayed hit. After SummonTime, if the release is still available and the target lives, a target
 * at or below OtherValue percent hp is hit by one very large direct Damage call, and any other
 * target receives the standard "Damage" impact. The release is retained for the delay and released
 * at the end of the callback.
 */
using ETModel;

namespace ETHotfix
{
    // X秒后对目标造成伤害
    public class C3101401Impact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
            {
                return true;
            }
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");

            battleField.SkillRelease.RefRetain(releaseID);
            // Delay does not block, so Execute returns true immediately, before any damage is
            // dealt.
            skillData.BattleField.FrameTimer.Delay(FixHelper.MicroSec(skillData.Config.SummonTime), () =>
            {
                if (battleField.UnAvailableSkill(releaseID))
                {
                    return;
                }
                if (!target.IsDie)
                {
                    // 可以造成无视免疫，眩晕，无敌类型的自爆
                    if (target.HpPercent * 100 <= skillData.Config.OtherValue)
                    {
                        // Replaces the bone's DieAction with one that just invokes the action it
                        // is given.
                        target.SpineBone.DieAction = (unit, action) =>
                        {
                            action?.Invoke();
                        };
                        target.Damage(999999999, false, skillData.UnitIID, releaseID);
                        // If the unit survived the hit, DieAction is set back to null.
                        if (!target.IsDie)
                        {
                            target.SpineBone.DieAction = null;
                        }
                    }
                    else
                    {
                        var skill2 = SkillDeployerFactory.CreateImpact("Damage");
                        skill2.DoTarget(battleField, releaseID, target).Coroutine();
                    }
                }
                battleField.SkillRelease.RefRelease(releaseID);
            });
            
            return true;
        }
    }
}
