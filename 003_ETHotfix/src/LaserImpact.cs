/*
 * Delays the skill sequence by the configured MagicTime, but only on the first invocation of the
 * release. Targets are ignored.
 */
using ETModel;

namespace ETHotfix
{
    public class LaserImpact : AImpactEffect
    {
        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            // An InvokeIndex above 1 means a repeated invocation, which returns success
            // immediately without waiting.
            var atkIndex = releaseData.QueryInt("InvokeIndex");
            if (atkIndex > 1)
                return true;

            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            // A MagicTime of zero or below means no wait.
            if (skillData.Config.MagicTime > 0)
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.Config.MagicTime));
            return true;
        }
    }
}
