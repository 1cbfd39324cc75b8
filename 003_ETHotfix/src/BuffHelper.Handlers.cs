/*
 * Runs timed buff effects on the battle field's frame timer. A chain strike hops between random
 * enemies. A swallow effect hides a target and drains its health each second, and a transfer
 * effect hops damage between nearby units taken from the fight component. Two small helpers turn
 * unit alive changes into buff layers and forward retain/release signals to a buff's reference
 * counter. The handlers recheck death or disposal after each delay or await, since units and buffs
 * can end while a callback is pending.
 */
using System;
using System.Collections.Generic;
using ETModel;
using FP = global::Fix64;
using FP3 = global::Fix3;

namespace ETHotfix
{
    public partial class BuffHelper : SingleComponent<BuffHelper>
    {
        /// <summary>
        /// State for one chain strike; resDamage is applied to each target and credited to unitId,
        /// and rjection counts the bounces still allowed.
        /// </summary>
        private sealed class ChainLightning
        {
            public BuffData buffData;
            public RandomX random;
            public int resDamage;
            public long unitId;
            /// <summary>
            /// Decremented before each further hop is scheduled, so a value of 2 gives three hits
            /// in total: the first target plus two bounces, if targets exist.
            /// </summary>
            public int rjection;

            /// <summary>
            /// 处理闪电链类效果
            /// </summary>
            public bool HandleChainLightning(BattleUnitComponent battleUnit, SubUnit fromUnit, int no)
            {
                // Any early exit returns false and schedules no damage.
                if (fromUnit == null) return false;
                if (buffData.Unit == null) return false;
                if (buffData.IsDisposed) return false;
                SubUnit toUnit;
                // Pooled array that must be disposed on every return after this point, which the
                // three exits below do.
                LongArray enemys = LongArray.Create(16, true);
                Dictionary<int, LongArray> enemyUnits = battleUnit.GetUnitsByCamp(buffData.Unit.EnemyCamp);
                // Collects every living enemy except the Tiannv site, the unit the chain is
                // jumping from, and guards whose team has a battle bottom. Only the previous unit
                // is excluded, so a chain can return to a unit hit earlier.
                for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
                {
                    int site = BattleUnitComponent.UnitSites[i];
                    if (site == (int) EntitySite.Tiannv) continue; //忽略天女
                    // Expects GetUnitsByCamp to hold an entry for every site in UnitSites.
                    LongArray targets = enemyUnits[site];
                    for (int j = 0; j < targets.Length; j++)
                    {
                        SubUnit targetUnit = buffData.BattleField.GetUnit(targets[j]);
                        if (targetUnit != null && !targetUnit.IsDie &&
                            targetUnit != fromUnit &&
                            !(targetUnit.IsGuard && targetUnit.TeamData.ExistBattleBottom()))
                        {
                            enemys.Add(targets[j]);
                        }
                    }
                }


                if (enemys.Length > 0)
                {
                    int index = random.Next(enemys.Length);
                    toUnit = buffData.BattleField.GetUnit(enemys[index]);
                    if (toUnit == null || toUnit.IsDie) { enemys.Dispose(); return false; }

                    // Damage lands after ChainLightningTime, and death is checked again because
                    // the target can die during the delay.
                    buffData.BattleField.FrameTimer.Delay(FixHelper.MicroSec(GlobalConstant.ChainLightningTime), () =>
                    {
                        if (toUnit.IsDie)
                        {
                            return;
                        }

                        toUnit.Damage(resDamage, false, unitId);
                    });

                    if (rjection > 0)
                    {
                        rjection--;
                        // The next hop is scheduled at half the damage delay and uses toUnit as
                        // its origin, so that unit is excluded from the next pick; no grows by one
                        // per hop.
                        buffData.BattleField.FrameTimer.Delay(FixHelper.MicroSec(GlobalConstant.ChainLightningTime) / 2, () =>
                        {
                            HandleChainLightning(battleUnit, toUnit, no+1);
                        });
                    }
                    enemys.Dispose();
                    // True means a target was chosen; its damage is still pending.
                    return true;
                }
                else
                {
                    enemys.Dispose();
                    return false;
                }
            }
        }
        
