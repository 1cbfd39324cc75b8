/*
 * Runs a timed stance skill. It starts the "UnlockSkill" impact without targets, then makes each
 * live, selectable target lock onto the caster. It switches the caster's attack, idle and move
 * motions to the second set of animations for LastTime, then clears them and drops the forced
 * targeting again. ExecuteArray awaits the frame timer between the two phases. The revert phase,
 * including CancelForce and AfterRelease, runs only if the release is still available after the
 * wait; otherwise the method returns false.
 */
using ETModel;

namespace ETHotfix
{
    // 改造
    public class C1600401Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			var entity = battleField.SkillRelease.Get(releaseID);

			var skillData = entity.Query<SkillData>("SkillData");
			var skillDamage = entity.QueryFix64("SkillDamage");
			var releaseDamage = entity.QueryFix64("ReleaseDamage");
            var realDamage = releaseDamage * skillDamage;

            var skill1 = SkillDeployerFactory.CreateImpact("UnlockSkill");
            // Fire-and-forget: the UnlockSkill impact runs as its own coroutine, so this method
            // does not wait for it to finish.
            skill1.DoArray(battleField: skillData.BattleField, releaseID, targets: null).Coroutine();

            for (int i = 0; i < targets.Length; i++)
            {
                var target = battleField.GetUnit(targets[i]);
                if (target == null || target.IsDie)
                {
                    continue;
                }

                // BeforeUnitAttacked runs first because its result can make the target
                // unselectable, and such targets get neither the buff nor the forced enemy.
                SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData, target);
                if (target.CantSelected)
                {
                    continue;
                }

                SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID);
                
                // Makes the target treat the caster (UnitIID) as its enemy; CancelForce later
                // undoes this only for units still forced onto the caster.
                battleField.FightComponent.ForceUpdateUnitEnemy(target, skillData.UnitIID, true);
            }
            
            skillData.Unit.BattleData.SetOther("Motion_Attack", "Attack2");
            skillData.Unit.BattleData.SetOther("Motion_Idle", "Idle2");
            skillData.Unit.BattleData.SetOther("Motion_Move", "Move2");

            // FixHelper.MicroSec converts LastTime into the timer's unit; the alternate motions
            // stay active for this whole wait.
            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.LastTime));
            
            // A release cancelled during the wait skips the revert below and reports failure.
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            CancelForce(battleField, skillData);
            
            skillData.Unit.BattleData.SetOther("Motion_Attack", string.Empty);
            skillData.Unit.BattleData.SetOther("Motion_Idle", string.Empty);
            skillData.Unit.BattleData.SetOther("Motion_Move", string.Empty);
            // Only states ordered at or below Run are re-applied after the motion names are
            // cleared; higher states are not touched.
            if (skillData.Unit.UnitState <= UnitState.Run)
            {
	            skillData.Unit.SetUnitState(skillData.Unit.UnitState);
            }
            skillData.AfterRelease(releaseID);
            await ETTask.CompletedTask;
            return true;
		}

        /// <summary>
        /// Clears forced targeting from each live unit on the caster's attacked list whose forced
        /// target is still the caster; units forced onto someone else are left alone, and nothing
        /// happens when the caster has no fight-distance record.
        /// </summary>
        private void CancelForce(BaseBattleField battleField, SkillData skillData)
        {
            var fightDistance = battleField.FightComponent.GetFightDistance(skillData.UnitIID);
            if (fightDistance == null)
            {
                return;
            }
            var keys = fightDistance.GetAllAttackedList();
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                var target = battleField.GetUnit(keys[i]);
                if (target != null && !target.IsDie && battleField.FightComponent.GetUnitForceTarget(target) == skillData.UnitIID)
                {
                    battleField.FightComponent.ForceUpdateUnitEnemy(target, 0);
                }
            }
        }
    }
}
