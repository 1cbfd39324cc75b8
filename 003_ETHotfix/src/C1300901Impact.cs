/*
 * Changes release damage according to which cast step "InvokeIndex" reports. Step 1 sets
 * WaitEffect and plays the MagicEffectTarget effect. It then adds the caster's FlowerMark stack
 * count times DamagePercent to ReleaseDamage. The step equal to SummonTime, when that is positive,
 * adds SummonHpPercent to ReleaseDamage and knocks back each selectable target by OtherValue.
 */
using System;
using ETModel;

namespace ETHotfix
{
	//用十二滴彼岸花收集其所绑单位的的 当前血量的5%作为伤害值 释放一套[4]共计六招（若该单位死亡则提前结束循环释放），在最后一击，所有[4]命中该目标的时候，额外浮现一个【资猪】的字样，持续1s, 且当前绑单位受到sAs击飞
	public class C1300901Impact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			Fix3 originalPos = releaseData.Query<Fix3>(Attr.Position);
			int curCastNum = releaseData.QueryInt("InvokeIndex", 0);
			int maxCastNum = skillData.Config.SummonTime.int_value;
			// A SummonTime of 0 disables the final-step branch; with SummonTime 1 only the step-1
			// branch runs, since it is checked first.
			bool deathRelease = maxCastNum > 0;
			//执行技能施放逻辑
			if (curCastNum == 1)
			{
				releaseData.SetBoolean("WaitEffect", true);
				var effectImpact = (SkillDeployerFactory.CreateImpact("MagicEffectTarget") as MagicEffectTargetImpact);
				if (effectImpact != null) await effectImpact.PlayEffect(releaseData);
				// The effect is awaited, so the release is checked again afterwards.
				if (battleField.UnAvailableSkill(releaseID))
				{
					return false;
				}
				//受花期间的 buff层数伤害加成
				BuffData flowerBuff = skillData.Unit.BuffComponent?.GetBuff(BuffType.FlowerMark);
				using BuffData buffData = flowerBuff;
				if (flowerBuff != null)
				{
					Fix64 releaseDamage = releaseData.QueryFix64(Attr.ReleaseDamage);
					// Example: 3 stacks with DamagePercent 0.1 add 0.3.
					releaseDamage += buffData.RefCounter.RefCount * buffData.DamagePercent;
					releaseData.SetFix64(Attr.ReleaseDamage, releaseDamage);
				}
			}
			else if (deathRelease && curCastNum == maxCastNum)
			{
				Fix64 newDamage = releaseData.QueryFix64(Attr.ReleaseDamage) + skillData.Config.SummonHpPercent;
				releaseData.SetFix64(Attr.ReleaseDamage,newDamage);
				if (targets != null)
				{
					for (int i = 0; i < targets.Length; i++)
					{
						SubUnit target = battleField.GetUnit(targets[i]);
						if(target != null && !target.CantSelected)
							target.MoveComponent?.PlayHitBack(skillData.OtherValue, 0, skillData.UnitIID);
					}
				}
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
