/*
 * Runs a lasting area effect for LastTime. It registers a callback that takes a SubUnit through
 * the "AddBattleUpdateAction" message under a fresh action id, waits LastTime on the frame timer,
 * removes the buffs it left, unregisters the callback and returns the pooled dictionaries. While
 * registered, the callback keeps three things per unit: an accumulator in unitDamages, a hit count
 * in unitCount and a buff flag in buffStats. It deals damage on first contact and again each time
 * the accumulator reaches CheckTime, up to the number of CheckTime intervals that fit in LastTime.
 * Any exception is logged, and the method still reports true.
 */
using System;

namespace ETHotfix
{
    public class AreaUpdateImpact: AImpactEffect
    {
        protected override async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            try
            {
                var releaseData = battleField.SkillRelease.Get(releaseID);
                SkillData skillData = releaseData.Query<SkillData>("SkillData");
                Fix3 position = releaseData.Query<Fix3>("Position");
                Fix64 skillDamage = releaseData.QueryFix64("SkillDamage");
                Fix64 releaseDamage = releaseData.QueryFix64("ReleaseDamage");
                Fix64 time = skillData.LastTime;
                // A non-positive LastTime is logged as a configuration error and returns true
                // before anything is registered.
                if (time <= Fix64.zero)
                {
                    ETModel.Log.Error($"{skillData.SkillID}配置了错误的AreaUpdate: 持续时间为{time.Format()}");
                    return true;
                }

                var unitDamages = ETModel.Pools.GetDict<long, Fix64>();
                var unitCount = ETModel.Pools.GetDict<long, int>();
                var buffStats = ETModel.Pools.GetDict<long, int>();
                // maxCount caps the hits on each unit; e.g. LastTime 3 with CheckTime 0.5 gives 6.
                int maxCount = Fix64.Floor(time / skillData.Config.CheckTime).int_value;
                // startTime anchors the time-based terms below: the 0.1 test for isTimeUpdate and
                // the TimeDamage bonus.
                Fix64 startTime = (Fix64)skillData.BattleField.FrameTimer.FixedTime;

                // The logged radius halves Area for scopes below DefaultValue, and each damage
                // figure is shown as its percent multiplied by SkillDamage.
                if (GlobalConstant.PrintBattleLog)
                {
                    Fix64 range = skillData.Area;
                    if (skillData.Config.SkillScope < SkillScope.DefaultValue)
                        range /= 2;
                    string word = skillData.CheckDamagePercent > 0 ? $" (持续伤害比例|{(skillData.CheckDamagePercent * skillDamage).Format()}%)" : string.Empty;
                    skillData.BattleField.BattleInfo.AddLog($"技能[{skillData.SkillID}]：(半径范围|{range.Format()}) (伤害比例|{(releaseDamage * skillDamage).Format()}%){word}", skillData.Unit.IsEnemy);
                }

                long actionId = battleField.IDGenerater.Get();
                battleField.MsgManager.Publish("AddBattleUpdateAction", actionId, new Action<SubUnit>((target) => 
                {
                    // A disabled unit loses any buff this effect gave it and takes no damage on
                    // this call; because of the early return, its accumulator does not advance
                    // either.
                    if (ETModel.SingleComponent<SkillHelper>.Instance.IsEnemyDisable(skillData, target, releaseID))
                    {
                        if (buffStats.ContainsKey(target.Id) && buffStats[target.Id] > 0)
                        {
                            buffStats[target.Id] = 0;
                            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, 0);
                        }
                        return;
                    }

                    if (ETModel.SingleComponent<SkillHelper>.Instance.CheckInUnitArea(skillData.Config.SkillScope, skillData.Area, position, target, skillData.Forward, true))
                    {
                        ETModel.SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData, target);

                        // CantSelected is checked after BeforeUnitAttacked, so that hook still
                        // runs for units that are then skipped.
                        if (target.CantSelected)
                            return;

                        // isTimeUpdate is true for a unit already tracked, or for any unit once
                        // more than 0.1 has passed since startTime; it is passed to AddBuff and
                        // allows CheckDamagePercent on repeat hits.
                        bool isTimeUpdate = unitDamages.ContainsKey(target.Id) || (skillData.BattleField.FrameTimer.FixedTime - startTime > (Fix64)0.1f);
                        // The buff is added only while the unit's flag is missing or 0, so it is
                        // applied once each time the unit enters the area.
                        if (!buffStats.ContainsKey(target.Id) || buffStats[target.Id] == 0)
                        {
                            buffStats[target.Id] = 1;
                            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, true, releaseID, isTimeUpdate);
                        }

                        if (!unitDamages.ContainsKey(target.Id))
                            unitDamages[target.Id] = Fix64.zero;
                        if (!unitCount.ContainsKey(target.Id))
                            unitCount[target.Id] = 0;

                        // Each call adds 0.2 to a tracked unit's accumulator (see below). A hit
                        // fires when the accumulator is zero, which only happens on first contact,
                        // or when it has reached CheckTime, and then it resets. Example: with
                        // CheckTime 1, a unit is hit on its first call and then about every fifth
                        // call, until unitCount reaches maxCount.
                        if ((unitDamages[target.Id] == Fix64.zero || unitDamages[target.Id] >= skillData.Config.CheckTime) && unitCount[target.Id] < maxCount)
                        {
                            Fix64 percent;
                            // The first contact uses releaseDamage. Later hits use
                            // CheckDamagePercent when it is positive and isTimeUpdate holds, and
                            // releaseDamage otherwise.
                            if (unitDamages[target.Id] == Fix64.zero)
                                percent = releaseDamage;
                            else if (isTimeUpdate && skillData.CheckDamagePercent > 0)
                                percent = skillData.CheckDamagePercent;
                            else
                                percent = releaseDamage;
                            unitDamages[target.Id] = Fix64.zero;
                            unitCount[target.Id]++;

                            if (percent > 0)
                            {
                                // The damage is percent times SkillDamage, plus 100 × elapsed /
                                // CheckTime × TimeDamage when TimeDamage is positive. The sum is
                                // divided by 100 and scaled by extDamage before GetDamage.
                                // Example: percent 1.5, SkillDamage 100, elapsed 2, CheckTime 1
                                // and TimeDamage 5 give 150 + 1000 = 1150, then 11.5 × extDamage.
                                Fix64 damage = percent * skillDamage;
                                if (skillData.Config.TimeDamage > 0)
                                {
                                    damage += 100 * (skillData.BattleField.FrameTimer.FixedTime - startTime) / skillData.Config.CheckTime * skillData.Config.TimeDamage;
                                }
                                if (!string.IsNullOrEmpty(skillData.Config.HitMagic))
                                {
                                    EffectFactory.Create(skillData.Config.HitMagic, target.Position, target.BattleField);
                                }
                                bool isCrit = ETModel.SingleComponent<SkillHelper>.Instance.GetIsCrit(skillData, target, releaseID);
                                Fix64 extDamage = ETModel.SingleComponent<SkillHelper>.Instance.GetExtDamage(skillData, target, releaseID);
                                int totalDamage = target.Damage(skillData.Unit.GetDamage(target.Id, (damage / 100f) * extDamage, isCrit, releaseID), isCrit, skillData.Unit.Id, releaseID);
                                // Dealing damage can end the skill, so availability is checked
                                // again before releaseData is used; the same check follows the
                                // kill trigger.
                                if (battleField.UnAvailableSkill(releaseID))
                                    return;

                                if (totalDamage > 0 && target.IsDie)
                                {
                                    releaseData.SetBoolean("KillTarget", true);
                                    skillData.SkillComponent.OnTriggerSkill(RefTriggerType.Kill, releaseID, target);
                                    if (battleField.UnAvailableSkill(releaseID))
                                        return;
                                }
                            }

                            // Knockback applies only to living units. The UpdateTarget and
                            // SkillTarget triggers fire on every hit that passes the count check,
                            // even when percent is not positive.
                            if (skillData.HitBackDist > 0 && !target.IsDie)
                            {
                                target.MoveComponent?.PlayHitBack(skillData.HitBackDist, 0, skillData.UnitIID);
                            }
                            skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.UpdateTarget, releaseID, target);
                            skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, target);
                        }
                    }
                    else if (skillData.Config.AreaBuff && buffStats.ContainsKey(target.Id) && buffStats[target.Id] > 0)
                    {
                        buffStats[target.Id] = 0;
                        ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, 0);
                    }
                    // Every tracked unit's accumulator advances by 0.2 per call, whether it is in
                    // the area or out of it.
                    if (unitDamages.ContainsKey(target.Id))
                        unitDamages[target.Id] += 0.2f;
                }));

                bool isArea = skillData.Config.AreaBuff;
                // skillData is retained across the wait and released after it, keeping it counted
                // while the callback may still use it.
                skillData.RetainCounter();
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(time));
                // At the end, an AreaBuff skill removes its buff from each unit still flagged,
                // provided skillData and the battlefield have not been disposed.
                if (!skillData.IsDisposed & isArea && !battleField.IsDisposed)
                {
                    buffStats.Foreach((key, value) =>
                    {
                        if (value <= 0)
                            return false;
                        var target = battleField.GetUnit(key);
                        if (target != null)
                            ETModel.SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, 0);
                        return false;
                    });
                }
                skillData.ReleaseCounter();

                // The callback is unregistered under the same id used to register it; the pooled
                // dictionaries it captured are released only after this.
                battleField.MsgManager.Publish("RemoveBattleUpdateAction", actionId);

                ETModel.Pools.Release(unitDamages);
                ETModel.Pools.Release(unitCount);
                ETModel.Pools.Release(buffStats);
            }
            catch (Exception e)
            {
                ETModel.Log.Error(e);
            }

            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