        private async ETVoid HandleSwallowSummon(BuffData buffData, long buffID)
        {
            // A failed wait (timer stopped) ends the effect. If the BuffData carries a different
            // id afterwards, it belongs to another buff and nothing is done.
            if (!await buffData.BattleField.FrameTimer.WaitAsync(300))
            {
                return;
            }
            if (buffData.Id != buffID || buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }

            SubUnit targetUnit = buffData.TargetUnit;
            if (targetUnit == null || targetUnit.IsDie)
            {
                return;
            }
            // Value is a percentage turned into a negative speed factor, e.g. Value 30 gives -0.3.
            // The same value is removed with false after the loop.
            FP reduceSpeed = -buffData.Value / FP.hundred;
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            buffData.Unit.MoveComponent?.RefreshBuffSpeed(reduceSpeed, true);
            
            // Overrides the owner's move motion while swallowing; removed after the loop.
            buffData.Unit.UnitData.BattleData.SetOther("Motion_Move", "Move2");
            
            SubUnit unit = buffData.Unit;
            SkillData sskill = null;
            // Finds the owner's skill whose config Buffs matches this buff so damage is attributed
            // to its ReleaseID; 9999999 is passed when none matches.
            if (unit.SkillComponent?.SkillDatas != null)
            {
                for (int i = 0; i < unit.SkillComponent.SkillDatas.Count; i++)
                {
                    SkillData skill = unit.SkillComponent.SkillDatas[i];
                    if (skill != null && skill.Config != null && skill.Config.Buffs == buffData.BuffId)
                    {
                        sskill = skill;
                        break;
                    }
                }
            }

            // Hides the swallowed unit: die action hooked, selection counter raised, custom AI
            // switched on, shrunk and moved far away.
            if (targetUnit.SpineBone != null)
            {
                targetUnit.SpineBone.DieAction = OnSwallowSummon;
            }
            targetUnit.AddCanSelect();
            targetUnit.RefreshCustomeAI(true, (int) CustomeAIType.SwallowSummon);
            targetUnit.LocalScale = GlobalConstant.SmallFix3;
            targetUnit.Position = (FP3) GlobalConstant.FarVec;
            targetUnit.RefreshPos();

            //技能死亡灵首伤害
            FP fpperdamage = buffData.DamagePercent / FP.hundred * targetUnit.UnitData.Hp;
            int perdamage = (fpperdamage).int_value;

            BattleCancellationTokenSource isAbortMove = BattleComponent.Create<BattleCancellationTokenSource>(buffData.BattleField);
            // Restores a still-living target beside the owner at its normal scale and undoes the
            // hooks. Cancelling the token makes the pending wait fail, so the loop returns at its
            // wait check.
            void Cancel()
            {
                isAbortMove?.Cancel();
                isAbortMove = null;

                if (targetUnit != null && !targetUnit.IsDie)
                {
                    targetUnit.Position = unit.Position;
                    targetUnit.RefreshPos();
                    targetUnit.LocalScale = (FP3)(UnityEngine.Vector3.one * targetUnit.RefData.Scale);
                    if (targetUnit.SpineBone != null) targetUnit.SpineBone.DieAction = null;
                    targetUnit.ReleaseCanSelect(-1);
                    targetUnit.RefreshCustomeAI(false, (int) CustomeAIType.SwallowSummon);
                }
            }

            unit.OnDead += Cancel;

            // Damage is dealt first, then one second passes. When the target dies, targetUnit is
            // nulled so a later Cancel leaves it alone.
            while (!targetUnit.IsDie && !unit.IsDie)
            {
                targetUnit.DamageEx(perdamage, false, unit.Id, sskill?.ReleaseID ?? 9999999);
                if (targetUnit.IsDie)
                {
                    targetUnit = null;
                    break;
                }
                // A cancelled or failed wait ends the method here, so the steps below do not run
                // on that path.
                if (!await unit.BattleField.FrameTimer.WaitAsync(1000L, isAbortMove.Token))
                {
                    return;
                }
            }
            isAbortMove?.Dispose();
            isAbortMove = null;
            unit.MoveComponent?.RefreshBuffSpeed(reduceSpeed, false);
            unit.UnitData.BattleData.RemoveOther("Motion_Move");
            // After the buff's TriggerInteval, LastIntValue is reset to 0.
            if (!await unit.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(buffData.Config.TriggerInteval)))
            {
                return;
            }
            buffData.LastIntValue = 0;
        }

