/*
 * Rebuilds the release's target list. It gathers every unit of the skill's enemy camp, filters
 * them with SkillHelper, keeps those that are alive, inside the skill's area around the release
 * Position and not disabled, and stores the new array under SkillTargets. The targets passed in
 * are overwritten and never read; ResetTargets is true to mark this replacement.
 */
using System;
namespace ETHotfix
{
    public class AreaTargetsImpact: AImpactEffect
    {
        public override bool ResetTargets => true;

        protected override async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            var releaseData = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            Fix3 position = releaseData.Query<Fix3>("Position");
            ETModel.LongArray oriArray = skillData.BattleField.BattleUnit.GetUnitBySkillSite(skillData.EnemyCamp, SkillSite.All, skillData.Unit, false);
            ETModel.SingleComponent<SkillHelper>.Instance.CheckTargets(oriArray, skillData);
            targets = ETModel.LongArray.Create(oriArray.Length, true);

            int scopeType = skillData.Other.QueryInt("SkillScope", 0);
            Fix64 range = skillData.Area;
            // The scope comes from SkillScope in the skill's Other data when that value is
            // positive, and otherwise falls back to DefaultValue.
            SkillScope skillScope = scopeType > 0 ? (SkillScope)scopeType : SkillScope.DefaultValue;
            // With a non-positive Area, nothing is added, so SkillTargets is still replaced, by an
            // array with no added ids.
            if (range > Fix64.zero)
            {
                for (int i = 0; i < oriArray.Length; i++)
                {
                    SubUnit target = battleField.GetUnit(oriArray[i], true);
                    if (target == null || target.IsDie || !ETModel.SingleComponent<SkillHelper>.Instance.CheckInUnitArea(skillScope, range, position, target, skillData.Forward, true))
                        continue;
                    if (ETModel.SingleComponent<SkillHelper>.Instance.CheckUnitDisable(skillData, target, true))
                        continue;

                    targets.Add(oriArray[i]);
                }
            }
            // The candidate array is only needed for filtering and is disposed here.
            oriArray.Dispose();
            oriArray = null;

            // The previous SkillTargets array is disposed before the new one is stored, so the
            // replaced array is not left undisposed.
            var smailTargets = releaseData.Query<ETModel.LongArray>("SkillTargets");
            smailTargets?.Dispose();
            releaseData.Set("SkillTargets", targets);
            return true;
        }
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
