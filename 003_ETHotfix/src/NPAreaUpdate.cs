/*
 * Creates a lingering damage area for a skill release, either at a fixed position or following a
 * bound target. Execute registers a callback with the battlefield's message manager under a new
 * action id, and that callback is invoked with one unit at a time. For each unit it checks whether
 * the unit is in the area, applies buffs on a stay-time schedule, deals damage at the check
 * interval, and applies knockback or pull. Four pooled dictionaries keyed by unit id hold the
 * per-unit state that the callback and the end action share. Execute then waits frame by frame
 * until the duration ends or the node is stopped, and the end action removes buffs, unregisters
 * the callback and returns the pools; with zero duration and a target, that cleanup waits for the
 * target's OnDead event instead.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Editor-configured parameters for the area; each CustomLabel text is only the display name
    /// shown in the node editor.
    /// </summary>
    [Serializable]
    public class AreaUpdateData
    {
        [NPBehave.CustomLabel("伤害比例")]
        public float DamagePercent;
        [NPBehave.CustomLabel("持续伤害比例")]
        public float LastDamagePercent;
        [NPBehave.CustomLabel("随时间增长伤害比例")]
        public float TimeDamagePercent;
        [NPBehave.CustomLabel("范围")]
        public float Area;
        [NPBehave.CustomLabel("持续时间")]
        public float LastTime;
        [NPBehave.CustomLabel("区域特效")]
        public string Effect;
        [NPBehave.CustomLabel("击中特效")]
        public string HitEffect;
        [NPBehave.CustomLabel("重复检测间隔（秒）")]
        public float CheckInteval;
        [NPBehave.CustomLabel("击退距离")]
        public float HitBack;
        [NPBehave.CustomLabel("吸附距离")]
        public float Adsorb;
        [NPBehave.Popup("GetEffectPlaces", true), NPBehave.CustomLabel("击中特效绑定位置")]
        public int HitEffectPlace = (int)EEffectPlace.IDLE;

        [NPBehave.SerializeFieldList(EmptyLabel = "无", CustomLabel = "增益")]
        public SingleBuffDataList BuffList;


        [NPBehave.SerializeFieldList(EmptyLabel = "无", CustomLabel = "持续停留触发时间")]
        public FloatList DelayTime = new FloatList();
        public NPBehave.PopupValues<int> GetEffectPlaces { get => BehaviourHelper.EffectPlaces; }
    }

	/// <summary>
	/// 区域update节点
	/// </summary>
    [Serializable, NPBehave.NodeMenuLabel("区域更新")]
    public class NPAreaUpdate : NPImpactData
    {
        [NPBehave.CustomLabel("数据")]
        public AreaUpdateData Data = new AreaUpdateData();

        [NPBehave.SerializeReference, NPBehave.Reference]
        public NPGetSkillTarget SelectData = new NPGetSkillTarget();
        [NPBehave.CustomLabel("是否绑定目标")]
        public bool BindTarget;
        [NPBehave.CustomLabel("是否允许外部中止")]
        public bool AllowAbort;
        /// <summary>
        /// Registers each configured buff's id with SkillHelper for this runtime tree before
        /// execution; nothing happens when no list is set.
        /// </summary>
        protected override void OnInit()
        {
            var buffList = Data.BuffList?.List;
            if (buffList != null)
            {
                for (int i = 0; i < buffList.Count; ++i)
                {
                    var buffData = buffList[i];
                    SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, buffData, false);
                }
            }
        }

        /// <summary>
        /// Without BindTarget the area runs exactly once with a null target, and the passed targets
        /// are ignored; with it, the base class handles the targets.
        /// </summary>
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (!BindTarget)
            {
                return await DoTarget(battleField, releaseID, null);
            }
            return await base.DoArray(battleField, releaseID, targets);
        }

        /// <summary>
        /// Returns true in every path, including a misconfiguration; the real work happens in the
        /// registered callback while this method waits out the duration.
        /// </summary>
        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (BindTarget)
            {
                // A missing or dead bound target creates no area.
                if (target == null || target.IsDie)
                {
                    return true;
                }
            }

            var runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            var position = runtimeTree.DData.QueryFix3("Position");
            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData1 = releaseData.Query<SkillData>("SkillData");
            var skillDamage = releaseData.QueryFix64("SkillDamage");
            var releaseDamage = Data.DamagePercent > 0 ? skillData1.GetDamage((Fix64)Data.DamagePercent) : releaseData.QueryFix64("ReleaseDamage");
            var lastTime = (Fix64)Data.LastTime;
            // A zero duration with no bound target would never end, so it is logged and skipped.
            if (lastTime == Fix64.zero && !BindTarget )
            {
                Log.Error($"{skillData1.SkillID}配置了错误的AreaUpdate: 持续时间为{lastTime}");
                return true;
            }
            // unitDamages holds time since the last hit, where zero means a hit is due; unitCount
            // holds hits dealt. buffLastTimes and buffCurTimes hold the previous and current stay
            // time, and a previous time of one is the marker for a fresh entry.
            var unitDamages = ETModel.Pools.GetDict<long, Fix64>();
            var unitCount = ETModel.Pools.GetDict<long, int>();
            var buffLastTimes = ETModel.Pools.GetDict<long, Fix64>();
            var buffCurTimes = ETModel.Pools.GetDict<long, Fix64>();

            // For example, LastTime 3 and CheckInteval 0.5 give 6 hits per unit; a bound zero
            // duration gives 0, which the hit check treats as unlimited.
            int maxCount = Data.CheckInteval > 0 ? Fix64.Floor(lastTime / Data.CheckInteval).int_value : 1;

            var startTime = (Fix64)battleField.FrameTimer.FixedTime;
            var area = skillData1.GetArea((Fix64)Data.Area);
            var hitback = skillData1.GetHitBack((Fix64)Data.HitBack);
            var adsorb = (Fix64)Data.Adsorb;

            var skillScope = (SkillScope)SelectData.SkillScope;
            // When SelectData is set to use the config, the skill config's scope overrides the
            // node's own scope.
            if (SelectData.IsConfig) { skillScope = skillData1.Config.SkillScope; }

            if (GlobalConstant.PrintBattleLog) {
                var log_area = area;
                // The logged radius is halved for scopes whose value is below OneEnemy; this
                // affects only the log text.
                if ((int)skillScope < (int)SkillTargetType.OneEnemy) { log_area /= 2; }
                var buff_log = Data.LastDamagePercent > 0 ? $" (持续伤害比例|{Data.LastDamagePercent * skillDamage}%)" : string.Empty; 
                battleField.BattleInfo.AddLog($"技能[{skillData1.SkillID}]：(半径范围|{log_area}) (伤害比例|{releaseDamage * skillDamage}%){buff_log}持续时间：{lastTime}秒", skillData1.Unit.IsEnemy, false, false);
            }

            var actionId = battleField.IDGenerater.Get();
            // Each call advances the stay timer and the interval timer by 0.2 for the unit passed
            // in.
            battleField.MsgManager.Publish<long, Action<SubUnit>>("AddBattleUpdateAction", actionId, unit => {
                if (skillData1.Unit?.UnitData == null) { return; }
                // A unit that SelectData rejects is handled like one leaving the area: its buffs
                // are removed and the entry marker is set again.
                if (SelectData.IsUnitDisable(runtimeTree, unit)) {
                    if (buffLastTimes.ContainsKey(unit.Id) && buffLastTimes[unit.Id] >= 0)
                    {
                        buffLastTimes[unit.Id] = Fix64._one;
                        SingleComponent<SkillHelper>.Instance.RemoveBuffs(unit, Data.BuffList?.List, true);
                        releaseData.SetBoolean("IsAdd", true);
                        if(skillData1.SkillComponent != null)
                        {
                            skillData1.SkillComponent.OnTriggerSkill(RefTriggerType.Buff, releaseID, unit);
                        }
                    }
                    return;
                }

                // With BindTarget, the centre follows the target on each call, and later pull
                // calculations use that moved position.
                if (BindTarget) { position = target.Position; }
                if (SingleComponent<SkillHelper>.Instance.CheckInUnitArea(skillScope, area, position, unit, skillData1.Forward, true))
                {
                    SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData1, unit);
                    if (unit.CantSelected) { return; }
                    // Marks repeat hits, and any hit after the first 0.1 seconds, so that the
                    // sustained damage percent can apply.
                    var overDamage = unitDamages.ContainsKey(unit.Id) || battleField.FrameTimer.FixedTime - startTime > (Fix64)0.1f;
                    if (!unitDamages.ContainsKey(unit.Id))
                    {
                        // New units are refused once the number of tracked units reaches the
                        // skill's target count; units already tracked keep being hit.
                        if (SelectData != null && SelectData.GetSkillCount(runtimeTree) > 0 && unitDamages.Count >= SelectData.GetSkillCount(runtimeTree)) { return; }
                        unitDamages[unit.Id] = Fix64.zero;
                    }
                    if (!unitCount.ContainsKey(unit.Id)) { unitCount[unit.Id] = 0; }
                    if (!buffLastTimes.ContainsKey(unit.Id)) { buffLastTimes[unit.Id] = Fix64._one; }

                    // On a fresh entry the stay time starts again from zero, so zero-delay buffs
                    // are applied again.
                    if (buffLastTimes[unit.Id] == Fix64._one) { buffCurTimes[unit.Id] = Fix64.zero; }
                    if (buffCurTimes[unit.Id] != buffLastTimes[unit.Id])
                    {
                        for (int i = 0; i < (Data.BuffList?.List?.Count ?? 0); i++)
                        {
                            var buffData = Data.BuffList.List[i];
                            var time = Data.DelayTime.List.Count > i ? ((Fix64)Data.DelayTime.List[i]) : Fix64.zero;
                            var canBind = false;
                            if (time <= Fix64.zero)
                            {
                                canBind = buffCurTimes[unit.Id] == Fix64.zero;
                            }
                            else if(time <= 100)
                            {
                                // For example, a delay of 2.5 applies the buff on the one call
                                // where the previous stay time is below 2.5 and the current one
                                // has reached it.
                                canBind = buffLastTimes[unit.Id] < time && buffCurTimes[unit.Id] >= time;
                            }
                            else if(time <= 200)
                            {
                                time -= 100;
                                canBind = buffCurTimes[unit.Id] == Fix64.zero;
                                if (!canBind)
                                {
                                    // For example, a delay of 150 becomes 50, and the buff is
                                    // applied whenever the whole number of stay time divided by 50
                                    // rises.
                                    var before = (buffLastTimes[unit.Id] / time).int_value;
                                    var current = (buffCurTimes[unit.Id] / time).int_value;
                                    canBind = current > before;
                                }
                            }

                            if (canBind)
                            {
                                SingleComponent<SkillHelper>.Instance.AddBuff(runtimeTree, skillData1, unit, buffData, target);
                            }
                        }

                        // On the entry call, "IsAdd" is cleared before the Buff trigger fires, so
                        // listeners can tell an entry from a removal.
                        if (buffCurTimes[unit.Id] == Fix64.zero)
                        {
                            releaseData.SetBoolean("IsAdd", false);
                            skillData1.SkillComponent?.OnTriggerSkill(RefTriggerType.Buff, releaseID, unit);
                        }
                    }
                    buffLastTimes[unit.Id] = buffCurTimes[unit.Id];
                    buffCurTimes[unit.Id] += 0.2f;

                    // A hit happens when the timer is zero (first hit) or has reached
                    // CheckInteval, and the per-unit cap is not yet used up. For example, with
                    // CheckInteval 1 the timer resets to 0 and gains 0.2 per call, so the unit is
                    // hit every fifth call.
                    if ((unitDamages[unit.Id] == Fix64.zero || unitDamages[unit.Id] >= (Fix64)Data.CheckInteval) && (maxCount == 0 || unitCount[unit.Id] < maxCount) )
                    {
                        Fix64 damagePercent;
                        if (unitDamages[unit.Id] == Fix64.zero)
                        {
                            damagePercent = releaseDamage;
                        }
                        else
                        {
                            damagePercent = overDamage && Data.LastDamagePercent > 0 ? skillData1.GetDamage((Fix64)Data.LastDamagePercent) : releaseDamage; 
                        }
                        unitDamages[unit.Id] = Fix64.zero;
                        unitCount[unit.Id] += 1;
                        if (damagePercent > 0)
                        {
                            // extPercent is a percent of skillDamage, and the final amount is
                            // extPercent / 100 × extDamage; for example, TimeDamagePercent 2 with
                            // CheckInteval 1 after 3 seconds adds 600.
                            var extPercent = damagePercent * skillDamage;
                            if (Data.TimeDamagePercent > 0) { extPercent += 100 * (skillData1.BattleField.FrameTimer.FixedTime - startTime) / Data.CheckInteval * Data.TimeDamagePercent; }
                            var isCrit = SingleComponent<SkillHelper>.Instance.GetIsCrit(skillData1, unit, releaseID);
                            var extDamage = SingleComponent<SkillHelper>.Instance.GetExtDamage(skillData1, unit, releaseID);
                            var realDamage = extPercent / Fix64.hundred * extDamage;
                            var unitDamage = unit.Damage(skillData1.Unit.GetDamage(unit.Id, realDamage, isCrit, releaseID), isCrit, skillData1.Unit.Id, releaseID);
                            SingleComponent<SkillHelper>.Instance.AfterDamage(runtimeTree, unit, unitDamage, false);
                        }

                        // Knockback takes priority over pull; knockback pushes away from the
                        // target's position, or uses 0 when there is no target.
                        if (!unit.IsDie && unit.MoveComponent != null)
                        {
                            if (hitback > 0)
                            {
                                if (target != null)
                                {
                                    unit.MoveComponent.PlayHitBack(hitback, target.Position, skillData1.UnitIID);
                                }
                                else
                                {
                                    unit.MoveComponent.PlayHitBack(hitback, 0, skillData1.UnitIID);
                                }
                            }
                            else if (adsorb > 0)
                            {
                                var adsorbDis = adsorb;
                                // The pull is limited to the unit's distance from the centre so it
                                // cannot carry the unit past it, and its duration is at least
                                // Fix64.inverse_1_5.
                                var distance = (position - unit.Position).magnitude2;
                                if (adsorbDis > distance) { adsorbDis = distance; }
                                var time = Fix64.Max(Fix64.inverse_1_5, (Fix64)Data.CheckInteval);
                                unit.MoveComponent.PlayAdsorb(time, adsorbDis, position, skillData1.UnitIID);
                            }
                        }
                        
                        skillData1.SkillComponent?.OnTriggerSkill(RefTriggerType.UpdateTarget, releaseID, unit);
                        skillData1.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, unit);
                    }
                }
                else if (buffLastTimes.ContainsKey(unit.Id) && buffLastTimes[unit.Id] >= 0)
                {
                    buffLastTimes[unit.Id] = Fix64._one;
                    SingleComponent<SkillHelper>.Instance.RemoveBuffs(unit, Data.BuffList?.List, true);
                    releaseData.SetBoolean("IsAdd", true);
                    skillData1.SkillComponent?.OnTriggerSkill(RefTriggerType.Buff, releaseID, unit);
                }
                // The interval timer keeps running for every tracked unit, even one outside the
                // area, so a unit that returns can be hit at once.
                if (unitDamages.ContainsKey(unit.Id))
                {
                    unitDamages[unit.Id] += 0.2f;
                }
            });
            // Matched by ReleaseCounter in endAction, so the skill data stays counted as in use
            // while the area exists.
            skillData1.RetainCounter();
            if (lastTime > 0)
            {
                // Polls once per frame; it stops early when the node becomes unavailable, the
                // bound target dies, or an allowed abort is requested.
                var passTime = battleField.FrameTimer.FixedTime + lastTime;
                while ((Fix64)battleField.FrameTimer.FixedTime < passTime)
                {
                    await battleField.FrameTimer.WaitAsync(1);
                    if (UnAvailable || (BindTarget && target.IsDie)) { break; }
                    var abort = runtimeTree.DData.QueryBoolean("AreaUpdateAbort", false);
                    if (AllowAbort && abort) { break; }
                }
            }

            // Shared cleanup for both the timed and the target-death endings; buffs are removed
            // only while the skill data and the battlefield are still alive.
            var endAction = new Action(() =>
            {
                if (!skillData1.IsDisposed && !battleField.IsDisposed) { DictionaryExtend.Foreach(buffLastTimes, (key, value) => {
                    if (value <= 0) { return false; }
                    var unit = battleField.GetUnit(key);
                    if (unit != null)
                    {
                        SingleComponent<SkillHelper>.Instance.RemoveBuffs(unit, Data.BuffList?.List, true);
                        releaseData.SetBoolean("IsAdd", true);
                        skillData1.SkillComponent?.OnTriggerSkill(RefTriggerType.Buff, releaseID, unit);
                    }
                    return false;
                }); }
                skillData1.ReleaseCounter();
                battleField.MsgManager?.Publish<long>("RemoveBattleUpdateAction", actionId);
                ETModel.Pools.Release(unitDamages);
                ETModel.Pools.Release(unitCount);
                ETModel.Pools.Release(buffLastTimes);
                ETModel.Pools.Release(buffCurTimes);
            });

            if (lastTime <= Fix64.zero && target != null && !UnAvailable)
            {
                // The extra traverse-task count and release reference keep the tree and release
                // open until the target dies, and the OnDead handler undoes both.
                runtimeTree.DData.AddInt("TraverseTaskCount", 1);
                battleField.SkillRelease.RefRetain(releaseID, 1);
                skillData1.SetDieTrigger(true);
                target.OnDead += () =>
                {
                    endAction();
                    battleField.SkillRelease.RefRelease(releaseID);
                    if (!runtimeTree.IsDisposed) { runtimeTree.DData.AddInt("TraverseTaskCount", -1); }
                };
            }
            else
            {
                endAction();
            }

            return true;
        }
        /// <summary>
        /// Gathers the area effect, the hit effect and each buff's models, adding the effect
        /// strings without filtering.
        /// </summary>
        public override List<string> GetAllModels()
        {
            var models = new List<string>();
            if (Data != null)
            {
                models.Add(Data.Effect);
                models.Add(Data.HitEffect);
                if (Data.BuffList != null)
                {
                    foreach (var buffData in Data.BuffList)
                    {
                        models.AddRange(buffData.GetAllModels(buffData));
                    }
                }
            }
            return models;
        }
        /// <summary>
        /// Collects skin names from each configured buff, and returns an empty list when there is
        /// no data or no buff list.
        /// </summary>
        public override List<string> GetSkins()
        {
            var skins = new List<string>();
            if (Data?.BuffList is not null)
            {
                foreach (var buffData in Data.BuffList)
                {
                    skins.AddRange(buffData.GetSkins(buffData));
                }
            }
            return skins;
        }




    }
}
