/*
 * Pushes a living target's main-skill cooldown timer forward. The amount is the main skill's
 * CoolTime scaled by the release's "ReleaseDamage" percentage, plus the caster's buff value with
 * id 501 when it is positive, and it is added to the current PassTime.
 */
using ETModel;
using System;

namespace ETHotfix
{
	public class ReduceCdImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			if (target == null || target.IsDie) return true;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64 damageRatio = releaseData.QueryFix64("ReleaseDamage");
			UnitSkillComponent skillComponent = target.SkillComponent;
			if (skillComponent != null && skillComponent.ExistMain)
			{
				// Example: CoolTime 10 and ReleaseDamage 30 give 10*30/100 = 3, so PassTime grows
				// by 3 before any buff bonus.
				Fix64 coolTime = skillComponent.MainSkill.CoolTime * damageRatio / Fix64.hundred;

				Fix64 iup = skillData.Unit.UnitData.GetBuffValue(501);
				if (iup > 0) coolTime += iup;

				skillComponent.MainSkill.ResetTime(skillComponent.MainSkill.PassTime + coolTime);
				if (GlobalConstant.PrintBattleLog)
					target.BattleField.BattleInfo.AddLog("[" + SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId) + "]减少CD: " + coolTime.Format(4, false), target.IsEnemy);
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
