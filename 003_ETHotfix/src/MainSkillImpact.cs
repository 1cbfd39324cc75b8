/*
 * Triggers the unit's main skill on the target from a sub-skill. It requires an active skill
 * component. An optional per-release cap is counted in the main release's MainSkillCount entry.
 * When OtherValue is positive, a random roll must also pass. It then runs the main skill
 * deployer's ImpactTarget with the main release id.
 */
using ETModel;

namespace ETHotfix
{
    public class MainSkillImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            DData releaseData = null;
            int skillCount = 0;
            var releaseData2 = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData2.Query<SkillData>(ConstValue.SkillData);
            var mainIID = releaseData2.QueryLong("MainIID");
            // No skill component, or one without an active skill, means failure.
            if (skillData.SkillComponent == null || !skillData.SkillComponent.ExistActive)
                return false;
            // The cap is counted in the main release (MainIID), so all sub-skill triggers of one
            // main release share it. Example: SkillCount 3 allows counts 0, 1 and 2 through, and
            // rejects at 3.
            if (skillData.Config.SkillCount > 0)
            {
                if (battleField.UnAvailableSkill(mainIID))
                {
                    return false;
                }

                releaseData = battleField.SkillRelease.Get(mainIID);

                skillCount = releaseData.QueryInt("MainSkillCount");
                if (skillCount >= skillData.Config.SkillCount)
                    return false;
            }

            // With a positive OtherValue, the roll from the unit's random source, bounded by 100
            // and 10000, must come out below OtherValue. With zero, there is no roll.
            if (skillData.OtherValue > Fix64.zero &&
                skillData.Unit.Random.Next(Fix64.hundred, 10000) >= skillData.OtherValue)
                return false;

            // releaseData is set only when SkillCount is positive, so an uncapped skill keeps no
            // count.
            releaseData?.SetInt("MainSkillCount", skillCount + 1);

            if (GlobalConstant.PrintBattleLog)
            {
                // The log uses the target without a null check, so only runs with a target reach
                // it safely.
                target.BattleField.BattleInfo.AddLog(
                    $"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]释放主技能: {skillCount + 1}次",
                    target.IsEnemy);
            }

            // The main skill's deployer runs against the main release id, not this release id.
            if (!await skillData.SkillComponent.MainSkill.Deployer.ImpactTarget(mainIID, target))
                return false;

            return true;
        }
    }
}
