/*
 * Strips all of a target's shields and counts the removed amount as damage from the caster. The
 * array path goes through ExecuteArrayWithCastle.
 */
using ETModel;

namespace ETHotfix
{
	//  效果: REMOVE_SHEILD, 破盾
	//  破盾
	public class DestroyShieldImpact: AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			return await ExecuteArrayWithCastle(battleField, releaseID, targets);
		}
		
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
			SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
			// The total is read before the shields are cleared, so the amount is still known for
			// the damage count.
			int totalShield = target.UnitData.Shield.TotalRemainShield;
			if (totalShield > 0)
			{
				target.UnitData.Shield.ClearShields(target);
				// Credits the removed shield as damage of the skill's kind from the caster.
				target.DamageCount(skillData.Unit, totalShield, 0, skillData.GetSkillKind());
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
