/*
 * Turns a skill into a shield that strikes back when it ends. With buff data present, the caster
 * first forces up to OtherValue enemies in front of it to target it, then gets the skill's buff,
 * and the shield amount stored for that buff is captured. The release is retained and marked
 * IsEnd. When the buff is disposed, the shield scaled by DamagePercent is dealt to selected
 * targets within SummonNum on the caster's facing side, with HitBackDist knockback. The callback
 * then calls AddBuff again, cancels the forcing and calls AfterRelease.
 */
using ETModel;

namespace ETHotfix
{
    public class C1600601Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            var entity = battleField.SkillRelease.Get(releaseID);
			var skillData = entity.Query<SkillData>("SkillData");
			var position = entity.Query<Fix3>("Position") + skillData.MagicPos;
            var buffData = skillData.BuffData;
            
            if (buffData != null)
            {
                // The integer part of OtherValue caps how many enemies DoForce redirects; zero or
                // less means no forcing and, in the callback, no canceling.
                int forceNum = skillData.Config.OtherValue.int_value;
                DoForce(battleField, skillData, forceNum);

                SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, true, releaseID);

                // The buff is looked up after AddBuff; if the caster has no BuffComponent or the
                // buff is missing, nothing further happens and the release is not retained.
                var buff = skillData.Unit.BuffComponent?.GetBuff(skillData.BuffData.Id);
                if (buff != null)
                {
                    // 获取可吸取的最大值
                    var shieldValue = skillData.Unit.UnitData.Shield.GetShield(buff.Id);

                    var skill1 = SkillDeployerFactory.CreateImpact("UnlockSkill");
                    skill1.DoArray(battleField: skillData.BattleField, releaseID, targets: null).Coroutine();
                    // Marks the release entity as ended right away; the rest of the effect lives
                    // in the buff's dispose callback.
                    entity.SetBoolean("IsEnd", true);
                    
                    // Retains the release record because the dispose callback below reads it long
                    // after this method has returned.
                    battleField.SkillRelease.RefRetain(releaseID);
                    buff.DisposeAction += () =>
                    {
	                    if (battleField.UnAvailableSkill(releaseID))
	                    {
		                    return;
	                    }
	                    
                        // Worked example: a captured shield of 500 with DamagePercent 40 gives 500
                        // * 40 / 100 = 200 damage per target, truncated to an integer.
                        shieldValue = (shieldValue * skillData.DamagePercent / 100).int_value;
                        Fix64 beatBackDist = skillData.HitBackDist;

                        if (shieldValue > 0)
                        {
                            var units = skillData.Deployer.GetSelectTargets(releaseID);
                            for (int i = 0; i < units?.Length; i++)
                            {
                                var target = battleField.GetUnit(units[i]);
                                if (target == null || target.IsDie)
                                {
                                    continue;
                                }

                                Fix64 xDist = target.Position.x - skillData.Unit.Position.x;
                                // Skips targets farther than SummonNum along x, or behind the
                                // caster: with Forward 1 and xDist -0.5 the product is negative.
                                if (Fix64.Abs(xDist) > skillData.Config.SummonNum || xDist * skillData.Forward < 0)
                                {
                                    continue;
                                }

                                if (shieldValue > 0)
                                {
                                    target.Damage(shieldValue, false, skillData.UnitIID, releaseID);
                                }

                                if (beatBackDist > 0)
                                {
                                    target.MoveComponent?.PlayHitBack(beatBackDist, 0, skillData.UnitIID);
                                }
                            }
                        }

                        // The damage above can end the release, so availability is checked again
                        // before the teardown.
                        if (battleField.UnAvailableSkill(releaseID))
                        {
                            return;
                        }

                        // 解除强制
                        if (!skillData.Unit.IsDie)
                        {
                            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, skillData.Unit, false, 0, false, true);
                            if (forceNum > 0)
                            {
                                // Forcing was only done when forceNum was positive, so only then
                                // is it undone.
                                CancelForce(battleField, skillData);
                            }
                        }

                        // AfterRelease runs even when the caster is already dead.
                        skillData.AfterRelease(releaseID);
                    };
                }
            }
            
            await ETTask.CompletedTask;
            return true;
		}

        /// <summary>
        /// Redirects up to forceNum live enemies from the caster's fight list that lie within Area
        /// along x and on the caster's facing side. Keys are visited in the order GetFightKeys
        /// returns them, and the loop stops as soon as the quota is used. For example, forceNum 2
        /// with three enemies in range forces only the first two found.
        /// </summary>
        private void DoForce(BaseBattleField battleField, SkillData skillData, int forceNum)
        {
            if (forceNum <= 0)
            {
                return;
            }

            var fightDistance = battleField.FightComponent.GetFightDistance(skillData.UnitIID);
            if (fightDistance == null)
            {
                return;
            }
            var keys = fightDistance.GetFightKeys();
            for (int i = 0; i < keys.Count; i++)
            {
                var fightInfo = fightDistance.FightInfos[keys[i]];
                var target = battleField.GetUnit(fightInfo.UnitId);
                if (target == null || target.IsDie)
                {
                    continue;
                }

                Fix64 xDist = target.Position.x - skillData.Unit.Position.x;
                if (Fix64.Abs(xDist) > skillData.Area || xDist * skillData.Forward < 0)
                {
                    continue;
                }

                battleField.FightComponent.ForceUpdateUnitEnemy(target, skillData.UnitIID, true);
                forceNum--;
                if (forceNum <= 0)
                {
                    break;
                }
            }

            // ReleaseInfos is called after the scan, also when the quota ended it early.
            fightDistance.ReleaseInfos();
        }

        /// <summary>
        /// Clears forced targeting only from live units on the attacked list whose forced target is
        /// still the caster, walking the list from its end.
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
