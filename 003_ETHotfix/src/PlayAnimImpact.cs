/*
 * Plays the caster's attack animation and waits for it, on the first wave and first invocation
 * only. It uses the configured attack animation time, or the clip length when that time is zero.
 */
using ETModel;

namespace ETHotfix
{
    public class PlayAnimImpact : AImpactEffect
    {
        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var wave = releaseData.QueryInt(ConstValue.Wave);
            var invokeIndex = releaseData.QueryInt(ConstValue.InvokeIndex);
            // 播完动作不播了
            if (wave > 1 || invokeIndex > 1)
                return true;

            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            // An AttackAnim of zero or below falls back to the state with value 3.
            UnitState playSkill = (UnitState) (skillData.Config.AttackAnim > 0 ? skillData.Config.AttackAnim : 3);
            var animName = skillData.Unit.SetUnitState(playSkill, null, true);
            // A zero AtkAnimTime uses the length of the clip that SetUnitState returned.
            Fix64 waitTime = skillData.Config.AtkAnimTime;
            if (waitTime == Fix64.zero)
            {
                waitTime = (Fix64) skillData.Unit.GetAnimTime(animName);
            }

            // A wait time of zero or below skips the wait.
            if (waitTime > Fix64.zero)
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(waitTime));
            await ETTask.CompletedTask;
            return true;
        }
    }
}
