/*
 * Applies a feature attribute to the caster once per target hit, capped over the whole release.
 * The count of targets already applied is stored as HitNumAttrCount in the skill's release data.
 */
using ETModel;

namespace ETHotfix
{
    public class HitNumAttrImpact : AImpactEffect
    {
        /// <summary>
        /// Only the array entry point is used, so the whole target list arrives in one call.
        /// </summary>
        public override bool OnlyArray => true;

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (targets == null || targets.Length == 0)
            {
                return true;
            }

            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>(ConstValue.SkillData);

            var count = targets.Length;
            var releaseData = skillData.GetReleaseData();
            var hitedCount = releaseData.QueryInt("HitNumAttrCount");
            // Example: MaxCountAttr 5, already 3, four targets gives min(2, 4) = 2. The stored
            // count then becomes 5, and later calls get 0 and stop.
            count = UnityEngine.Mathf.Min(skillData.Config.MaxCountAttr - hitedCount, count);

            if (count <= 0)
            {
                return true;
            }

            // The count is recorded before the attribute is applied, so a failure inside AddAttr
            // still uses up the cap.
            releaseData.AddInt("HitNumAttrCount", count);

            var effectType = (EffectType) skillData.Other.QueryInt(ConstValue.EffectType);
            var featureTarget = (FeatureTarget) skillData.Other.QueryInt(ConstValue.FeatureTarget);
            var featureData = skillData.Other.QueryData(ConstValue.FeatureData);
            var impact = SkillDeployerFactory.CreateImpact("Feature") as FeatureImpact;
            // The buff goes to the caster (skillData.Unit), with count as a multiplier. The
            // targets themselves are not affected.
            impact.AddAttr(effectType, featureTarget, featureData, skillData, skillData.Unit, count);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
