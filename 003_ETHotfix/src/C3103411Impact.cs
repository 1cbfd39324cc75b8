/*
 * Sets the projectile start offset for the current attack from the skill's Offset array, which
 * holds three values for each attack.
 */
using ETModel;

namespace ETHotfix
{
	//  战士8星奥义:[决一死战]
	//  效果: RELEASE_DATA, 释放值
	public class C3103411Impact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
			if (target == null || target.IsDie)
            {
				return true;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64[] offsets = skillData.Other.QueryFix64Array("Offset");
			if (offsets != null)
			{
				int atkIndex = releaseData.QueryInt("AtkIndex", 0);
				// An AtkIndex of zero or less leaves the start offset unchanged.
				if (atkIndex > 0)
				{
					if (skillData.Unit.UnitData.Site == UnitPosition.Front)
					{
						// A unit at Front uses the entries two groups further on.
						atkIndex += 2;
					}
					if (offsets.Length >= atkIndex * 3)
					{
						// For example, AtkIndex 1 at Front becomes 3, needs at least nine values,
						// and reads offsets 6 to 8. The x value is multiplied by Forward to follow
						// the unit's facing.
						atkIndex = (atkIndex - 1) * 3;
						releaseData.Set("ShootStartOffset", Fix3.New(offsets[atkIndex] * skillData.Forward, offsets[atkIndex + 1], offsets[atkIndex + 2]));
					}
				}
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
