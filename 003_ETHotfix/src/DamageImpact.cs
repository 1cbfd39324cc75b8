/*
 * Applies skill damage to targets. ExecuteArray defers to the base array handling. If that
 * succeeds with a non-empty target list and any hit set KillTarget, it fires one KillAny trigger.
 * Execute works out one target's damage in one of three ways: a percent of the target's max HP, a
 * percent of the caster's max HP, or the caster's damage formula with an extra factor. It then
 * applies the damage and any knockback, adds the result to CauseSkillDamage and records kills.
 */
using ETModel;

namespace ETHotfix
{
	//  效果: DAMAGE, 伤害
	public class DamageImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			bool success = await base.ExecuteArray(battleField, releaseID, targets);
			if (success && targets != null && targets.Length > 0)
			{
				if (battleField.UnAvailableSkill(releaseID))
                {
					return false;
				}
				DData releaseData = battleField.SkillRelease.Get(releaseID);
				// KillTarget is set by Execute on any kill, so KillAny fires once per array
				// however many targets died.
				if (releaseData.QueryBoolean("KillTarget", false))
				{
					SkillData skillData = releaseData.Query<SkillData>("SkillData");
					skillData.SkillComponent.OnTriggerSkill(RefTriggerType.KillAny, releaseID);
				}
			}
			return success;
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
            DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix64 releaseDamage = releaseData.QueryFix64("ReleaseDamage");
			Fix3 skillPos = releaseData.Query<Fix3>("Position");
			SkillSubType subType = skillData.Config.SkillSubType;
			
			// Runs even when ReleaseDamage is zero and no damage follows.
			SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData, target);
			if (releaseDamage > 0)
			{
				Fix64 skillDamage = releaseData.QueryFix64("SkillDamage");
				// For example, a ReleaseDamage of 2 and a SkillDamage of 50 give 100, which
				// becomes a rate of 1 after dividing by one hundred.
				Fix64 hpSkillDamage = releaseDamage * skillDamage;
				bool isCrit = SingleComponent<SkillHelper>.Instance.GetIsCrit(skillData, target, releaseID);
				int damage = 0;
				Fix64 retCauseDamage;
				Fix64 hitBackDist = skillData.HitBackDist;
				Fix64 radiusHitBack = skillData.Config.SkillType == SkillType.Shoot ? skillData.Config.RangeHitBack : Fix64.zero;
				int causeSkillDamage;
				if (subType == SkillSubType.Damage_HpPercent)
				{
					Fix64 rate = hpSkillDamage / Fix64.hundred;
					// With InAbnormalDouble set, a target with any abnormal state takes double;
					// for example rate 0.1 on 5000 max HP gives 500, or 1000 when doubled.
					if (skillData.Other.QueryBoolean("InAbnormalDouble", false) && target.UnitData.InAbnormalCount > 0)
					{
						rate *= 2;
					}
					retCauseDamage = target.MaxHp * rate;
					damage = retCauseDamage.int_value;
				}
				else if (subType == SkillSubType.Damage_SelfHpPercent)
				{
					Fix64 rate = hpSkillDamage / Fix64.hundred;
					if (skillData.Other.QueryBoolean("InAbnormalDouble", false) && target.UnitData.InAbnormalCount > 0)
					{
						rate *= 2;
					}
					// Same rate rule, but based on the caster's max HP.
					retCauseDamage = skillData.Unit.MaxHp * rate;
					damage = retCauseDamage.int_value;
				}
				else
				{
					Fix64 extDamage = hpSkillDamage / Fix64.hundred * SingleComponent<SkillHelper>.Instance.GetExtDamage(skillData, target, releaseID);
					damage = skillData.Unit.GetDamage(target.Id, extDamage, isCrit, releaseID, 0, default(Fix64));
				}
				causeSkillDamage = target.Damage(damage, isCrit, skillData.Unit.Id, releaseID, 0);
                // A direct hit-back distance takes priority; the radius hit-back only applies to
                // Shoot skills and pushes away from the skill position.
                if (hitBackDist > 0)
				{
					target.MoveComponent?.PlayHitBack(hitBackDist, 0, skillData.UnitIID);
				}
                else if (radiusHitBack > Fix64.zero)
                {
                    target.MoveComponent?.PlayHitBack(radiusHitBack, skillPos, skillData.UnitIID);
                }

				if (battleField.UnAvailableSkill(releaseID))
                {
					return false;
				}
				releaseData.AddInt("CauseSkillDamage", causeSkillDamage);
				// A kill counts only if this hit dealt damage and the target is now dead.
				if (causeSkillDamage > 0 && target.IsDie)
				{
					releaseData.SetBoolean("KillTarget", true);
					skillData.SkillComponent.OnTriggerSkill(RefTriggerType.Kill, releaseID, target);
				}
			}
            await ETTask.CompletedTask;
            return true;
        }
	}
}
