/*
 * Battle buff handlers, each taking a BuffData and an isAdd flag, where isAdd means the buff is
 * being applied or triggered and false means it is being removed. They share per-buff state on
 * BuffData: LastIntValue serves as a one-shot latch, LastFixValue holds a frame-timer timestamp,
 * and RefCounter holds the stack count. Most handlers read tuning values from Value, DamagePercent
 * and the Other table, then heal, damage, change modifiers, or spawn a child buff through AddBuff
 * or BuffData.Create. Area handlers get pooled unit id arrays from GetUnitBySkillSite and dispose
 * them after use. Event-driven handlers subscribe callbacks that run later.
 */
using System;
using ETModel;
using Log = ETModel.Log;

namespace ETHotfix
{
    /// <summary>
    /// 战斗内BUFF扩展
    /// </summary>
    public partial class BuffHelper : SingleComponent<BuffHelper>
    {
        /// <summary>
        /// 对自己血量进行判断，高于还是低于一定比例
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="isAdd"></param>
        private void SelfHpBoundBuff(BuffData buffData, bool isAdd)
        {
            // Nothing happens without a child buff to toggle and a unit to measure. A threshold of
            // zero or below disables the check entirely.
            if (buffData.SonBuffData != null && buffData.Unit != null)
            {
                var lowLine = buffData.Other.QueryFix64("LowHpLine");
                if (lowLine <= 0)
                {
                    return;
                }
                var self = buffData.Unit;
                var lifeComp = self.LifeComponent;
                if (lifeComp != null)
                {
                    // HpPercent is a fraction, so it is scaled here to the same 0–100 range as
                    // LowHpLine. For example, 0.25 becomes 25.
                    var curHpPercent = lifeComp.HpPercent * 100;
                    var isSatisfy = false;
                    // When isAdd is false, isSatisfy stays false, so a removal call falls through
                    // to the "not satisfied" branch and drops an active child buff. Config.Attr
                    // selects the comparison: 0 means above the line, 9 means exactly on it, and
                    // any other value means below. Example: LowHpLine 30, Attr 1, HP 25% gives 25
                    // < 30, which is satisfied.
                    if (isAdd)
                    {
                        if (buffData.Config.Attr == 0)
                        {
                            isSatisfy = curHpPercent > lowLine;
                        }
                        else if (buffData.Config.Attr == 9)
                        {
                            isSatisfy = curHpPercent == lowLine;
                        }
                        else
                        {
                            isSatisfy = curHpPercent < lowLine;
                        }
                    }
                    if (isSatisfy)
                    {
                        // LastIntValue acts as a latch (0 = child not applied, 1 = applied). The
                        // child is added once when the condition starts holding, not on every
                        // evaluation.
                        if (buffData.LastIntValue <= 0)
                        {
                            // If the Active trigger check fails, the method returns before the
                            // latch is set, so a later evaluation can try again.
                            if (!buffData.CheckTrigger(MethodTriggerType.Active))
                            {
                                return;
                            }

                            // For TriggerSkill children, a flag is set on the unit's BattleData
                            // before AddBuff, so the flag is already in place when the child is
                            // added.
                            if (buffData.SonBuffData.Config.BuffType == BuffType.TriggerSkill)
                            {
                                buffData.Unit.BattleData.SetBoolean("TriggerSkillAdd",true);
                            }

                            if (GlobalConstant.PrintBattleLog)
                            {
                                buffData.BattleField.BattleInfo.AddLog(
                                    $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}] " +
                                    $"血量满足[{lowLine.Format(4)}%]: 当前比例{curHpPercent.Format(4)}%, 添加Buff", buffData.Unit.IsEnemy);
                            }
                            AddBuff(buffData.SonBuffData, buffData.Unit,buffData.Unit);
                            // Setting the latch after AddBuff prevents stacking duplicate child
                            // buffs while HP stays on the satisfied side.
                            buffData.LastIntValue = 1;
                        }
                    }
                    else
                    {
                        if (buffData.LastIntValue > 0)
                        {
                            var result = false;
                            // A TriggerSkill child is not removed. Instead, the flag is cleared
                            // and AddBuff is called again with the flag false. Other child types
                            // are removed only if the unit's BuffComponent currently holds them.
                            if (buffData.SonBuffData.Config.BuffType ==BuffType.TriggerSkill)
                            {
                                buffData.Unit.BattleData.SetBoolean("TriggerSkillAdd",false);
                                AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                                result = true;
                            }
                            else if (self.BuffComponent != null && self.BuffComponent.ExistBuff(buffData.SonBuffData.Id))
                            {
                                self.BuffComponent.RemoveBuff(buffData.SonBuffData.Id);
                                result = true;
                            }
                            if (result)
                            {
                                if (GlobalConstant.PrintBattleLog)
                                {
                                    buffData.BattleField.BattleInfo.AddLog(
                                        $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}] " +
                                        $"血量不满足[{lowLine.Format(4)}%]: 当前比例{curHpPercent.Format(4)}, 移除Buff", buffData.Unit.IsEnemy);
                                }
                            }
                            // The latch is cleared whether or not anything was removed, so the
                            // next time the condition holds, the child is added again.
                            buffData.LastIntValue = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 召唤师自身血量判断，高于还是低于一定比例
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="isAdd"></param>
        private void SummonerHpBoundBuff(BuffData buffData, bool isAdd)
        {
            if (buffData.SonBuffData != null && buffData.Unit != null)
            {
                // Same threshold rules as SelfHpBoundBuff, but the HP measured is the master
                // unit's (found by MasterID), while the child buff goes on this unit.
                var lowLine = buffData.Other.QueryFix64("LowHpLine");
                if (lowLine <= 0)
                {
                    return;
                }
                var self = buffData.Unit;
                var bc = self.BuffComponent;
                // A dead unit or a unit with MasterID 0 has no summoner to watch, so evaluation
                // stops here.
                if (self.IsDie || buffData.Unit.UnitData.MasterID == 0)
                {
                    return;
                }
                // If the master is not found on the battlefield, lifeComp is null and nothing
                // changes, not even the latch.
                var summoner = buffData.BattleField.GetUnit(buffData.Unit.UnitData.MasterID);
                var lifeComp = summoner?.LifeComponent;
                if (lifeComp != null && bc != null)
                {
                    // The Attr comparisons and the isAdd-false behaviour match SelfHpBoundBuff.
                    // Only the source of HpPercent differs.
                    var curHpPercent = lifeComp.HpPercent * 100;
                    var isSatisfy = false;
                    if (isAdd)
                    {
                        if (buffData.Config.Attr == 0)
                        {
                            isSatisfy = curHpPercent > lowLine;
                        }
                        else if (buffData.Config.Attr == 9)
                        {
                            isSatisfy = curHpPercent == lowLine;
                        }
                        else
                        {
                            isSatisfy = curHpPercent < lowLine;
                        }
                    }
                    if (isSatisfy)
                    {
                        if (buffData.LastIntValue <= 0)
                        {
                            // Unlike the self version, there is no Active trigger gate or
                            // TriggerSkill special case. The child is added directly and latched.
                            AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                            buffData.LastIntValue = 1;
                            if (GlobalConstant.PrintBattleLog)
                            {
                                summoner.BattleField.BattleInfo.AddLog(
                                    $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(summoner.UnitId)}] " +
                                    $"血量满足[{lowLine.Format(4)}%]: 当前比例{curHpPercent.Format(4)}%, 添加Buff", summoner.IsEnemy);
                            }
                        }
                    }
                    else
                    {
                        // Removal only calls RemoveBuff when the child is present, but it clears
                        // the latch in either case.
                        if (buffData.LastIntValue > 0)
                        {
                            if (bc.ExistBuff(buffData.SonBuffData.Id))
                            {
                                bc.RemoveBuff(buffData.SonBuffData.Id);
                                if (GlobalConstant.PrintBattleLog)
                                {
                                    summoner.BattleField.BattleInfo.AddLog(
                                        $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(summoner.UnitId)}] " +
                                        $"血量不满足[{lowLine.Format(4)}%]: 当前比例{curHpPercent.Format(4)}, 移除Buff", summoner.IsEnemy);
                                }
                            }
                            buffData.LastIntValue = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 时空回归
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="isAdd"></param>
        private void TimeBack(BuffData buffData, bool isAdd)
        {
            // Only the apply path does anything. Removal is a no-op.
            if (buffData.Unit != null && isAdd)
            {
                var lifeComponent = buffData.Unit.LifeComponent;
                if (lifeComponent == null)
                {
                    return;
                }
                // Value is a percentage threshold compared against the fractional HpPercent. For
                // example, Value 20 fires only at 20% HP or less.
                if (lifeComponent.HpPercent > buffData.Value.flt_value / 100f)
                {
                    return;
                }
                // LastIntValue makes the heal fire at most once per BuffData, even if the check
                // runs again before disposal.
                if (buffData.LastIntValue > 0)
                {
                    return;
                }
                buffData.LastIntValue = 1;
                // The heal raises current HP to DamagePercent% of UnitData.Hp. Example: Hp 10000,
                // DamagePercent 60, CurHp 1500 gives 10000*60/100 - 1500 = 4500. The cast
                // truncates toward zero.
                var cureValue = (int)(buffData.Unit.UnitData.Hp * buffData.DamagePercent.flt_value / 100 - lifeComponent.CurHp);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog("时空回流治愈 : " + cureValue, buffData.Unit.IsEnemy);
                }
                lifeComponent.DoCure(cureValue, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                // The buff disposes itself right after the heal, so it cannot trigger again.
                buffData.Dispose();
            }
        }

        /// <summary>
        /// 添加主人身上的BUFF
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="isAdd"></param>
        private void FromTopBuff(BuffData buffData, bool isAdd)
        {
            // Works only when applying and only with a child buff configured. It resolves which
            // unit is passed first to AddBuff.
            if (isAdd && buffData.SonBuffData != null)
            {
                var fromUnit = buffData.FromUnit;
                long masterId = 0;
                // If the source unit has a master, the master is used. If there is no source, or
                // the source is a castle, the buffed unit's own master is used instead. Otherwise
                // the original source stays.
                if (fromUnit != null && fromUnit.MasterID > 0)
                {
                    masterId = fromUnit.MasterID;
                }
                else if (fromUnit == null || fromUnit.IsCastle)
                {
                    if (buffData.Unit.MasterID > 0)
                    {
                        masterId = buffData.Unit.MasterID;
                    }
                }
                if (masterId > 0)
                {
                    // When no master id is resolved, fromUnit stays the original source, which may
                    // be null. The null check below then skips AddBuff.
                    fromUnit = buffData.BattleField.GetUnit(masterId);
                }
                if (fromUnit != null && !fromUnit.IsDie)
                {
                    AddBuff(buffData.SonBuffData, fromUnit, buffData.Unit);
                }
            }
        }

        /// <summary>
        /// Adds or withdraws a damage-taken percentage modifier on the buffed unit, scaled by stack
        /// count. It halves the modifier for bosses and offsets it by the source's
        /// MarinShellDefedDeeper value.
        /// </summary>
        private void DamageDeepEx(BuffData buffData, bool isAdd)
        {
            // Both the buffed unit and the source must be alive, for removal as well as for
            // addition.
            if (buffData.Unit == null || buffData.Unit.IsDie || buffData.FromUnit == null || buffData.FromUnit.IsDie)
            {
                return;
            }
            var added = 1;
            if (!isAdd)
            {
                // On removal, the amount undone is the full stack count for reusable buffs
                // (RefCounter.RefCount) or the single-application count otherwise. On add it is
                // OnceCount.
                added = buffData.IsReuse ? -buffData.RefCounter.RefCount : -buffData.OnceCount;
            }
            else
            {
                added = buffData.OnceCount;
            }
            // Example: Value 10, OnceCount 2 gives 20. For a boss, 10. With counter 3 on add, 7,
            // passed as 0.07. Removing with RefCount 2 gives -20, then -10, then +3 = -7, which
            // cancels exactly.
            var percent = buffData.Value * added;
            if (buffData.Unit.IsBoss)
            {
                percent = percent / 2f;
            }
            // The source's MarinShellDefedDeeper value is subtracted on add and added back on remove. Add
            // and remove therefore stay symmetric only while that value is unchanged.
            var counter = buffData.FromUnit.UnitData.GetBuffValue(BufferEffect.MarinShellDefedDeeper);
            if (counter > 0)
            {
                if (isAdd)
                {
                    percent -= counter;
                }
                else
                {
                    percent += counter;
                }
            }
            buffData.Unit.BattleUnitData.UpdateBuff(BufferEffect.DamageModPercent, percent / 100f);
        }

        private void Dedicate(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                // A source at 1 HP or less has nothing to give, so the buff does nothing.
                if (buffData.Unit == null || buffData.FromUnit == null || buffData.FromUnit.IsDie || buffData.FromUnit.Hp<= 1)
                {
                    return;
                }
                // Converts part of the source's current HP into a shield on the buffed unit.
                // Example: source Hp 1000, Value 30 gives a valuePercent of 0.3 and a shield of
                // 300.
                var valuePercent = buffData.Value / Fix64.hundred;
                var shieldValue = (buffData.FromUnit.Hp * valuePercent).int_value;
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog(
                        $"科学献身 : [血量:{buffData.FromUnit.Hp}] * [转换比例:{valuePercent.Format(4)}]" +
                        $"] = [护盾值:{shieldValue}]", buffData.Unit.IsEnemy);
                }
                // The source's HP is fixed at 1 after the shield value is computed from the
                // pre-sacrifice HP. Reversing these steps would base the shield on 1 HP.
                buffData.FromUnit.LifeComponent?.FixHp(1,false,true);
                UpdateShield(buffData, true, shieldValue);
                // MaxCount is passed to RemoveBuff as a buff id here, so the configured MaxCount
                // of this buff names another buff to strip from the target.
                buffData.Unit?.BuffComponent?.RemoveBuff(buffData.MaxCount);
            }
            else
            {
                // On removal, part of whatever shield is left is returned as healing. Example:
                // remaining shield 200, DamagePercent 50 gives a cure of 100. The source is passed
                // to DoCure only when its UnitData still exists.
                if (buffData.DamagePercent > Fix64.zero && buffData.Unit != null)
                {
                    var sourceUnit = buffData.FromUnit?.UnitData != null ? buffData.FromUnit : null;
                    var leftDamage = buffData.Unit.UnitData.Shield.GetShield(buffData.Id);
                    var cure = (buffData.DamagePercent /100 * leftDamage).int_value;
                    buffData.Unit.LifeComponent?.DoCure(cure, sourceUnit, "None", false, buffData.GetSkillKind());
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog(
                            $"科学献身护盾回血 : [回血:{cure}] = [剩余伤害:{leftDamage}] x [护盾加成:{buffData.DamagePercent}%]",
                            buffData.Unit.IsEnemy);
                    }
                }
                // The shield is withdrawn after the leftover amount has been read. Removing it
                // first would leave nothing to convert into healing.
                UpdateShield(buffData, false);
            }
        }

