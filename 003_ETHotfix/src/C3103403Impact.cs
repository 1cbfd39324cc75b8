/*
 * Holds the release for a fixed WaitAsync(1000) on the battle's frame timer and does nothing else.
 * Both entry points pass a null target to ExecuteEx. Execute returns true at once, without
 * waiting, when it gets no target.
 */
using ETModel;

namespace ETHotfix
{
	//  战士8星技能:[专注木桩]
	//  效果: MELEE_SKILL, 直攻
	public class C3103403Impact: AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			return await ExecuteEx(battleField, releaseID, null);
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null)
			{
				return true;
			}
			return await ExecuteEx(battleField, releaseID, null);
		}

		public async ETTask<bool> ExecuteEx(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}

            DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			await skillData.BattleField.FrameTimer.WaitAsync(1000);
            return true;
		}
	}
}
