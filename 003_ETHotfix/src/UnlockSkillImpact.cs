/*
 * Clears the in-skill state of the release stored under "MainIID", together with this release's
 * attack time; the targets are ignored.
 */
using ETModel;

namespace ETHotfix
{
	public class UnlockSkillImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			long mainID = releaseData.QueryLong("MainIID");
			// A missing main release compares as not true, so nothing is cleared.
			if (battleField.SkillRelease.Get(mainID)?.QueryBoolean("InSkill") == true)
			{
				skillData.SkillComponent?.SetInSkill(false);
				skillData.ClearAtkTime(releaseID);
				battleField.SkillRelease.Get(mainID).SetBoolean("InSkill", false);
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
