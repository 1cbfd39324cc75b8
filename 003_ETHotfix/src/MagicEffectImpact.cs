/*
 * Marks the release as WaitEffect and runs the shared effect wait once for the whole array. This
 * makes the sequence pause for MagicTime even when the skill's own WaitEffect setting is off.
 */
using ETModel;

namespace ETHotfix
{
    public class MagicEffectImpact : AImpactEffect
    {
        public override bool OnlyArray => true;
        
        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            releaseData.SetBoolean("WaitEffect", true);
            // PlayEffect is called directly, so the first-effect filter in the target impact's
            // Execute does not apply here.
            await (SkillDeployerFactory.CreateImpact("MagicEffectTarget") as MagicEffectTargetImpact).PlayEffect(releaseData);
            return true;
        }
    }
}
