/*
 * Same as the laser wait impact but array-only: the first invocation of a release waits MagicTime
 * and later invocations pass through. Targets are ignored.
 */
using ETModel;

namespace ETHotfix
{
    public class LaserLineImpact : AImpactEffect
    {
        /// <summary>
        /// Array-only, so the wait happens once per invocation rather than once per target.
        /// </summary>
        public override bool OnlyArray => true;

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            // InvokeIndex 0 or 1 waits. Anything higher skips the wait.
            var atkIndex = releaseData.QueryInt("InvokeIndex");
            if (atkIndex > 1)
                return true;

            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            if (skillData.Config.MagicTime > 0)
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.Config.MagicTime));
            return true;
        }
    }
}