        /// <summary>
        /// 处理传送类效果
        /// </summary>
        private async ETVoid HandleTransfer(bool isAdd, BuffData buffData)
        {
            // Removal does nothing here; the buff removes itself when the hops end.
            if (!isAdd)
            {
                return;
            }

            long fromUnitID = buffData.FromUnit.Id;
            int num = buffData.Other.QueryInt("Num");
            FP area = buffData.Other.QueryFix64("Area");
            // First-hop damage is attacker Attack times DamagePercent/100, e.g. 1000 and 50 give
            // 500.
            FP damage = buffData.FromUnit.UnitData.Attack * buffData.DamagePercent / 100f;
            int startDamage = damage.int_value;
            bool isFirst = true;
            SubUnit startBuffUnit = buffData.Unit; //需要存储buff挂载单位，以免buffData.Unit被销毁为null
            SubUnit fromUnitInfo = buffData.FromUnit;
            FP3 startPos = startBuffUnit.CenterPos;
            List<SubUnit> hitUnits = new List<SubUnit>();

            // Each round takes the first eligible unit from the source's fight infos within Area
            // of startPos, then moves startPos to that unit. Rounds end when num reaches zero, a
            // round hits nobody, the source dies, or a wait fails.
            while (!fromUnitInfo.IsDie)
            {
                int oldNum = num;
                List<long> fightInfos = buffData.BattleField.FightComponent.GetFightInfos(fromUnitID);
                for (int i = 0; i < fightInfos.Count; i++)
                {
                    long id = fightInfos[i];
                    SubUnit hitUnit = buffData.BattleField.GetUnit(id);
                    if (hitUnit == null)
                    {
                        continue;
                    }

                    // Units already hit and the buff's own holder are skipped, so each unit is hit
                    // at most once.
                    if (hitUnit.CantSelected || hitUnit == startBuffUnit || hitUnits.Contains(hitUnit))
                    {
                        continue;
                    }
                    // 守军跳过
                    if (hitUnit.IsGuard && hitUnit.TeamData.ExistBattleBottom())
                    {
                        continue;
                    }
                    
                    FP3 hitPos = hitUnit.Position - startPos;
                    if (hitPos.magnitude2 <= area)
                    {
                        // Copies the current value so the scaling below cannot change an already
                        // scheduled hit.
                        int tempDamage = startDamage;
                        fromUnitInfo.BattleField.FrameTimer.Delay(FixHelper.MicroSec(GlobalConstant.ChainLightningTime), () =>
                        {
                            if (hitUnit == null || hitUnit.IsDie)
                            {
                                return;
                            }
                            hitUnit.Damage(tempDamage, false, fromUnitInfo.Id);
                        });
                        
                        if (isFirst)
                        {
                            isFirst = false;
                            // Scaling happens once, so every later hop uses the same reduced
                            // value, e.g. 500 with Value 60 gives 300.
                            startDamage = (startDamage * buffData.Value / 100).int_value;
                        }

                        startPos = hitUnit.HitedPos;
                        hitUnits.Add(hitUnit);
                        num--;
                        break;
                    }
                }

                // Releases the list fetched at the top of the round; each GetFightInfos here is
                // paired with this call.
                fromUnitInfo.BattleField.FightComponent.ReleaseFightInfos(fromUnitID);
                if (num <= 0 || oldNum == num)
                {
                    break;
                }

                if (!await fromUnitInfo.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(GlobalConstant.ChainLightningTime / 2)))
                {
                    return;
                }
            }
            
            // Uses the saved holder because buffData.Unit may be null by now.
            startBuffUnit.BuffComponent?.RemoveBuff(buffData.Id);
        }

        /// <summary>
        /// Tracks how many matching units are alive and applies that count as buff layers, keeping
        /// the count in LastIntValue.
        /// </summary>
        private sealed class UnitLayerCounter
        {
            public string log;
            public int unitId;
            public List<int> unitIds;
            public BuffHelper helper;
            public BuffData buffData;

            /// <summary>
            /// Adds the count and a unit name to the log text only when battle logging is on. The
            /// layer goes to the single target, or else to each unit in the target array.
            /// </summary>
            public void RefreshLayer(int layer)
            {
                string message = log;
                if (GlobalConstant.PrintBattleLog)
                {
                    message += $"存在{layer}个";
                    if (unitId > 0)
                    {
                        message += SingleComponent<UnitHelper>.Instance.GetUnitTopName(unitId);
                    }
                    else if (unitIds != null)
                    {
                        // Only the first id in the list is named in the log.
                        message += SingleComponent<UnitHelper>.Instance.GetUnitTopName(unitIds[0]);
                    }
                }

                SubUnit target = helper.GetTarget(buffData);
                if (target == null)
                {
                    LongArray targets = helper.GetTargetArray(buffData);
                    if (targets != null)
                    {
                        for (int i = 0; i < targets.Count; i++)
                        {
                            target = buffData.BattleField.GetUnit(targets[i]);
                            helper.AddBuffLayer(target, buffData, layer, message);
                        }
                    }
                }
                else
                {
                    helper.AddBuffLayer(target, buffData, layer, message);
                }

                buffData.LastIntValue = layer;
            }

            /// <summary>
            /// Ignores units that match neither unitId nor unitIds. Otherwise it adjusts the stored
            /// count by one, e.g. 3 alive and one dies gives 2.
            /// </summary>
            public void OnUnitAliveChanged(long id, bool isAlive)
            {
                SubUnit unit = buffData.BattleField.GetUnit(id);
                if (unit.UnitId != unitId)
                {
                    if (unitIds == null || !unitIds.Contains(unit.UnitId))
                    {
                        return;
                    }
                }

                int layer = buffData.LastIntValue;
                if (isAlive)
                {
                    layer++;
                }
                else
                {
                    layer--;
                }

                RefreshLayer(layer);
            }
        }

        /// <summary>
        /// Applies an external retain or release to the buff's reference counter in steps of one.
        /// Afterwards it asks the helper whether the buff should now be released.
        /// </summary>
        private sealed class RefCountHandler
        {
            public BuffData buffData;
            public BuffHelper helper;

            public void OnRefChanged(bool isRetain)
            {
                if (isRetain)
                {
                    buffData.RefCounter.Retain(1);
                }
                else
                {
                    buffData.RefCounter.Release(1);
                }

                helper.CheckReleaseCondition(buffData);
            }
        }
    }
}
