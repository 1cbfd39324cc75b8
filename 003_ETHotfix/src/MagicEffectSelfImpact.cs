/*
 * Runs the magic effect target impact once on the caster, with WaitEffect forced on in the release
 * data. A failure of that impact becomes this impact's failure.
 */
using ETModel;

namespace ETHotfix
{
    public class MagicEffectSelfImpact : AImpactEffect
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
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            releaseData.SetBoolean("WaitEffect", true);
            // Going through DoTarget applies that impact's own checks, including the first-effect
            // filter, with the caster as the target.
            if (!await SkillDeployerFactory.CreateImpact("MagicEffectTarget").DoTarget(
                battleField, releaseID, skillData.Unit))
                return false; 
            
            return true;
        }
    }
}
