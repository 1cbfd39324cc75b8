/*
 * Runs buff effects for a battle: Invoke turns a BuffType into a method of the same name, binds it
 * once by reflection, caches the delegate in m_MethodDict and calls it with the buff and an
 * add/remove flag. Effect methods read tuning from buffData.Other and Config, and keep per-buff
 * progress in LastIntValue, LastFixValue, LastLongValue and RefCounter. Counting effects
 * (accumulate by count, damage or HP, and consecutive hits) fire SelfBuff when Config.Attr is 0
 * and EnemyBuff otherwise. Those two apply SonBuffData to units picked by skill site and limited
 * by Area, so settings a caller writes into SonBuffData reach every receiver.
 */
using ETModel;
using Model;
using System;

namespace ETHotfix
{
    public partial class BuffHelper : SingleComponent<BuffHelper>
    {
        #region Buff方法实现

        /// <summary>
        /// Raises the unit's shared "BuffLastTime" value in its BattleData, either by a flat amount
        /// or by a percentage; a call with isAdd false leaves the stored value as it is.
        /// </summary>
        private void Buff_LastTimeUp(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                // Returns before touching BattleData when the unit or its UnitData is missing, so
                // nothing is read or written.
                if (buffData.Unit?.UnitData == null) return;

                Fix64 total = buffData.Unit.UnitData.BattleData.QueryFix64("BuffLastTime");
                Fix64 oldValue = total;
                if (buffData.IsValue)
                {
                    total += buffData.Value;
                    if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                    {
                        Log.Info($"触发Buff持续时间增加 {oldValue} + {buffData.Value} = {total}");
                    }
                }
                else
                {
                    // Percentage mode: with total 10 and Value 20, temp is 1 + 20/100 = 1.2, so
                    // the stored total becomes 12.
                    Fix64 temp = (1 + (buffData.Value / Fix64.hundred));
                    total = total * temp;
                    if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                    {
                        Log.Info($"触发Buff持续时间增加 {oldValue} * {temp} = {total}");
                    }
                }
                // The new total is written back under the same key, so repeated triggers compound
                // on each other.
                buffData.Unit.UnitData.BattleData.SetOther("BuffLastTime", total);
            }
        }

        /// <summary>
        /// Deals Value as damage to the buff's unit, credited to FromUnit. It can also give up one
        /// reference of another buff on the same unit.
        /// </summary>
        private void AfterActive_RanBao(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                // Both ends of the damage are needed: the unit takes it and FromUnit's Id is
                // passed as its source.
                if (buffData.Unit == null || buffData.FromUnit == null) return;
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info("------触发燃爆");
                }

                // CustomCheckBuffType names a buff type on this unit; 0 or less means the damage
                // is the whole effect.
                int checkBuffType = buffData.Other.QueryInt("CustomCheckBuffType", 0);
                buffData.Unit.Damage(buffData.Value.int_value, false, buffData.FromUnit.Id);

