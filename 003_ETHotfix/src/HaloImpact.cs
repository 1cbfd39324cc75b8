/*
 * Runs an aura skill that stays around the target. It registers a per-unit battle update callback
 * that adds the skill's buff to units entering the area and removes it from units that leave, when
 * AreaBuff is set, or that become disabled. For units inside, it deals damage on a timer per unit.
 * The two pooled dictionaries hold each unit's damage counter and buff on/off flag, and every call
 * of the callback shares them. The release is retained until the target dies. At that point the
 * aura removes its buffs, unregisters the callback and releases the reference, and the release's
 * own cleanup action returns both dictionaries to the pool.
 */
using ETModel;

namespace ETHotfix
{
    public class HaloImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (target == null)
            {
                // A missing target counts as success with nothing to do. An unavailable release,
                // checked next, reports failure.
                return true;
            }

            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            try
            {
                var releaseData = battleField.SkillRelease.Get(releaseID);
                var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
                var skillDamage = releaseData.QueryFix64(ConstValue.SkillDamage);
                var releaseDamage = releaseData.QueryFix64("ReleaseDamage");
                var battleType = skillData.BattleType;
                var checkDamage = skillData.CheckDamagePercent;
                // Periodic damage is considered only if there is a skill damage value or a check
                // damage percent. Buffs are still managed when neither exists.
                var existDamage = skillDamage > 0 || checkDamage > 0;
                var checkTime = skillData.Config.CheckTime;
                if (checkTime == 0)
                {
                    checkTime = 1;
                }

                // Maps unit id to a counter that grows by 0.2 on every update once the unit has
                // first been inside the area. The unit is damaged when the counter is zero (first
                // contact) or has reached checkTime, and the counter then resets to zero.
                var unitDamages = Pools.GetDict<long, Fix64>();
                // Maps unit id to 1 while the aura buff is on that unit and 0 after it was
                // removed. This stops AddBuff from being called again on every update.
                var buffStats = Pools.GetDict<long, int>();
                // Elapsed time since this moment decides hotAdd and scales the TimeDamage bonus.
                var startTime = (Fix64) skillData.BattleField.FrameTimer.FixedTime;

                if (GlobalConstant.PrintBattleLog)
                {
                    var radius = skillData.Area;
                    // For the log only, the area is halved for scopes below DefaultValue, so the
                    // logged value is a radius.
                    if (skillData.Config.SkillScope < SkillScope.DefaultValue)
                    {
                        radius /= 2;
                    }

                    var strBack = skillData.CheckDamagePercent > 0
                        ? $" (持续伤害比例|{(checkDamage * skillDamage).Format(4, false)}%)"
                        : string.Empty;
                    skillData.BattleField.BattleInfo.AddLog(
                        $"光环技能[{skillData.SkillID}]：(半径范围|{radius.Format(4, false)}) (伤害比例|{(releaseDamage * skillDamage).Format(4, false)}%){strBack}",
                        skillData.Unit.IsEnemy);
                }

                var actionId = battleField.IDGenerater.Get();
                // The battle calls this callback with a unit, presumably once per unit per update.
                // Everything below runs for that single unit.
                battleField.MsgManager.Publish("AddBattleUpdateAction", actionId, (SubUnit unit) =>
                {
                    if (
                        SingleComponent<SkillHelper>.Instance.IsEnemyDisable(skillData, unit, releaseID)
                    )
                    {
                        // A unit that is disabled as an enemy for this skill loses the buff if it
                        // had it, and nothing else happens to it on this update.
                        if (buffStats.ContainsKey(unit.Id) && buffStats[unit.Id] > 0)
                        {
                            buffStats[unit.Id] = 0;
                            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, unit, false, 0, false, true);
                        }
                        return;
                    }

                    if (
                        SingleComponent<SkillHelper>.Instance.CheckInUnitArea(skillData.Config.SkillScope,
                            skillData.Area, target.Position, unit, skillData.Forward)
                    )
                    {
                        // BeforeUnitAttacked runs before the CantSelected check, so it also runs
                        // for units that are then skipped.
                        SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData, unit);
                        if (unit.CantSelected)
                        {
                            return;
                        }

                        // hotAdd is true for a unit already tracked, or for any unit once more
                        // than 0.1 time has passed since the aura started. Units inside at the
                        // very start get false.
                        var hotAdd = unitDamages.ContainsKey(unit.Id) ||
                                     ((skillData.BattleField.FrameTimer.FixedTime - startTime) > (Fix64) 0.1f);
                        // The buff is added only on the transition from absent or 0 to 1.
                        if (!buffStats.ContainsKey(unit.Id) || buffStats[unit.Id] == 0)
                        {
                            buffStats[unit.Id] = 1;
                            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, unit, true, releaseID, hotAdd,
                                true);
                        }

                        if (!unitDamages.ContainsKey(unit.Id))
                        {
                            unitDamages[unit.Id] = Fix64.zero;
                        }

                        // With checkTime 1, the first contact deals damage at once. After that the
                        // counter climbs 0.2 per update and reaches 1 after about five updates,
                        // when the next tick fires.
                        if (existDamage && (unitDamages[unit.Id] == Fix64.zero || unitDamages[unit.Id] >= checkTime))
                        {
                            Fix64 newReleaseDamage;
                            // The first contact always uses the base releaseDamage. Later ticks
                            // use checkDamage instead when hotAdd is true and a check percent
                            // exists.
                            if (unitDamages[unit.Id] == Fix64.zero)
                            {
                                newReleaseDamage = releaseDamage;
                            }
                            else if (hotAdd && checkDamage > 0)
                            {
                                newReleaseDamage = checkDamage;
                            }
                            else
                            {
                                newReleaseDamage = releaseDamage;
                            }

                            unitDamages[unit.Id] = Fix64.zero;
                            if (newReleaseDamage > 0)
                            {
                                var newDamage = newReleaseDamage;
                                // Example: base 50, elapsed 2, checkTime 1, TimeDamage 0.1 gives
                                // 50 + 100*2/1*0.1 = 70.
                                if (skillData.Config.TimeDamage > 0)
                                {
                                    newDamage += 100 * (skillData.BattleField.FrameTimer.FixedTime - startTime) /
                                                 checkTime *
                                                 skillData.Config.TimeDamage;
                                }

                                // The Damage impact reads ReleaseDamage from the release data, so
                                // it is overwritten before each hit. The releaseDamage local keeps
                                // the value read at the start, so each tick begins from that value
                                // again.
                                releaseData.SetFix64("ReleaseDamage", newDamage);
                                var Damage = SkillDeployerFactory.CreateImpact("Damage");
                                Damage.DoTarget(battleField, releaseID, unit).Coroutine();
                            }

                            // Knock-back pushes away from the aura target's position and only
                            // affects living units.
                            if (skillData.HitBackDist > 0 && !unit.IsDie)
                            {
                                unit.MoveComponent?.PlayHitBack(skillData.HitBackDist, target.Position,
                                    skillData.UnitIID);
                            }

                            skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.UpdateTarget, releaseID, unit);
                            skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, unit);
                        }
                    }
                    else if (skillData.Config.AreaBuff)
                    {
                        // Without AreaBuff, a unit that leaves the area keeps the buff. With
                        // AreaBuff it is removed once.
                        if (buffStats.ContainsKey(unit.Id) && buffStats[unit.Id] > 0)
                        {
                            buffStats[unit.Id] = 0;
                            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, unit, false, 0, false, true);
                        }
                    }

                    // Once a unit has an entry, its counter keeps growing even while it is outside
                    // the area or cannot be selected. When it re-enters after checkTime has
                    // passed, it is hit on its first update back.
                    if (unitDamages.ContainsKey(unit.Id))
                    {
                        unitDamages[unit.Id] += (Fix64) 0.2f;
                    }
                });
                // Captured into a local so the death handler does not read the config again.
                var isAreaBuff = skillData.Config.AreaBuff;
                // Keeps the release alive past this method. The matching RefRelease is in the
                // target's death handler.
                battleField.SkillRelease.RefRetain(releaseID);
                // Returns both pooled dictionaries when the release itself is cleaned up, not when
                // the target dies.
                battleField.SkillRelease.AddReleaseAction(releaseID, () =>
                {
                    Pools.Release(unitDamages);
                    Pools.Release(buffStats);
                });
                skillData.SetDieTrigger(true);
                // The aura lasts as long as the target. Nothing in this method ends it except this
                // death handler.
                target.OnDead += () =>
                {
                    // If the release is already unavailable at the target's death, cleanup here is
                    // skipped entirely.
                    if (battleField.UnAvailableSkill(releaseID))
                    {
                        return;
                    }

                    // Removes the buff from every unit ever recorded, including units whose flag
                    // is already 0. Units no longer in the battle are skipped.
                    if (isAreaBuff)
                    {
                        buffStats.Foreach((key, value) =>
                        {
                            var tempUnit = battleField.GetUnit(key);
                            if (tempUnit == null)
                                return;
                            SingleComponent<SkillHelper>.Instance.AddBuff(skillData, tempUnit, false, 0, false, true);
                        });
                    }

                    battleField.MsgManager.Publish("RemoveBattleUpdateAction", actionId);
                    battleField.SkillRelease.RefRelease(releaseID);
                };
            }
            catch (System.Exception e)
            {
                // Any exception is logged. The method still reports success below.
                Log.Error(e);
            }

            await ETTask.CompletedTask;
            return true;
        }
    }
}