        /// <summary>
        /// Heals a percentage of max HP each time the buff is applied. Example: MaxHp 5000, Value 4
        /// gives 5000/100*4 = 200. The log also records the amount DoCure reports as actually
        /// healed.
        /// </summary>
        public static void CritCure(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            if (isAdd)
            {
                var cure = (buffData.Unit.MaxHp / Fix64.hundred * buffData.Value).int_value;
                var real = buffData.Unit.LifeComponent.DoCure(cure, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog(
                        $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}暴击回血 : {cure} = {buffData.Unit.MaxHp} * {(buffData.Value / Fix64.hundred).Format(4)}, 实际回血{real}",
                        buffData.Unit.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Value acts as a healing pool that is drawn down across applications. When it reaches
        /// zero or below, the buff disposes itself.
        /// </summary>
        private void OverCure(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            if (buffData.Value <= 0)
            {
                buffData.Dispose();
                return;
            }
            if (isAdd)
            {
                var cure = buffData.Value.int_value;
                // Only the part GetRealCure reports as effective is applied, and the rest stays in
                // the pool. Example: pool 500, real 120 heals 120 and leaves Value 380.
                var real = buffData.Unit.LifeComponent.GetRealCure(cure, buffData.FromUnit, "None");
                cure -= real;
                buffData.Value = Fix64.New(cure);
                buffData.Unit.LifeComponent.DoCure(real, buffData.FromUnit, "None", true, buffData.GetSkillKind());
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog(
                        $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}过量治疗回血 : {cure}, 实际回血{real}",
                        buffData.Unit.IsEnemy);
                }
                if (cure <= 0)
                {
                    buffData.Dispose();
                }
            }
        }

        /// <summary>
        /// Damages every living enemy inside the buff's Area around the buffed unit, facing its
        /// Forward direction, at DamagePercent% of the unit's computed damage. It runs the same way
        /// for add and remove.
        /// </summary>
        private void AreaDamage(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.EnemyCamp, SkillSite.All, buffData.Unit);
            if (units == null)
            {
                return;
            }
            for (int i = 0; i < units.Length; i++)
            {
                var tmpUnit = buffData.BattleField.GetUnit(units[i]);
                if (tmpUnit == null || tmpUnit.IsDie)
                {
                    continue;
                }
                // The buffed unit is re-checked on each pass, so the loop stops as soon as it is
                // null or dead.
                if (buffData.Unit == null || buffData.Unit.IsDie)
                {
                    break;
                }
                if (SingleComponent<SkillHelper>.Instance.CheckInUnitArea(SkillScope.Area, buffData.Area,
                        tmpUnit.Position, buffData.Unit, buffData.Unit.Forward))
                {
                    var dmg = buffData.Unit.GetDamage(tmpUnit.Id, buffData.DamagePercent / Fix64.hundred);
                    tmpUnit.Damage(dmg, false, buffData.Unit.Id);
                }
            }
            buffData.PlayAudio();
            // The pooled id array is disposed after the loop and the local is cleared. Any early
            // return above happens before this point or when the array is null.
            units.Dispose();
            units = null;
        }

