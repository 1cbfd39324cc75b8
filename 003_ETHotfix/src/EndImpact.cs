/*
 * Ends a release once. It decides whether this call is the final wave and attack, or the first
 * ones when FirstEnd is set. If so, it retains the release, fires LastAfter, calls AfterRelease
 * and sets IsEnd.
 */
using System;
using ETModel;

namespace ETHotfix
{
	//  效果: ATTACK_END, 攻击完成
	public class EndImpact: AImpactEffect
	{
		public override bool OnlyArray { get => true; }

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			// Later calls after the end return at once, so the end steps run only once.
			if (releaseData.QueryBoolean("IsEnd"))
			{
				return true;
			}
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			int wave = releaseData.QueryInt("Wave", 0);
			int maxWave = releaseData.QueryInt("MaxWave", 0);
			int atkIndex = releaseData.QueryInt("AtkIndex", 0);
			int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex", 0);
			bool success = false;
			if (skillData.Other.QueryBoolean("FirstEnd", false))
			{
				success = wave == 1 && atkIndex == 1;
			}
			else
			{
				// For example, with MaxWave 3 and MaxAtkIndex 2, only wave 3 with attack 2 ends
				// the release.
				success = wave == maxWave && atkIndex == maxAtkIndex;
			}
			if (success)
			{
				battleField.SkillRelease.RefRetain(releaseID, 1);
				skillData.Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.LastAfter, releaseID);
				skillData.AfterRelease(releaseID);
				releaseData.SetBoolean("IsEnd", true);
			}
			await ETTask.CompletedTask;
			return true;
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			// The single-target path ends the release the same way, ignoring the target.
			await ExecuteArray(battleField, releaseID, null);
			return true;
		}
    }
}
