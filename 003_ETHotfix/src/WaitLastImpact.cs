/*
 * Holds the skill chain for the skill's LastTime. Both entry points call ExecuteEx, which fails
 * when the release is unavailable and otherwise waits LastTime on the battle frame timer. Execute
 * returns at once for a null target, and neither path passes the target on.
 */
using ETModel;

namespace ETHotfix
{
	public class WaitLastImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			return await ExecuteEx(battleField, releaseID, null);
		}
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null) return true;

			return await ExecuteEx(battleField, releaseID, null);
		}

		public async ETTask<bool> ExecuteEx(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			await skillData.BattleField.FrameTimer.WaitAsync(skillData.LastTime.MicroSec());
			return true;
		}
	}
}