        private void AtkHpDamage(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.TargetUnit != null && buffData.TargetUnit.LifeComponent != null && !buffData.TargetUnit.IsDie)
            {
                // Damage is a percentage of the target's current HP. Example: CurHp 2000,
                // DamagePercent 5 gives 100.
                var curHp = buffData.TargetUnit.LifeComponent.CurHp;
                var dmg = (curHp * buffData.DamagePercent / Fix64.hundred).int_value;
                buffData.TargetUnit.Damage(dmg, false, buffData.Unit.Id);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog(
                        $"附带当前生命百分比伤害: {dmg} = {curHp} * {(buffData.DamagePercent / Fix64.hundred).Format(4)}",
                        buffData.Unit.IsEnemy, true);
                }
                // When stacks reach MaxCount (and MaxCount is above 1), LastFixValue records the
                // current fixed frame time. In every other case it is reset to 0.
                if (buffData.MaxCount > 1 && buffData.RefCounter.RefCount >= buffData.MaxCount)
                {
                    //计时器
                    buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime;
                }
                else
                {
                    buffData.LastFixValue = 0;
                }
            }
        }

        private void AtkDownMainCD(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
            {
                // Nothing changes on the main skill until the stack count reaches MaxCount. Below
                // that, LastFixValue is cleared.
                if (buffData.RefCounter.RefCount >= buffData.MaxCount)
                {
                    var mainSkill = buffData.Unit.SkillComponent?.MainSkill;
                    // If there is no main skill, or it is already off cooldown, or it is
                    // releasing, the stored stacks are released without shortening anything.
                    if (mainSkill == null || mainSkill.PassTime >= mainSkill.CoolTime || mainSkill.IsRelease)
                    {
                        buffData.RefCounter.Release();
                        return;
                    }
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog(
                            $"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}"
                            + $" 普攻[{buffData.RefCounter.RefCount}/{buffData.MaxCount}]减少主技能[{buffData.Value}]秒", buffData.Unit.IsEnemy);
                    }
                    // The cooldown is shortened by advancing PassTime. Example: CoolTime 10,
                    // PassTime 4, Value 2 sets PassTime to 6.
                    mainSkill.ResetTime(mainSkill.PassTime + buffData.Value);
                    // With a CheckTime configured, the trigger time is stored in LastFixValue and
                    // the stacks are kept. Without one, the counter is reset to 0 so stacking
                    // starts over.
                    if (buffData.Config.CheckTime > 0)
                    {
                        buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime;
                    }
                    else
                    {
                        buffData.RefCounter.Reset(0);
                    }
                }
                else
                {
                    buffData.LastFixValue = 0;
                }
            }
        }

        private void AtkExtDamage(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.TargetUnit != null && !buffData.TargetUnit.IsDie)
            {
                // Extra damage is a percentage of the hit's Damage, truncated. Example: Damage
                // 350, DamagePercent 20 gives 70.
                buffData.TargetUnit.Damage((int)(buffData.Damage * buffData.DamagePercent.flt_value / 100), false, buffData.Unit.Id);
            }
        }

        private void Invincible(BuffData buffData, bool isAdd)
        {
            // Acts only when the buff ends on a living unit.
            if (buffData.Unit != null && !buffData.Unit.IsDie && !isAdd)
            {
                // Example: MaxHp 4000, DamagePercent 25 heals 1000. Then the buff id in
                // Other["Buff"] is applied to the unit, with the unit as source.
                if (buffData.DamagePercent > 0)
                {
                    buffData.Unit.LifeComponent.DoCure((buffData.DamagePercent / 100f * buffData.Unit.LifeComponent.MaxHp).int_value, buffData.FromUnit, "None", false, buffData.GetSkillKind());
                }
                var buffId = buffData.Other.QueryInt("Buff");
                buffData.Unit.BuffComponent.AddBuff(buffId, buffData.Unit);
            }
        }

        private void RidiculeDamage(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.TargetUnit != null && !buffData.TargetUnit.IsDie)
            {
                // Extra damage applies only when the target's fight-distance record has a forced
                // target equal to Value's integer, so Value holds a unit id to compare against.
                var data = buffData.BattleField.FightComponent.GetFightDistance(buffData.TargetUnit.Id);
                if (data != null && data.ForceTargetId == buffData.Value.int_value)
                {
                    buffData.TargetUnit.Damage((int)(buffData.Damage * buffData.DamagePercent.flt_value / 100), false, buffData.Unit.Id);
                }
            }
        }

        private void WarCritStrengthen(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // The follow-up buff exists only while the source has a positive
                // WarlordCritRateLessHurt value, and its Value is that amount multiplied by 100.
                var strength = buffData.FromUnit.UnitData.GetBuffValue(BufferEffect.WarlordCritRateLessHurt);
                if (strength > 0)
                {
                    var buffId = buffData.Other.QueryInt("Buff");
                    var newBuff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), buffData.Unit.BuffComponent);
                    newBuff.SetUnit(buffData.Unit, buffData.TargetUnit);
                    newBuff.Value = strength * 100;
                    // isAdd is always true at this point, so the new buff is added with true,
                    // unlike ArchorHurtDeep, which passes false.
                    buffData.Unit.BuffComponent.AddBuff(newBuff, isAdd);
                }
            }
        }

        private void ArchorHurtDeep(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Like WarCritStrengthen, but it reads CancerHurtPlus and copies this buff's
                // LastTime to the new buff, so both last the same length.
                var strength = buffData.FromUnit.UnitData.GetBuffValue(BufferEffect.CancerHurtPlus);
                if (strength > 0)
                {
                    var buffId = buffData.Other.QueryInt("Buff");
                    var newBuff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), buffData.Unit.BuffComponent);
                    newBuff.SetUnit(buffData.Unit, buffData.TargetUnit);
                    newBuff.LastTime = buffData.LastTime;
                    newBuff.Value = strength * 100;
                    buffData.Unit.BuffComponent.AddBuff(newBuff, false);
                }
            }
        }

        private void LeaderSkillCDUp(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Only units whose UnitData.IsCharger is set receive the configured buff.
                if (!buffData.Unit.UnitData.IsCharger){
                    return;
                }
                var buffId = buffData.Other.QueryInt("Buff");
                buffData.Unit.BuffComponent.AddBuff(buffId, buffData.Unit);
            }
        }

        private void VolumeMonster(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Bosses and non-monster units are excluded.
                if (buffData.Unit.IsBoss || !buffData.Unit.UnitData.IsMonster)
                {
                    return;
                }
                // AddCanSelect is paired with ReleaseCanSelect in the delayed callback, and the AI
                // override is turned on now and off there. The unit is then force-killed with the
                // source's id.
                buffData.Unit.RefreshCustomeAI(true);
                buffData.Unit.AddCanSelect();
                // The callback reads buffData.Unit and buffData.FromUnit only when it runs, so it
                // uses whatever those fields hold at that time.
                buffData.Unit.BattleField.FrameTimer.Delay(2000, delegate {
                    buffData.Unit.ReleaseCanSelect();
                    buffData.Unit.RefreshCustomeAI(false);
                    buffData.Unit.ForceDead(buffData.FromUnit.Id,9999999);
                });
            }
        }
        
        private void AtkComponentAtkUp(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Finds units at the Comp site of the source's own camp and schedules the
                // configured buff on each attack component after the config's DelayTime.
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.BattleCamp, SkillSite.Comp, buffData.FromUnit);
                var buffId = buffData.Other.QueryInt("Buff");
                var newBuff = UnitBuffConfigCategory.Instance.Get(buffId);
                for (int i = 0; i < units.Length; i++)
                {
                    // unit is declared inside the loop, so each delayed callback captures its own
                    // unit rather than the last one.
                    var unit = buffData.BattleField.GetUnit(units[i]);
                    if (unit != null && unit.UnitData.IsAttackComp)
                    {
                        buffData.Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(newBuff.DelayTime), delegate
                        {
                            // The unit may die or lose its BuffComponent during the delay, so it
                            // is checked again when the timer fires.
                            if (unit.IsDie || unit.BuffComponent == null)
                            {
                                return;
                            }
                            unit.BuffComponent.AddBuff(buffId, buffData.Unit);
                        });
                    }
                }
                // The id array is disposed right after scheduling. The callbacks hold unit
                // references, not the array, so they still work.
                units.Dispose();
                units = null;
            }
        }

        private void ShareAttack(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // A percentage of the buffed unit's attack is split evenly among the Guard-site
                // units of the source's camp that are living summoners. Example: Attack 600, Value
                // 50 gives 300, and with 3 summoners each receives 100.
                var value = buffData.Unit.UnitData.Attack * buffData.Value / 100;
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.BattleCamp, SkillSite.Guard, buffData.FromUnit);
                var changed = false;
                for (int i = 0; i < units.Length; i++)
                {
                    var unit = buffData.BattleField.GetUnit(units[i]);
                    if (unit == null || unit.IsDie || unit.UnitData.UnitJob != UnitJob.Summoner)
                    {
                        // Non-qualifying entries are set to 0, and Refresh is called only when at
                        // least one entry changed, before Length is used as the divisor.
                        units[i] = 0;
                        changed = true;
                    }
                }
                if (changed)
                {
                    units.Refresh();
                }
                // With no qualifying units, nothing is divided, so division by zero cannot happen.
                if (units.Length > 0)
                {
                    var atk = (value / units.Length).int_value;
                    for (int i = 0; i < units.Length; i++)
                    {
                        // The share is written to the "Atn" attribute of a group keyed by the
                        // Battle attribute type and this BuffId.
                        buffData.BattleField.GetUnit(units[i]).UnitData.Groups.Refresh(AttrType.BuildKey(AttributeType.Battle, buffData.BuffId), group => group.AddAttr("Atn", (Fix64)atk));
                    }
                }
                
                units.Dispose();
                units = null;
            }
        }

        private void AllSkillCDDesc(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // This handler has an effect only in Ladder battles.
                if (buffData.BattleType != BattleType.Ladder)
                {
                    return;
                }
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.EnemyCamp, SkillSite.Hero, buffData.FromUnit);
                for (int i = 0; i < units.Length; i++)
                {
                    var tmpUnit = buffData.BattleField.GetUnit(units[i]);
                    if (tmpUnit == null || tmpUnit.IsDie)
                    {
                        continue;
                    }
                    if (tmpUnit.SkillComponent == null || !tmpUnit.SkillComponent.ExistActive)
                    {
                        continue;
                    }
                    // Config.Value is added to each living enemy hero's main skill BaseSkillCD,
                    // and only for heroes whose SkillComponent has an active skill. Log.Error
                    // records each change.
                    var cd = tmpUnit.SkillComponent.MainSkill.BaseSkillCD;
                    cd = cd + buffData.Config.Value;
                    tmpUnit.SkillComponent.MainSkill.BaseSkillCD = cd;
                    Log.Error($"增加单位冷却时间：{tmpUnit.SkillComponent.MainSkill.Config.Id}--{tmpUnit.SkillComponent.MainSkill.BaseSkillCD}");
                }
                units.Dispose();
                units = null;
            }
        }
        
        private void ControlSummoner(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Subscribes to the source castle's "SummonUnit" event. Each summon id it reports
                // goes to ControlSummoner_SommonUnit.
                var castle = buffData.FromUnit.Castle;
                castle.Subscribe<long>("SummonUnit", (id) => { ControlSummoner_SommonUnit(castle, id); });
            }
        }

        private void ControlSummoner_SommonUnit(SubUnit castle,long id)
        {
            
            var summonUnit = castle.BattleField.GetUnit(id);
            // Summons that are missing, disposed or dead are ignored, as are summons from the
            // castle's own camp.
            if (summonUnit == null || summonUnit.IsDisposed || summonUnit.IsDie)
            {
                return;
            }

            if (summonUnit.UnitData.RealCamp == castle.UnitData.RealCamp)
            {
                return;
            }

            // The castle's ControlSummoner buff value stores a unit id. While it is 1 or less, the
            // first enemy summon seen is recorded, and the value is read back.
            var controlId = castle.UnitData.GetBuffValue(BufferEffect.ControlSummoner);
            
            //记录全局操控的单位
            if (controlId.int_value <= 1)
            {
                castle.BattleUnitData.UpdateBuff(BufferEffect.ControlSummoner, summonUnit.UnitId, true);
                controlId = castle.BattleUnitData.GetBuffValue(BufferEffect.ControlSummoner);
                Log.Error($"记录全局操控单位：{controlId.int_value}");
            }

            // A summon is made a mutiny unit under the castle only when its UnitId matches the
            // recorded id, including the summon that was just recorded.
            if (summonUnit.UnitId == controlId.int_value)
            {
                castle.BattleField.BattleUnit.SetMutinyUnit(id, 9999, castle.Id);
                Log.Error("设置倒戈单位："+SingleComponent<UnitHelper>.Instance.GetName(castle.UnitId));
            }
        }

        /// <summary>
        /// 给所有敌人添加Buff(比如眩晕)
        /// </summary>
        /// <param name="buffData"></param>
        /// <param name="isAdd"></param>
        private void LionDazy(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.FromUnit != null && buffData.Unit != null)
            {
                // Applies the configured buff to every enemy of the source, skipping castles and
                // armor units. Heroes are always included, and other units only when Site is not
                // 2.
                var units = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.FromUnit.UnitData.EnemyCamp, SkillSite.All, buffData.FromUnit);
                var buffId = buffData.Other.QueryInt("Buff");
                for (int i = 0; i < units.Length; i++)
                {
                    var unit = buffData.BattleField.GetUnit(units[i]);
                    if (unit == null || unit.IsCastle || unit.UnitData.IsArmor)
                    {
                        continue;
                    }

                    if (unit.RefData.IsHero || unit.UnitData.Site != 2)
                    {
                        var buff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), this);
                        // The new buff's duration comes from this buff's Value. The new buff is
                        // placed on the enemy with buffData.Unit as its source.
                        buff.LastTime = buffData.Value;
                        buff.SetUnit(unit, buffData.Unit);
                        unit.BuffComponent.AddBuff(buff, true);
                    }
                }
                units.Dispose();
                units = null;
            }
        }

        private void SummonDie(BuffData buffData, bool isAdd)
        {
            // LastIntValue ensures the "UnitDie" subscription is made only once per BuffData, even
            // if this handler runs again.
            if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie && buffData.LastIntValue == 0)
            {
                buffData.LastIntValue = 1;
                buffData.Subscribe<long>("UnitDie", delegate(long id) {
                    // The callback outlives this call, so it first bails out if the buff was
                    // disposed or its unit is gone or dead.
                    if (buffData.IsDisposed || buffData.Unit == null || buffData.Unit.IsDie)
                    {
                        return;
                    }
                    var unit = buffData.BattleField.GetUnit(id);
                    // Reacts only to the death of a summon in the buffed unit's own camp.
                    if (unit != null && unit.IsDie && unit.UnitData.IsSummon && buffData.Unit.UnitData.RealCamp == unit.UnitData.RealCamp)
                    {
                        var units = unit.BattleField?.BattleUnit?.GetUnitsByCamp(unit.UnitData.RealCamp);
                        units?.Foreach(
                            delegate(int site, LongArray unitIds)
                            {
                                if (unitIds != null && unitIds.Length > 0)
                                {
                                    for (int i = 0, j = unitIds.Length; i < j; i++)
                                    {
                                        var sumUnit = buffData.BattleField.GetUnit(unitIds[i]);
                                        if (sumUnit != null && !sumUnit.IsDisposed && !sumUnit.IsDie && sumUnit.UnitData.IsSummon)
                                        {
                                            // Every living summon in that camp whose master is the
                                            // buffed unit receives the buff id stored in Value.
                                            var summoner = buffData.BattleField?.GetUnit(sumUnit.MasterID);
                                            if (summoner != null && summoner.Id == buffData.Unit.Id)
                                            {
                                                var buffId = buffData.Value.int_value;
                                                AddBuff(buffId, sumUnit);
                                            }
                                        }
                                    }
                                }
                            });
                        if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
                        {
                            Log.Info($"[{SingleComponent<UnitHelper>.Instance.GetName(buffData.Unit.UnitData.RefData.Id)}] 收到死亡召唤物增强");
                        }
                    }

                });
            }
        }

        private void GuardianFloorHp(BuffData buffData, bool isAdd)
        {
            if (isAdd)
            {
                if (buffData.Unit == null || buffData.Unit.IsDisposed || buffData.Unit.IsDie)
                {
                    return;
                }
                // Applies the configured buff to every living hero on the same floor of the unit's
                // team, including the unit itself if it is a hero.
                var units = buffData.Unit.TeamData.GetFloorUnits(buffData.Unit.UnitData.Floor);
                if (units != null && units.Count > 0)
                {
                    foreach (var id in units)
                    {
                        var unit = buffData.BattleField.GetUnit(id);
                        if (unit != null && !unit.IsDisposed && !unit.IsDie && unit.UnitData.IsHero)
                        {
                            var buffId = buffData.Other.QueryInt("Buff");
                            AddBuff(buffId, unit);
                        }
                    }
                }
            }
        }
    }
}
