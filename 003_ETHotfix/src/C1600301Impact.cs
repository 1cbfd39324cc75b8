/*
 * Starts UnlockSkill without awaiting it, applies the skill buff to the caster and forces selected
 * targets to take the caster as their enemy. It also switches the caster's idle and move
 * animations to Idle2 and Move2 for LastTime. Afterwards it releases attacked units still forced
 * onto the caster and calls AddBuff again with other flags. It then clears the animation overrides
 * and re-enters the current state so the change shows.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	//  [24] 苍
	public class C1600301Impact: AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);

			// Coroutine() runs the impact without waiting for it to finish.
			SkillDeployerFactory.CreateImpact("UnlockSkill").DoArray(skillData.BattleField, releaseID, null).Coroutine();

			SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, true, releaseID);//按一定规则绑定到单位身上 只有最新被绑定单位存储真实效果Buff , 旧单位存储相关交互Buff
			DoForce(battleField, releaseID, skillData);//处理单位的无视阻挡特性
			skillData.Unit.UnitData.BattleData.SetOther(Attr.Motion_Idle, "Idle2");//idle
			skillData.Unit.UnitData.BattleData.SetOther(Attr.Motion_Move, "Move2");//move
			if (skillData.Unit.UnitState == UnitState.Idle)
			{
				// Re-setting the same state makes an idle caster pick up the new idle animation at
				// once.
				skillData.Unit.SetUnitState(skillData.Unit.UnitState);
			}

			await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.LastTime));
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			CancelForce(battleField,skillData);
			SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, false, 0, false, true);

			skillData.Unit.UnitData.BattleData.SetOther(Attr.Motion_Idle, string.Empty);//idle
			skillData.Unit.UnitData.BattleData.SetOther(Attr.Motion_Move, string.Empty);//move
			// Covers every state up to Run in enum order, so idle and moving casters drop Idle2
			// and Move2 right away.
			if (skillData.Unit.UnitState <= UnitState.Run)
			{
				skillData.Unit.SetUnitState(skillData.Unit.UnitState);
			}
			await ETTask.CompletedTask;
			return true;
		}
		
		/// <summary>
		/// 强制无视遮挡
		/// </summary>
		private void DoForce(BaseBattleField battleField,long releaseID,SkillData skillData)
		{
			// Both forcing steps do nothing while SkillCount is 0 or less.
			if (skillData.SkillCount <= 0)
			{
				return;
			}
			LongArray targets = skillData.Deployer.GetSelectTargets(releaseID);
			if (targets != null)
			{
				for (int i = 0; i < targets.Length; i++)
				{
					SubUnit target = battleField.GetUnit(targets[i]);
					if (target == null || target.IsDie)
					{
						continue;
					}
					// Forces each living selected target to treat the caster's UnitIID as its
					// enemy.
					battleField.FightComponent.ForceUpdateUnitEnemy(target,skillData.UnitIID,true);
				}
				targets.Dispose();
			}
		}
		private void CancelForce(BaseBattleField battleField, SkillData skillData)
		{
			if (skillData.SkillCount <= 0)
			{
				return;
			}
			FightDistance fightDistance = battleField.FightComponent.GetFightDistance(skillData.UnitIID);
			if (fightDistance != null)
			{
				List<long> targetList = fightDistance.GetAllAttackedList();
				for (int i = targetList.Count - 1; i >= 0; i--)
				{
					SubUnit target = battleField.GetUnit(targetList[i]);
					if (target == null || target.IsDie)
					{
						continue;
					}
					// Only units whose forced target is still this caster are released, so forcing
					// set by other units stays.
					if (battleField.FightComponent.GetUnitForceTarget(target) == skillData.UnitIID)
						battleField.FightComponent.ForceUpdateUnitEnemy(target, 0, false);
				}
			}
		}
	}
}
