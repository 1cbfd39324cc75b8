/*
 * Changes a target's main-skill cooldown progress (PassTime) for a skill release. The HeroBack
 * subtype applies only to heroes and can be capped by an "Upper" count kept on the main release.
 * It moves PassTime back by a percentage of CoolTime, while other subtypes set PassTime directly
 * to that percentage.
 */
using ETModel;

namespace ETHotfix
{
	public class ResetCdImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			if (target == null || target.IsDie) return true;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			UnitSkillComponent skillComponent = target.SkillComponent;
			if (skillComponent != null && skillComponent.ExistMain)
			{
				Fix64 passTime;
				if (skillData.Config.SkillSubType == SkillSubType.ResetCd_HeroBack)
				{
					if (!target.RefData.IsHero) return true;
					Fix64 upper = skillData.GetOtherValue("Upper");
					int upper_i = upper.int_value;
					int cur = 0;
					// With Upper 3 the main release counts each use, and the fourth HeroBack
					// application returns without touching the cooldown.
					if (upper_i > 0)
					{
						long mainIID = releaseData.QueryLong("MainIID");
						// If the main release is gone, the counter has nowhere to live, so the
						// reset is skipped.
						if (battleField.UnAvailableSkill(mainIID)) return true;

						DData mainReleaseData = battleField.SkillRelease.Get(mainIID);
						cur = mainReleaseData.QueryInt("Upper");
						if (cur >= upper_i) return true;
						mainReleaseData.SetInt("Upper", ++cur);
					}
					Fix64 cool = skillComponent.MainSkill.CoolTime;
					passTime = cool * skillData.OtherValue / Fix64.hundred;
					if (GlobalConstant.PrintBattleLog)
						target.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}] 英雄CD倒退{passTime}|{cool}秒: {skillData.OtherValue.Format(4, false)}%  [上限：{cur}|{upper_i}]", target.IsEnemy);
					// Example: CoolTime 10, OtherValue 20 and PassTime 7 give 7 - 2 = 5. A
					// PassTime above CoolTime is clamped to 10 first, giving 8.
					passTime = Fix64.Min(cool, skillComponent.MainSkill.PassTime) - passTime;
				}
				else
				{
					passTime = skillComponent.MainSkill.CoolTime * skillData.OtherValue / Fix64.hundred;
					if (GlobalConstant.PrintBattleLog)
						target.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]重置CD: {skillData.OtherValue.Format(4, false)}%", target.IsEnemy);
				}

				skillComponent.MainSkill.ResetTime(passTime);
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
