/*
 * Fires the skill at a summoned unit right after a summon event. The unit must be a summon, belong
 * to an allowed camp and pass the base trigger checks; polling never fires this skill.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// 召唤后触发
    /// </summary>
    public class AfterSummonTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
            data.Subscribe<long, SubUnit>("AfterSummon", (releaseID, unit) =>
            {
                if (!unit.IsSummon) return;
                if (!data.CheckCamp(unit.TeamData)) return;
                if (!BaseTrigger(data)) return;
                
                // The summoned unit becomes the locked target, and the release is placed at its
                // position.
                data.Deployer.LockTarget(unit);
                data.ReleaseSkill(unit.Position);
            });
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
