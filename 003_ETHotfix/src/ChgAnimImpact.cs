/*
 * Copies animation overrides from the skill's Other data onto the target. The attack animation
 * count is copied when positive, and the move and die names when non-empty. Missing values leave
 * the target's current overrides as they are.
 */
using ETModel;

namespace ETHotfix
{
	public class ChgAnimImpact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>(Attr.SkillData);
			int atkNum = skillData.Other.QueryInt(Attr.SkillAtkAnimNum, 0);
			if (atkNum > 0)
			{
				target.BattleData.SetOther(Attr.Motion_SkillAtkNum, atkNum);
			}

			string moveAnim = skillData.Other.QueryString(Attr.MoveAnim);
			if (!string.IsNullOrEmpty(moveAnim))
			{
				target.BattleData.SetOther(Attr.Motion_Move, moveAnim);
			}

			string dieAnim = skillData.Other.QueryString(Attr.DieAnim);
			if (!string.IsNullOrEmpty(dieAnim))
			{
				target.BattleData.SetOther(Attr.Motion_Die, dieAnim);
			}
			
			await ETTask.CompletedTask;
			return true;
		}
	}
}