                // This return comes after the damage, so a missing check type still lets the
                // damage through.
                if (checkBuffType <= 0) return;
                BuffData checkBuffData = buffData.Unit?.BuffComponent?.GetBuff(checkBuffType);
                if (checkBuffData?.RefCounter != null)
                {
                    checkBuffData.RefCounter.Release();
                    // Each trigger takes one reference. The checked buff is disposed only once its
                    // count reaches zero, so a buff with three references lasts through three
                    // triggers.
                    if (checkBuffData.RefCounter.RefCount <= 0)
                    {
                        checkBuffData.Dispose();
                    }
                }
            }

        }

        /// <summary>
        /// Keeps a layer count in FromUnit's BattleData under a fixed key: plus one on add, minus
        /// one on remove, never below zero. It turns the count into an attack percent: Value times
        /// layers, capped at DamagePercent, divided by 100. With Value 5, three layers and
        /// DamagePercent 12, 15 is capped to 12, giving 0.12.
        /// </summary>
        private void Skill_3101803(BuffData buffData, bool isAdd)
        {
            if (buffData.FromUnit == null) return;
            // T18.1传奇进阶9 蜘蛛强化
            string key = $"Skill_3101803";
            int layer = buffData.FromUnit.BattleData.QueryInt(key) + (isAdd ? 1 : (-1));
            if (layer < 0) layer = 0;
            buffData.FromUnit.BattleData.SetOther(key, layer);
            Fix64 value = buffData.Value * layer;
            if (value > buffData.DamagePercent) value = buffData.DamagePercent;
            value /= Fix64.hundred;
            // The attribute group is keyed by 101 and this config's Id, so every instance of this
            // config writes to one group.
            long groupId = AttrType.BuildKey(101, buffData.Config.Id);
            // A missing group or attribute counts as zero. The group is refreshed only when the
            // computed value differs, which avoids rebuilding it on a trigger that changes
            // nothing.
            if ((buffData.FromUnit.UnitData.Groups.GetGroup(groupId, false)?.GetPValue("AtkPercent")?.Value ?? Fix64.zero) != value)
            {
                buffData.FromUnit.UnitData.Groups.Refresh(groupId, group => group.SetAttr("AtkPercent", value));

                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info($"蜘蛛强化 : {value.ToString()}");
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns true when no TargetNeedBuffType is set. When it is set, the target must hold
        /// that buff type by ExistBuffEx, and a target without a buff component fails.
        /// </summary>
        public bool CheckNeedBuff(BuffData buffData, SubUnit target)
        {
            bool check = true;
            int needBuff = buffData.Other.QueryInt("TargetNeedBuffType", 0);
            if (needBuff > 0)
            {
                if (target?.BuffComponent == null)
                {
                    return false;
                }
                check = target.BuffComponent.ExistBuffEx(needBuff);
            }

            return check;
        }

        /// <summary>
        /// 检测伤害
        /// 降低伤害
        /// 或者屏蔽死亡
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="target"></param>
        /// <param name="damage"></param>
        /// <returns></returns>
        public int CheckDamage(BuffData buffData, SubUnit target, int damage)
        {
            // Non-positive damage, no buff, or a target lacking UnitData or LifeComponent gives 0,
            // so the caller applies nothing.
            if (damage <= 0 || buffData == null || target?.UnitData == null || target.LifeComponent == null) return 0;
            // DamageLimit is a percent of the source's BaseAttack. With 150 and BaseAttack 200 the
            // cap is 300, so a 500 hit is cut to 300.
            Fix64 maxDamagePer = buffData.Other.QueryFix64("DamageLimit");
            if (maxDamagePer > Fix64.zero)
            {
                // When the source unit or its data is gone, no cap applies and the damage passes
                // on unchanged.
                if (buffData.FromUnit?.UnitData != null)
                {
                    Fix64 maxDamage = maxDamagePer / Fix64.hundred * buffData.FromUnit.UnitData.BaseAttack;
                    if (damage > maxDamage)
                    {
                        damage = maxDamage.int_value;
                    }
                }
            }

            if (buffData.Other.QueryBoolean("NoDead", false))
            {
                // NoDead keeps the target at one point of HP plus shield. With CurHp 50 and shield
                // 20 the damage is cut to at most 69.
                damage = Math.Min(target.LifeComponent.CurHp + target.UnitData.Shield.TotalRemainShield - 1, damage);
            }

            return damage;
        }

        #region 方法执行代码
        /// <summary>
        /// Finds the method by name using CommonUtil.MethodFlag and binds it to this instance. The
        /// return type picks the delegate type: bool gives CheckExecuteBuff, ETVoid gives
        /// AsyncExecuteBuff, and anything else, including void, gives ExecuteBuff.
        /// </summary>
        private Delegate GetDelegate(string method)
        {
            Delegate result = null;
            var info = GetType().GetMethod(method, CommonUtil.MethodFlag);
            if (info != null)
            {
                try
                {
                    if (info.ReturnType == typeof(bool))
                    {
                        result = Delegate.CreateDelegate(typeof(CheckExecuteBuff), this, info);
                    }
                    else if (info.ReturnType != typeof(ETVoid))
                    {
                        // Void effect methods such as the ones here end up in this branch.
                        result = Delegate.CreateDelegate(typeof(ExecuteBuff), this, info);
                    }
                    else
                    {
                        result = Delegate.CreateDelegate(typeof(AsyncExecuteBuff), this, info);
                    }
                }
                catch (Exception e)
                {
                    // A signature that does not fit the chosen delegate type makes CreateDelegate
                    // throw. The error is logged and null is returned, so Invoke treats the buff
                    // as having no handler.
                    Log.Error($"Buff[{method}]Register Error: \n{e}");
                }
            }
            return result;
        }

        /// <summary>
        /// Dispatches one buff event by the enum name. Returns false only when no delegate could be
        /// bound. It returns true once a handler is found, even if that handler throws, because the
        /// exception is logged here.
        /// </summary>
        public bool Invoke(BuffType buffType, BuffData buffData, bool isAdd = true)
        {
            int type = (int)buffType;
            // Checking the cache, filling it and calling the handler all happen under one lock, so
            // only one buff event runs through here at a time.
            lock (m_MethodDict)
            {
                if (!m_MethodDict.ContainsKey(type))
                {
                    var method = buffType.ToString();
                    // A null result is cached as well, so a buff type without a method is looked
                    // up by reflection only once.
                    m_MethodDict[type] = GetDelegate(method);
                }

                if (m_MethodDict[type] == null)
                {
                    return false;
                }

                try
                {
                    // Only ExecuteBuff and AsyncExecuteBuff delegates run here. Any other delegate
                    // type reaches the default branch, and the catch below logs its exception.
                    switch (m_MethodDict[type])
                    {
                        case ExecuteBuff d:
                            d(buffData, isAdd);
                            break;
                        case AsyncExecuteBuff a:
                            // The async handler is started and not awaited, so whatever it does
                            // after its first await happens after Invoke returns and outside the
                            // lock.
                            a(buffData, isAdd).Coroutine();
                            break;
                        default:
                            throw new Exception("Delegate is null.");
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"BuffHelper-[{buffType}] 执行错误:\n{e}");
                }
                return true;
            }
        }
        #endregion

        #region 基础实现
        /// <summary>
        /// Limits how many times a buff Id may pass on its unit, counting in the unit's BattleData
        /// under a string made from buffData.Id. With AllMaxCount 2, the first two calls return
        /// true and count up, and the third returns false. A null buff or a limit of 0 gives true.
        /// </summary>
        public bool CheckAllMaxCount(BuffData buffData)
        {
            int count = (buffData?.Other.QueryInt("AllMaxCount", 0)) ?? 0;
            if (count > 0)
            {
                string key = SingleComponent<BattleValueComponent>.Instance.Long2Str(buffData.Id);
                if (buffData.Unit.BattleData.QueryInt(key) >= count)
                {
                    return false;
                }
                buffData.Unit.BattleData.AddOther(key, 1);
            }
            return true;
        }

        /// <summary>
        /// Applies SonBuffData to enemy units. When the target lacks the needed buff, TriggerTime
        /// is set to 0 and nothing is applied.
        /// </summary>
        private void EnemyBuff(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.SonBuffData == null) return;
            if (!CheckNeedBuff(buffData, buffData.TargetUnit))
            {
                buffData.TriggerTime = 0;
                return;
            }

            LongArray units = null;
            Fix3 validPos = GlobalConstant.DefaultFix3;
            // With an area, candidates come from the unit's own skill site in the enemy camp. The
            // distance check is centred on the current target, or on DefaultFix3 when there is no
            // target.
            if (buffData.Area > 0)
            {
                units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.EnemyCamp, buffData.Unit.UnitData.SkillSite , buffData.Unit);
                if (units.Length > 0 && buffData.TargetUnit != null)
                {
                    validPos = buffData.TargetUnit.Position;
                }
            }
            else
            {
                // Without an area, only the current target is used. With no target, a passive
                // trigger falls back to the enemy target-site list and centres on the first unit
                // that still exists.
                if (buffData.TargetUnit != null)
                {
                    validPos = buffData.TargetUnit.Position;
                    units = LongArray.Create();
                    units.Add(buffData.TargetUnit.Id);
                }
                else if (buffData.TriggerType == MethodTriggerType.Passive)
                {
                    units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.EnemyCamp, SkillSite.Target, buffData.Unit);
                    if (units != null && units.Length > 0)
                    {
                        for (int i = 0; i < units.Length; i++)
                        {
                            var proxy = buffData.BattleField.GetUnit(units[i]);
                            if (proxy != null)
                            {
                                validPos = proxy.Position;
                                break;
                            }
                        }
                    }
                }
            }

            // units stays null when there is no area, no target and the trigger is not passive, so
            // nothing is applied.
            if (units == null)
            {
                return;
            }

            int count = 0;
            // The source credited for the child buff is GetTarget's result, or else the buff's own
            // unit.
            SubUnit fromUnit = GetTarget(buffData) ?? buffData.Unit;
            bool containDead = buffData.Other.QueryBoolean("ContainDead", false);
            for (int i = 0; i < units.Length; i++)
            {
                var proxy = buffData.BattleField.GetUnit(units[i]);
                if (proxy != null)
                {
                    // Dead units are skipped unless ContainDead is set, and that same flag is
                    // passed on to AddBuff.
                    if (!containDead && proxy.IsDie)
                    {
                        continue;
                    }

                    // With no area every candidate receives the buff; otherwise Fix3.Distance2 to
                    // the centre must be within Area.
                    if (buffData.Area <= 0 || Fix3.Distance2(proxy.Position, validPos) <= buffData.Area)
                    {
                        count += AddBuff(buffData.SonBuffData, proxy, fromUnit, containDead);
                    }
                }
            }

            // The sound plays only if AddBuff reported at least one application, and the pooled
            // array is disposed afterwards.
            if (count > 0)
            {
                buffData.PlayAudio();
            }
            units.Dispose();
            units = null;
        }

        /// <summary>
        /// Hurts the buff's own unit by the smaller of DamagePercent of UnitData.Hp and the
        /// recorded Damage, credited to TargetUnit. With Hp 1000, DamagePercent 10 and Damage 80,
        /// the unit takes 80.
        /// </summary>
        private void Barb(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null)
            {
                if (!buffData.Unit.IsDie && buffData.Damage > 0)
                {
                    buffData.Unit.Damage((int)Math.Min(buffData.Unit.UnitData.Hp * buffData.DamagePercent.flt_value / 100f, buffData.Damage), false, buffData.TargetUnit.Id);
                }
            }
        }

        /// <summary>
        /// Counts how many Value-percent steps of HP the unit has lost and shares a matching bonus
        /// with its living comrades.
        /// </summary>
        private void Hold(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit.LifeComponent != null)
            {
                // T18.1传奇进阶7 磐石
                Fix64 hpPercent = buffData.Unit.HpPercent;
                // With hpPercent 0.55 and Value 20, (1 - 0.55) / 0.2 = 2.25 gives 2 steps.
                int validCount = ((1 - hpPercent) / (buffData.Value / 100f)).int_value;
                // Only a rise beyond the stored count acts, so healing back up does not lower
                // LastIntValue or the bonus already given.
                if ((validCount - buffData.LastIntValue) > 0)
                {
                    buffData.LastIntValue = validCount;
                    int buffType = (int)buffData.Config.BuffType;
                    var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.RealCamp, SkillSite.Comp, buffData.Unit);
                    for (int i = 0; i < units.Length; i++)
                    {
                        var proxy = buffData.BattleField.GetUnit(units[i]);
                        if (proxy != null && !proxy.IsDie)
                        {
                            // Each comrade's buff of this type is set to DamagePercent/100 per
                            // step; with DamagePercent 5 and 2 steps that is 0.1.
                            proxy.BattleUnitData.UpdateBuff(buffType, buffData.DamagePercent / 100 * validCount);
                        }
                    }
                    units.Dispose();
                    units = null;
                }
            }
        }

        /// <summary>
        /// When the target is within Area of the unit, heals the unit by Value percent of its
        /// UnitData.Hp; with Hp 2000 and Value 3 it heals 60.
        /// </summary>
        private void SoulRecover(BuffData buffData, bool isAdd)
        {
            // T18.5传奇进阶8 吞噬 - 体系
            if (isAdd && buffData.TargetUnit != null && Fix3.Distance2(buffData.TargetUnit.Position, buffData.Unit.Position) <= buffData.Area)
            {
                int cure = (int)(buffData.Unit.UnitData.Hp * buffData.Value.flt_value / 100f);
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info($"吞噬治愈 : {cure.ToString()}");
                }
                buffData.Unit.LifeComponent.DoCure(cure, buffData.FromUnit, "None", false, buffData.GetSkillKind());
            }
        }

        /// <summary>
        /// Each trigger in range adds one stack in LastIntValue and pushes stacks/100 times Value
        /// to the living comrades' buff of this type. On the third trigger with Value 10 that is
        /// 0.3.
        /// </summary>
        private void SoulDevoured(BuffData buffData, bool isAdd)
        {
            // T18.5传奇进阶8 吞噬 - 自身
            if (isAdd && buffData.TargetUnit != null && Fix3.Distance2(buffData.TargetUnit.Position, buffData.Unit.Position) <= buffData.Area)
            {
                buffData.LastIntValue++;
                Fix64 value = (buffData.LastIntValue / 100f) * buffData.Value;
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info($"灵魂吞噬 : {value.ToString()}");
                }
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.RealCamp, SkillSite.Comp, buffData.Unit);
                for (int i = 0; i < units.Length; i++)
                {
                    var proxy = buffData.BattleField.GetUnit(units[i]);
                    if (proxy != null && !proxy.IsDie)
                    {
                        proxy.BattleUnitData.UpdateBuff((int)buffData.Config.BuffType, value);
                    }
                }
                units.Dispose();
                units = null;
            }
        }

        /// <summary>
        /// Every 10 references on RefCounter make one shield step. Only a change in the step count
        /// grants a shield, sized by the difference from the last step count.
        /// </summary>
        private void SoulDef(BuffData buffData, bool isAdd)
        {
            // T18.5传奇进阶8 吞噬 - 灵体护盾
            if (isAdd && buffData.TargetUnit != null && Fix3.Distance2(buffData.TargetUnit.Position, buffData.Unit.Position) <= buffData.Area)
            {
                int count = buffData.RefCounter.RefCount / 10;
                if (buffData.LastIntValue == count) return;
                // With RefCount 25 the step count is 2. If LastIntValue was 1, Value is 5 and Hp
                // is 1000, the shield is 1 × 5/100 × 1000 = 50.
                int shield = (int)((count - buffData.LastIntValue) * buffData.Value.flt_value / 100f * buffData.Unit.UnitData.Hp);
                buffData.LastIntValue = count;
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                {
                    Log.Info($"灵体护甲 : {shield.ToString()}");
                }

                SubUnit proxy = buffData.Unit;
                if (proxy != null && !proxy.IsDie)
                {
                    // The Shield template is shared by every call and is overwritten with this
                    // config's Id and the new amount just before AddBuff.
                    Shield.Id = buffData.Config.Id;
                    Shield.Value = Fix64.New(shield);
                    AddBuff(Shield, proxy, buffData.Unit);
                }
            }
        }

        /// <summary>
        /// Knocks back a living melee target that does not resist knockback. The sound plays only
        /// when PlayHitBack reports that it happened, and a missing source is passed as 0.
        /// </summary>
        private void HitBackClose(BuffData buffData, bool isAdd)
        {
            // T18.9传奇进阶1 - 冲击
            if (isAdd && buffData.TargetUnit != null)
            {
                if (!buffData.TargetUnit.IsDie && buffData.TargetUnit.UnitData.IsClose && !buffData.TargetUnit.UnitData.ResistHitBack)
                {
                    var moveComponent = buffData.TargetUnit.MoveComponent;
                    if (moveComponent != null)
                    {
                        if (moveComponent.PlayHitBack(buffData.FromUnit?.Id ?? 0))
                        {
                            buffData.PlayAudio();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Heals a share of the unit's missing HP. With MaxHp 1000, HpPercent 0.6 and Value 10, it
        /// heals 0.4 × 1000 × 10/100 = 40.
        /// </summary>
        private void CureLostHpSelf(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                UnitLifeComponent lifeComponent = buffData.Unit.LifeComponent;
                if (lifeComponent != null)
                {
                    Fix64 v = buffData.Value;
                    // T15.0、T15.1回术复苏
                    Fix64 revertSkillRecover = buffData.Unit.UnitData.GetBuffValue((int)BuffType.RevertSkillRecover);
                    if (revertSkillRecover > 0)
                    {
                        // A RevertSkillRecover value, held as a fraction, is turned into extra
                        // percent; 0.05 raises Value 10 to 15, giving 60 in the example above.
                        v += revertSkillRecover * 100;
                    }
                    lifeComponent.DoCure(((1 - lifeComponent.HpPercent) * lifeComponent.MaxHp * v / 100).int_value, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                }
            }
        }

        /// <summary>
        /// Does the same missing-HP heal for every unit in FromUnit's camp hero site whose RefData
        /// marks it as a hero. The RevertSkillRecover bonus is read from the buff's own unit, not
        /// from each hero healed.
        /// </summary>
        private void CureLostHpHero(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.RealCamp, SkillSite.Hero, buffData.FromUnit);
                for (int i = 0; i < units.Length; i++)
                {
                    if (buffData.BattleField.GetUnit(units[i]) is SubUnit subUnit && subUnit.RefData.IsHero)
                    {
                        UnitLifeComponent lifeComponent = subUnit.LifeComponent;
                        if (lifeComponent != null)
                        {
                            Fix64 v = buffData.Value;
                            // T15.0、T15.1回术复苏
                            Fix64 revertSkillRecover = buffData.Unit.UnitData.GetBuffValue((int)BuffType.RevertSkillRecover);
                            if (revertSkillRecover > 0)
                            {
                                v += revertSkillRecover * 100;
                            }
                            lifeComponent.DoCure(((1 - lifeComponent.HpPercent) * lifeComponent.MaxHp * v / 100).int_value, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                        }
                    }
                }
                units.Dispose();
                units = null;
            }
        }

        /// <summary>
        /// Heals Value percent of the recorded Damage, either on FromUnit or on the buff's unit.
        /// Damage 120 with Value 1 gives 1.2, whose integer part 1 is healed.
        /// </summary>
        private void CureDamage(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                // A positive Config.Attr heals the source and 0 heals the unit, as the inline note
                // says. A missing source or life component skips the heal.
                bool select = buffData.Config.Attr > 0; // 1-> source , 0 -> unit
                SubUnit source = select ? buffData.FromUnit : buffData.Unit;
                UnitLifeComponent lifeComponent = source?.LifeComponent;
                if (lifeComponent != null)
                {
                    int cure = (buffData.Damage * buffData.Value / Fix64.hundred).int_value;
                    lifeComponent.DoCure(cure, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                    if (GlobalConstant.PrintBattleLog)
                    {
                        //● 哔啵哔啵魔法师 : 472 回血: 1          120*1%=1
                        buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName((select ? buffData.FromUnit.UnitId : buffData.Unit.UnitId))} 回血: {buffData.Damage} * {(buffData.Value / Fix64.hundred).Format(4, false)} = {cure}", source.IsEnemy);
                    }
                }
            }
        }

        /// <summary>
        /// Applies SonBuffData to the owner alone, or with an area to units in the target's enemy
        /// camp at the target's skill site. The buff must sit in a UnitBuffComponent, and a missing
        /// needed buff sets TriggerTime to 0.
        /// </summary>
        private void SelfBuff(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.SonBuffData == null || buffData.GetParent<UnitBuffComponent>() == null) return;
            if (!CheckNeedBuff(buffData, buffData.TargetUnit))
            {
                buffData.TriggerTime = 0;
                return;
            }

            LongArray units = null;
            if (buffData.Area > 0 && buffData.TargetUnit != null)
            {
                units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.TargetUnit.UnitData.EnemyCamp, buffData.TargetUnit.UnitData.SkillSite, buffData.TargetUnit);
            }
            else
            {
                units = LongArray.Create();
                units.Add(buffData.Unit.Id);
            }
            
            if (units == null)
            {
                return;
            }
            // The credited source is GetTarget's result, then TargetUnit, and finally the
            // receiving unit itself.
            SubUnit fromUnit =  GetTarget(buffData) ?? buffData.TargetUnit;
            int count = 0;
            // On a Dead trigger the owner may still receive the buff after dying; other dead units
            // are skipped.
            var hasTrigger = buffData.TriggerType == MethodTriggerType.Dead;
            bool autoGenerate = buffData.Other.QueryBoolean("AutoBuffId");
            bool useDamage = buffData.Other.QueryBoolean("UseDamage");

            if (autoGenerate)
            {
                // AutoBuffId gives the shared child a fresh Id from the battle's generator on each
                // call, so repeated grants count as separate buffs.
                buffData.SonBuffData.Id = buffData.BattleField.IDGenerater.Get();
            }
            if (useDamage)
            {
                // UseDamage rewrites the child's Value to Damage times DamagePercent/100 before it
                // is handed to every receiver.
                buffData.SonBuffData.Value = (buffData.Damage * buffData.DamagePercent) / Fix64.hundred;
            }

            for (int i = 0; i < units.Length; i++)
            {
                var unit = buffData.BattleField.GetUnit(units[i]);
                if (unit != null)
                {
                    if (unit.IsDie && !(unit == buffData.Unit && hasTrigger))
                    {
                        continue;
                    }

                    // The area check is measured from the buff owner's position, even when the
                    // candidate list came from the target's site.
                    if (buffData.Area <= 0 || Fix3.Distance2(unit.Position, buffData.Unit.Position) <= buffData.Area)
                    {
                        count += AddBuff(buffData.SonBuffData, unit, fromUnit ?? unit, hasTrigger);
                    }
                }
            }

            if (count > 0)
            {
                buffData.PlayAudio();
            }
            units.Dispose();
            units = null;
        }

        /// <summary>
        /// Runs SelfBuff only when the custom target rule picks the current target, and allows
        /// LowHpLine such runs before the buff disposes itself.
        /// </summary>
        private void MatchTargetSelfBuff(BuffData buffData, bool isAdd)
        {
            // 死斗 - SelfBuff Target是否是自定义条件
            if (isAdd)
            {
                if (buffData.TargetUnit == null)
                {
                    return;
                }

                if (GetTarget(buffData) != buffData.TargetUnit)
                {
                    return;
                }

                // LastIntValue counts the runs so far. With LowHpLine 2, the first and second
                // matching triggers run SelfBuff and the second disposes the buff.
                Fix64 lowHPLine = buffData.Other.QueryFix64("LowHpLine");
                if (buffData.LastIntValue >= lowHPLine)
                {
                    return;
                }

                // overwrite
                buffData.TargetUnit = buffData.FromUnit;
                // invoke method
                SelfBuff(buffData, isAdd);

                buffData.LastIntValue++;
                if (buffData.LastIntValue >= lowHPLine)
                {
                    buffData.Dispose();
                }
            }
        }

        /// <summary>
        /// Fires SelfBuff (Attr 0) or EnemyBuff when the reference count on this buff reaches
        /// AccumulateCount, then starts counting again.
        /// </summary>
        private void AccumulateCountBuff(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                int cnt = buffData.Other.QueryFix64("AccumulateCount").int_value;
                if (cnt <= 0)
                {
                    Log.Error($"[{buffData.Config.Id}-{buffData.Config.BuffType}]Buff配置累积数量错误");
                    return;
                }

                // LastIntValue above zero marks the call that follows an ExceptTrigger release. It
                // clears the mark and the counter without counting, as the inline note says.
                if (buffData.LastIntValue > 0)
                {
                    // 只作为Buff数量更新通知回调，不触发计数累积
                    buffData.LastIntValue = 0;
                    buffData.RefCounter.Reset(0);
                    return;
                }

                if (GlobalConstant.PrintBattleLog)
                {
                    string target = string.Empty;
                    if (buffData.Config.BuffType == BuffType.ContinuousBuff && buffData.TargetUnit != null)
                    {
                        target = $"连续攻击{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)},";
                    }
                    buffData.BattleField.BattleInfo.AddLog($"{target}累积{cnt}次触发 {SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} : {(buffData.RefCounter.RefCount)}", buffData.Unit.IsEnemy);
                }

                // With AccumulateCount 3, the third stack fires. The counter is either reset to 0,
                // or, with ExceptTrigger, released once with the mark set so the next call resets
                // it.
                if (buffData.RefCounter.RefCount >= cnt)
                {
                    if (buffData.Other.QueryBoolean("ExceptTrigger") == true)
                    {
                        buffData.LastIntValue = 1;
                        buffData.RefCounter.Release();
                    }
                    else
                    {
                        buffData.RefCounter.Reset(0);
                    }

                    if (buffData.Config.Attr == 0)
                    {
                        SelfBuff(buffData, isAdd);
                    }
                    else
                    {
                        EnemyBuff(buffData, isAdd);
                    }
                }
            }
        }

        /// <summary>
        /// Counts consecutive hits on one target: a new target Id resets the counter to 1 and is
        /// kept in LastLongValue before the usual count check runs.
        /// </summary>
        private void ContinuousBuff(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                // 连续攻击计数
                if (buffData.TargetUnit == null)
                {
                    return;
                }

                if (buffData.LastLongValue != buffData.TargetUnit.Id)
                {
                    buffData.RefCounter.Reset(1);
                    buffData.LastLongValue = buffData.TargetUnit.Id;
                }

                AccumulateCountBuff(buffData, isAdd);
            }
        }

        /// <summary>
        /// Sums the unit's LastDamage into LastFixValue and fires once for each full
        /// AccumulateCount of damage.
        /// </summary>
        private void AccumulateDamageBuff(BuffData buffData, bool isAdd)
        {
            // 累积伤害
            if (isAdd)
            {
                int cnt = buffData.Other.QueryFix64("AccumulateCount").int_value;
                if (cnt <= 0)
                {
                    Log.Error($"[{buffData.Config.Id}-{buffData.Config.BuffType}]Buff配置累积数量错误");
                    return;
                }

                // Same marker as the count version: the call after an ExceptTrigger firing clears
                // the sum and the mark without adding damage.
                if (buffData.LastIntValue > 0)
                {
                    // 只作为Buff数量更新通知回调，不触发计数累积
                    buffData.LastIntValue = 0;
                    buffData.LastFixValue = Fix64.zero;
                    return;
                }

                buffData.LastFixValue += buffData.Unit.LastDamage;
                // With AccumulateCount 100 and a sum of 250, the count is 2; without
                // ExceptTrigger, 200 is subtracted and 50 carries over.
                int count = Fix64.Floor(buffData.LastFixValue / cnt).int_value; //允许达到不同伤害数量进一步触发Buff;
                if (GlobalConstant.PrintBattleLog)
                {
                    string target = string.Empty;
                    if (buffData.Config.BuffType == BuffType.ContinuousBuff && buffData.TargetUnit != null)
                    {
                        target = $"连续攻击{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)},";
                    }
                    buffData.BattleField.BattleInfo.AddLog($"{target}累积{cnt}伤害触发 {SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} : {buffData.LastFixValue}, 触发{count}次", buffData.Unit.IsEnemy);
                }

                if (count > 0)
                {
                    if (buffData.Other.QueryBoolean("ExceptTrigger") == true)
                    {
                        // ExceptTrigger keeps the sum and sets the mark, so the next call wipes
                        // the sum instead of the remainder carrying over.
                        buffData.LastIntValue = 1;
                    }
                    else
                    {
                        buffData.LastFixValue -= (count * cnt);
                    }
                    
                    if (buffData.SonBuffData != null)
                    {
                        // V28 从X次触发启动到多层叠加计次Buff
                        if (buffData.SonBuffData.Config.Other.QueryBoolean("AccumulateMultiValue"))
                        {
                            // When the child config asks for AccumulateMultiValue, one SelfBuff or
                            // EnemyBuff call adds count layers at once through OnceCount instead
                            // of looping.
                            buffData.SonBuffData.OnceCount = count; // 设置Buff同时添加的数量
                            if (buffData.Config.Attr == 0)
                            {
                                SelfBuff(buffData, isAdd);
                            }
                            else
                            {
                                EnemyBuff(buffData, isAdd);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < count; i++)
                            {
                                if (buffData.Config.Attr == 0)
                                {
                                    SelfBuff(buffData, isAdd);
                                }
                                else
                                {
                                    EnemyBuff(buffData, isAdd);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tracks HP lost since the last call and fires once for each AccumulateCount percent of
        /// MaxHp lost.
        /// </summary>
        private void AccumulateHpBuff(BuffData buffData, bool isAdd)
        {
            // 累积生命（损失）
            if (isAdd)
            {
                Fix64 ratio = buffData.Other.QueryFix64("AccumulateCount");
                if (ratio <= 0)
                {
                    Log.Error($"[{buffData.Config.Id}-{buffData.Config.BuffType}]Buff配置累积数量错误");
                    return;
                }

                int loseHp = 0;
                // The first call measures loss from MaxHp; later calls measure it from the HP
                // stored last time.
                if (buffData.LastIntValue == 0)
                {
                    loseHp = buffData.Unit.MaxHp - buffData.Unit.Hp;
                }
                else
                {
                    loseHp = buffData.LastIntValue - buffData.Unit.Hp;
                }
               
                // The baseline is updated before the check below, so healing gives no loss but
                // still moves the baseline up.
                buffData.LastIntValue = buffData.Unit.Hp;
                if (loseHp <= 0)
                {
                    return;
                }
              

                buffData.LastFixValue += loseHp;
                // With MaxHp 1000 and ratio 10 the step is 100. A total loss of 250 fires twice
                // and leaves 50 carried over.
                Fix64 validHp = (ratio / Fix64.hundred) * buffData.Unit.MaxHp;
                int count = Fix64.Floor(buffData.LastFixValue / validHp).int_value; //允许达到不同伤害数量进一步触发Buff;
                if (count > 0)
                {
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"累积损失生命值触发{count}次 {SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} : {buffData.LastFixValue}|{validHp}", buffData.Unit.IsEnemy);
                    }
                    buffData.LastFixValue -= (count * validHp);
                    if (buffData.SonBuffData != null)
                    {
                       
                        for (int i = 0; i < count; i++)
                        {
                            if (buffData.Config.Attr == 0)
                            {
                                SelfBuff(buffData, isAdd);
                            }
                            else
                            {
                                EnemyBuff(buffData, isAdd);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Knocks back and applies SonBuffData to living melee enemies that can be knocked back,
        /// but only while the current target is itself a living melee unit.
        /// </summary>
        private void HitBackAndDaze(BuffData buffData, bool isAdd)
        {
            // 震慑 -冲击，必须在外面做触发器
            if (isAdd && buffData.TargetUnit != null)
            {
                if (!buffData.TargetUnit.IsDie && buffData.TargetUnit.UnitData.IsClose)
                {
                    LongArray units = null;
                    // With an area, candidates come from the enemy camp's land site and are
                    // measured from the owner's position; without one, only the current target is
                    // used.
                    if (buffData.Area > 0)
                    {
                        units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.EnemyCamp, SkillSite.Land, buffData.Unit);
                    }
                    else if (buffData.TargetUnit != null)
                    {
                        units = LongArray.Create();
                        units.Add(buffData.TargetUnit.Id);
                    }
                    else
                    {
                        units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.EnemyCamp, SkillSite.Target, buffData.Unit);
                    }
                    
                    if (units == null)
                    {
                        return;
                    }

                    int count = 0;
                    for (int i = 0; i < units.Length; i++)
                    {
                        var proxy = buffData.BattleField.GetUnit(units[i]);
                        if (proxy == null || proxy.IsDie || !proxy.UnitData.IsClose || proxy.UnitData.ResistHitBack)
                        {
                            continue;
                        }

                        var moveComponent = proxy.MoveComponent;
                        if (moveComponent == null || !moveComponent.CanHitBack())
                        {
                            continue;
                        }

                        if (buffData.Area <= 0 || Fix3.Distance2(proxy.Position, buffData.Unit.Position) <= buffData.Area)
                        {
                            // Knockback happens before the child buff is added, and the child is
                            // credited to the buff's own unit.
                            moveComponent.PlayHitBack(buffData.FromUnit?.Id ?? 0);
                            count += AddBuff(buffData.SonBuffData, proxy, buffData.Unit);
                        }
                    }

                    if (count > 0)
                    {
                        buffData.PlayAudio();
                    }
                    units.Dispose();
                    units = null;
                }
            }
        }

        /// <summary>
        /// Keeps a reference count tied to how many same-kind units stand at this site, using a
        /// message key built from this config's Id. The child buff is added or removed as that
        /// count crosses Config.Value.
        /// </summary>
        private void AmountEvent(BuffData buffData, bool isAdd)
        {
            string key = SimpleString.GetString("buff_", buffData.Config.Id, true);
            // Another unit's buff of this id coming (true) or going (false) adds or takes one
            // reference, and the child buff follows the count.
            void AmountChangeCheck(bool added)
            {
                if (added)
                {
                    buffData.RefCounter.Retain();
                }
                else
                {
                    buffData.RefCounter.Release();
                }
                CheckReleaseCondition(buffData);
            }
            // On removal the handler is unsubscribed before the message goes out, so this buff
            // does not react to its own leaving.
            if (!isAdd)
            {
                buffData.Unsubscribe<bool>(key, AmountChangeCheck);

                buffData.BattleField.MsgManager.Publish(key, isAdd);
            }
            else
            {
                // 先广播会开Buff，通知其他事件劫持消耗（本来我想写在AmountChangeCheck里面，但是目标是召唤物，召唤物出生时不会通知召唤者）
                buffData.BattleField.MsgManager.Publish(key, isAdd);
                // Subscribing after the publish keeps this buff from counting its own arrival
                // message.
                buffData.Subscribe<bool>(key, AmountChangeCheck);

                // Each living unit in the enemy camp at the owner's site with the same RefData Id
                // adds one reference. An empty list returns before the release check.
                var units = buffData.BattleField.BattleUnit.GetSiteUnitsByCamp(BattleCamp.Enemy, buffData.Unit.UnitData.Site);
                if (units == null || units.Length <= 0)
                {
                    return;
                }

                for (int i = 0; i < units.Length; i++)
                {
                    var proxy = buffData.BattleField.GetUnit(units[i]);
                    if (proxy != null && !proxy.IsDie && proxy.RefData.Id == buffData.Unit.RefData.Id)
                    {
                        buffData.RefCounter.Retain();
                    }
                }

                CheckReleaseCondition(buffData);
            }
        }

        /// <summary>
        /// Adds the child buff through AddRefBuff once references reach Config.Value, and removes
        /// it when they fall below that value. With Value 3, the third reference adds it and
        /// dropping back to 2 removes it. Nothing happens when the buff has no UnitBuffComponent
        /// parent.
        /// </summary>
        private void CheckReleaseCondition(BuffData buffData)
        {
            if (buffData.GetParent<UnitBuffComponent>() == null) return;
            UnitBuffComponent component = buffData.GetParent<UnitBuffComponent>();
            if (buffData.Config.Value <= buffData.RefCounter.RefCount)
            {
                component.AddRefBuff(buffData.SonBuffData, buffData.Unit);
            }
            else
            {
                if (component.ExistBuff(buffData.SonBuffData.Id))
                {
                    component.RemoveBuff(buffData.SonBuffData.Id);
                }
            }
        }
        #endregion
    }
}
