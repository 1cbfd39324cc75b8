/*
 * Re-selects the targets of a skill release. ExecuteArray can move the release position to the
 * caster, asks the deployer for new targets and swaps them into "SkillTargets". The per-target
 * Execute does nothing.
 */
using ETModel;

namespace ETHotfix
{
	public class RealSelectImpact : AImpactEffect
	{
		public override bool ResetTargets => true;

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			if (skillData.Other.QueryBoolean("IsSelfPos", false))
			{
				releaseData.Set("Position", skillData.Unit.Position);
			}

			LongArray newTarget = skillData.Deployer.GetSelectTargets(releaseID);

			LongArray oldTarget = releaseData.Query<LongArray>("SkillTargets");
			// The replaced array is disposed here because the release data keeps only the newest
			// target list.
			oldTarget?.Dispose();
			releaseData.Set("SkillTargets", newTarget);
			return true;
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
