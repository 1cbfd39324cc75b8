/*
 * Makes a target with a MoveComponent flee for the skill's LastTime, using the release position;
 * other targets return true unchanged.
 */
using ETModel;

namespace ETHotfix
{  
	public class DreadImpact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || target.MoveComponent == null)
			{
				return true;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 position = releaseData.Query<Fix3>("Position");
			target.MoveComponent?.PlayEscape(skillData.LastTime, position);
			await ETTask.CompletedTask;
            return true;
		}
	}
}
