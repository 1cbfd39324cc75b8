/*
 * Plays a skill animation chosen by the unit's site and fires TargetPos skills at the configured
 * hit time. It then waits out the rest of the animation and returns the unit to Idle. The run is
 * bracketed by RefreshCustomeAI(true) and RefreshCustomeAI(false).
 */
using ETModel;

namespace ETHotfix
{
	//  战士8星技能:[全能战士]
	//  效果: MELEE_SKILL, 直攻
	public class C3103402Impact: AImpactEffect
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
			string skill;
			// RearUp, the site the flying stance uses, plays Skill2; every other site plays
			// Skill3.
			if (target.UnitData.Site == UnitPosition.RearUp)
			{
				skill = "Skill2";
			}
			else
			{
				skill = "Skill3";
			}
			target.RefreshCustomeAI(true);		
			target.SpineBone?.Play(skill);
			Fix64 time = target.GetAnimTime(skill);

			Fix64 animTime = skillData.Config.AtkAnimTime;
			if (animTime > Fix64.zero)
			{
				await skillData.BattleField.FrameTimer.WaitAsync(animTime.MicroSec());
				if (battleField.UnAvailableSkill(releaseID))
                {
					return false;
				}
				// Keeps the total wait equal to the animation length; for example a 1.5 animation
				// with a 0.5 hit time waits 0.5, then 1.0.
				time -= animTime;
			}
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.TargetPos, skillData.ReleaseID, target);
			// Skipped when the hit time already covers the whole animation.
			if (time > Fix64.zero)
			{
				await skillData.BattleField.FrameTimer.WaitAsync(time.MicroSec());
				if (battleField.UnAvailableSkill(releaseID))
                {
					return false;
				}
			}
			target.SetUnitState(UnitState.Idle);
			target.RefreshCustomeAI(false);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
