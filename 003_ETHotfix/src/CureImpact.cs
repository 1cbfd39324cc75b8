/*
 * Heals units. ExecuteArray sends Cure_SkillDamage releases to Execute with the caster as the only
 * target, and leaves other subtypes to base handling. Execute builds a ratio from OtherValue / 100
 * and scales it for HP-percent subtypes and for low-HP targets. It multiplies the ratio by a base
 * chosen by subtype and passes the integer part to DoCure. The formula is logged when battle
 * logging is on.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CureImpact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>(Attr.SkillData);
			if (skillData.Config.SkillSubType == SkillSubType.Cure_SkillDamage)
			{
				return await Execute(battleField, releaseID, skillData.Unit);
			}
			return await base.ExecuteArray(battleField, releaseID, targets);
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			// No positive OtherValue means no heal, still reported as success.
			if (skillData.OtherValue <= Fix64.zero)
			{
				return true;
			}
			Fix64 ratio = skillData.OtherValue / Fix64.hundred;
			if (skillData.Config.SkillSubType == SkillSubType.Cure_SelfHpPercent || skillData.Config.SkillSubType == SkillSubType.Cure_TargetHpPercent || skillData.Config.SkillSubType == SkillSubType.Cure_TargetCostHpPercent)
			{
				ratio *= SingleComponent<SkillHelper>.Instance.GetEffectValue(battleField, releaseID);
			}
			// Example: DeepToLowHp 30 and DeepToLowHpValue 50 mean a target at 25% HP gets ratio *
			// 1.5.
			if (skillData.Config.DeepToLowHp > 0 && target.HpPercent <= skillData.Config.DeepToLowHp / Fix64.hundred)
			{
				ratio *= Fix64.one + skillData.Config.DeepToLowHpValue / Fix64.hundred;
			}

			// Subtypes not listed below leave this 0, and DoCure is called with 0.
			Fix64 cureHp = Fix64.zero;
			switch (skillData.Config.SkillSubType)
			{
				case SkillSubType.None:
				{
					// Example: OtherValue 80 and caster attack 500 give a heal of 400.
					cureHp = ratio * skillData.Unit.UnitData.Attack;
					break;
				}
				case SkillSubType.Cure_SkillDamage:
				case SkillSubType.Cure_TargetDamage:
				{
					int causeSkillDamage = releaseData.QueryInt(Attr.CauseSkillDamage);
					cureHp = ratio * causeSkillDamage;
					break;
				}
				case SkillSubType.Cure_SelfHpPercent:
				{
					cureHp = ratio * skillData.Unit.MaxHp;
					break;
				}
				case SkillSubType.Cure_TargetHpPercent:
				{
					cureHp = ratio * target.MaxHp;
					break;
				}
				case SkillSubType.Cure_TargetCostHpPercent:
				{
					// Example: MaxHp 1000, Hp 400 and ratio 0.2 give a heal of 120.
					cureHp = ratio * (target.MaxHp - target.Hp);
					break;
				}
			}
			// A target without a LifeComponent reports 0 healed.
			int cureValue = target.LifeComponent?.DoCure(cureHp.int_value, skillData.Unit, "None", false, skillData.GetSkillKind()) ?? 0;
			if (GlobalConstant.PrintBattleLog)
			{
				if (skillData.Config.SkillSubType == SkillSubType.Cure_SkillDamage || skillData.Config.SkillSubType == SkillSubType.Cure_TargetDamage)
				{
					int causeSkillDamage = releaseData.QueryInt(Attr.CauseSkillDamage);
					skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]技能伤害回血: {cureHp.int_value} = {ratio.Format(4, false)} * {causeSkillDamage}  [实际回血:{cureValue}]", target.IsEnemy, false, false);
				}
				else if (skillData.Config.SkillSubType == SkillSubType.Cure_SelfHpPercent)
				{
					skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]释放者血量百分比回血: {cureHp.int_value} = {ratio.Format(4, false)} * {skillData.Unit.MaxHp} [实际回血:{cureValue}]", target.IsEnemy, false, false);
				}
				else if (skillData.Config.SkillSubType == SkillSubType.Cure_TargetHpPercent)
				{
					skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]目标血量百分比回血: {cureHp.int_value} = {ratio.Format(4, false)} * {target.MaxHp} [实际回血:{cureValue}]", target.IsEnemy, false, false);
				}
				else if (skillData.Config.SkillSubType == SkillSubType.Cure_TargetCostHpPercent)
				{
					// Adds cureValue back to the current missing HP for the logged base.
					skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]目标已损失血量百分比回血: {cureHp.int_value} = {ratio.Format(4, false)} * {target.MaxHp - target.Hp + cureValue} [实际回血:{cureValue}]", target.IsEnemy, false, false);
				}
				else if (skillData.Config.SkillSubType == SkillSubType.None)
				{
					skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}]攻击比例: {cureHp.int_value} = {ratio.Format(4, false)} * {skillData.Unit.UnitData.Attack} [实际回血:{cureValue}]", target.IsEnemy, false, false);
				}
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
