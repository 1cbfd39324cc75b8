/*
 * Per-target impact that waits on the battle frame timer for a travel time from the skill unit's
 * HitedPos to the target's CenterPos, plus a random extra, and then writes back the
 * CauseSkillDamage value it read before the wait.
 */
using System;
namespace ETHotfix
{
    public class AbsorbImpact: AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            var releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 targetPos = target.CenterPos;
            Fix3 hitedPos = skillData.Unit.HitedPos;
            Fix64 shootSpeed = skillData.Config.ShootSpeed;
            // A non-positive ShootSpeed falls back to 10, so the division below always has a
            // positive divisor; e.g. a magnitude2 of 20 at speed 10 gives a shoot time of 2.
            if (shootSpeed <= Fix64.zero)
                shootSpeed = (Fix64)10;
            Fix64 shootTime = (hitedPos - targetPos).magnitude2 / shootSpeed;
            Fix64 time = skillData.Unit.Random.Next(Fix64.New(0.5f), 10000);

            int causeSkillDamage = releaseData.QueryInt("CauseSkillDamage", 0);
            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(shootTime + time));

            // The skill can end during the wait, so it is checked again before the release data is
            // written.
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            releaseData.SetInt("CauseSkillDamage", causeSkillDamage);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
