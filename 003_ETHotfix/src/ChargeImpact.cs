/*
 * Makes the caster charge. It turns on custom AI, optionally swaps the move animation, sets Run
 * and moves the caster through DoMoveTask. Meanwhile a battle update action passes each unit and a
 * pooled dictionary to MoveUpdateAction. MoveDamage is CheckDamagePercent, or else ReleaseDamage,
 * times SkillDamage, divided by 100. On the return callback the dictionary is cleared and
 * BackDamage can replace MoveDamage. Afterwards the animation override is cleared, the caster goes
 * Idle, custom AI is turned off, and the SkillTarget and Target triggers fire.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class ChargeImpact: AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			Fix64 skillDamage = releaseData.QueryFix64(Attr.SkillDamage);
			Fix64 releaseDamage = releaseData.QueryFix64(Attr.ReleaseDamage);

			SubUnit unit = skillData.Unit;
			unit.RefreshCustomeAI(true, 1);
			string moveAnim = skillData.Other.QueryString(Attr.MoveAnim);
			if (!string.IsNullOrEmpty(moveAnim))
			{
				unit.BattleData.SetOther(Attr.Motion_Move, moveAnim);
			}
			unit.SetUnitState(UnitState.Run);

			var updateDict = Pools.GetDict<long, Fix64>();
			Fix64 damage;
			if (skillData.CheckDamagePercent > 0)
			{
				damage = skillData.CheckDamagePercent * skillDamage;
			}
			else
			{
				damage = releaseDamage * skillDamage;
			}
			// Example: ReleaseDamage 2 and SkillDamage 300 give MoveDamage 6.
			releaseData.SetFix64(Attr.MoveDamage, damage / Fix64.hundred);
			var updateAction = new Action<SubUnit>(delegate(SubUnit target)
			{
				SingleComponent<SkillHelper>.Instance.MoveUpdateAction(battleField, releaseID, target, updateDict);
			});
			long actionId = battleField.IDGenerater.Get();
			battleField.MsgManager.Publish(BattleMsgId.AddBattleUpdateAction, actionId, updateAction);
			
			releaseData.Set(Attr.LastMovePos, unit.Position);
			releaseData.Set(Attr.MovePos, unit.Position);
			await SingleComponent<SkillHelper>.Instance.DoMoveTask(battleField, releaseID, delegate
			{
				updateDict.Clear();
				if (skillData.Config.BackDamage > 0)
				{
					// Example: BackDamage 50 with SkillDamage 300 gives 150 for the return leg.
					releaseData.SetFix64(Attr.MoveDamage, skillData.Config.BackDamage * skillDamage / 100);
				}
			}, unit);
			// Removed and pooled before the validity check, so neither is skipped.
			battleField.MsgManager.Publish(BattleMsgId.RemoveBattleUpdateAction, actionId);
			Pools.Release(updateDict);

			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			if (!string.IsNullOrEmpty(moveAnim))
			{
				unit.BattleData.SetOther(Attr.Motion_Move, string.Empty);
			}
			unit.SetUnitState(UnitState.Idle);
			unit.RefreshCustomeAI(false, 1);
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, unit);
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.Target, releaseID, unit);

			await ETTask.CompletedTask;
			return true;
		}
    }
}
