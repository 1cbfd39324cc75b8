/*
 * Buff effect handlers on the BuffHelper singleton, each taking a BuffData plus an isAdd flag that
 * says whether the buff is being applied (or ticked) or taken off. Most read the owner (Unit), the
 * source (FromUnit or TargetUnit) and configured numbers (Value, DamagePercent, Other) and then
 * change stats, deal damage, spread buffs or fire skills. Unit lists from GetUnitBySkillSite are
 * pooled objects that each handler disposes once it has finished with them. Stat changes are
 * undone either by passing a negated amount on removal or by zeroing the PropertyValue kept in
 * LastPropertyValue. The HP-threshold handlers keep their progress between calls in LastIntValue
 * or LastFixValue.
 */
using System;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public partial class BuffHelper : SingleComponent<BuffHelper>
    {
        /// <summary>
        /// Gives every living same-type unit of the owner's camp an attack-percent bonus that grows
        /// with how many of them are on the field, and swaps their motions to the alternate set
        /// while any bonus applies. Example: Value 10, MaxCount 3, Area 0, three units found:
        /// perValue 0.1, atkMax 0.3, self = min(0.1 × (3 − 1), 0.3) = 0.2 for each unit.
        /// </summary>
        private void SameUnitDamage(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit != null)
            {
                int stackNum = buffData.OnceCount; //同类型叠加最大层数按一层算
                Fix64 perValue = buffData.Value / 100f;

                // The team's per-UnitId count goes up by one on add and down by one on removal,
                // and this happens before the same-type lookup.
                int battleDeta = isAdd ? 1 : -1;
                buffData.Unit.TeamData.BattleData.AddUnitNum(buffData.Unit.UnitId, battleDeta);
                var single = buffData.BattleField.BattleUnit.GetUnitBySkillSite(
                    buffData.Unit.UnitData.RealCamp, SkillSite.AllSameUnit, buffData.Unit);
                if (single == null)
                {
                    return;
                }

                // The bonus is capped at MaxCount steps of perValue, however many units are
                // present.
                Fix64 atkMax = buffData.MaxCount * perValue;
                // With Area at zero or below the owner does not count toward its own bonus, so one
                // less unit is counted; with Area above zero every listed unit counts.
                int noHelp = buffData.Area <= 0 ? 1 : 0;
                Fix64 self = Fix64.Min(perValue * (single.Count - noHelp), atkMax);

                // Setting and clearing both use this key, so the clear branch removes exactly the
                // group written by the set branch.
                long key = AttrType.BuildKey(101, buffData.BuffId);
                for (int i = 0; i < single.Count; i++)
                {
                    var unit = buffData.BattleField.GetUnit(single[i]);
                    if (unit == null || unit.IsDie)
                    {
                        continue;
                    }

                    // This branch runs when no other unit contributes (for example a lone unit
                    // with Area at zero or below). It restores the default motions and removes the
                    // bonus group.
                    if (single.Count <= noHelp)
                    {
                        unit.UnitData.BattleData.SetOther("Motion_Attack", string.Empty);
                        unit.UnitData.BattleData.SetOther("Motion_Move", string.Empty);
                        unit.UnitData.BattleData.SetOther("Motion_Idle", string.Empty);
                        unit.UnitData.Groups.Clear(key);
                    }
                    else
                    {
                        unit.UnitData.BattleData.SetOther("Motion_Attack", "Attack2");
                        unit.UnitData.BattleData.SetOther("Motion_Move", "Move2");
                        unit.UnitData.BattleData.SetOther("Motion_Idle", "Idle2");
                        AttrGroup group = unit.UnitData.Groups.GetGroup(key);
                        // The bonus is written with SetAttr and recomputed from the current count
                        // on every call, unlike the AddAttr used by the summon handlers.
                        group.SetAttr("AtkPercent", self);
                    }
                }

                single.Dispose();
            }
        }

        /// <summary>
        /// Gives SonBuffData to every living same-type unit of the owner's camp on add, and removes
        /// it from them on removal. An optional minimum unit count is read from LowHpLine.
        /// </summary>
        private void SameUnitBuff(BuffData buffData, bool isAdd)
        {
            if (buffData.SonBuffData == null)
            {
                return;
            }

            // The LowHpLine value is used here as a unit count, not as a health percentage. When
            // it is zero there is no minimum, and a removal call does nothing.
            int lowLimit = buffData.Other.QueryFix64("LowHpLine").int_value;
            if (lowLimit == 0 && !isAdd)
            {
                return;
            }
            
            var single = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.RealCamp,
                SkillSite.AllSameUnit, buffData.Unit);
            if (single == null)
            {
                return;
            }

            if (lowLimit > 0)
            {
                // With a minimum of 3: an add with only 2 units present does nothing; a removal
                // with 3 or more still present does nothing, and a removal with 2 left strips the
                // child buff. The list is disposed on this early exit as well.
                if ((isAdd && single.Count < lowLimit) || (!isAdd && single.Count >= lowLimit))
                {
                    single.Dispose();
                    return;
                }
            }

            int addNum = 0;
            for (int i = 0; i < single.Length; i++)
            {
                var unit = buffData.BattleField.GetUnit(single[i], true);
                if (unit == null || unit.IsDie)
                {
                    continue;
                }

                if (isAdd)
                {
                    // The Area limit applies only when adding. Removal reaches every living
                    // same-type unit, wherever it stands.
                    if (buffData.Area > 0)
                    {
                        if (Fix3.Distance2(unit.Position, buffData.Unit.Position) > buffData.Area)
                        {
                            continue;
                        }
                    }
                    // AddBuff's return values are summed so the sound plays only once, and only if
                    // at least one unit actually received the buff.
                    addNum += AddBuff(buffData.SonBuffData, unit, buffData.Unit);
                }
                else
                {
                    unit.BuffComponent.RemoveBuff(buffData.SonBuffData.Id);
                }
            }

            if (addNum > 0)
            {
                buffData.PlayAudio();
            }

            single.Dispose();
            single = null;
        }

        /// <summary>
        /// 击杀敌人，倒戈
        /// </summary>
        private void MutinySpread(BuffData buffData, bool isAdd)
        {
            // Works only on add. It picks one random eligible enemy and turns it to the side of
            // the unit named by the owner's MutinyID, giving it that master's main-skill buffs for
            // the skill's LastTime.
            if (!isAdd)
            {
                return;
            }

            if (buffData.Unit != null)
            {
                var single = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.RealCamp,
                    SkillSite.All, buffData.Unit);
                bool modify = false;
                for (int i = 0; i < single.Length; i++)
                {
                    var unit = buffData.BattleField.GetUnit(single[i], true);
                    // Bosses, castles, chargers, the owner's own camp and units that already have
                    // a positive mutiny time are ruled out. Their slots are zeroed in place
                    // instead of being removed during the loop.
                    if (unit == null || unit.IsBoss || unit.IsCastle || unit.UnitData.IsCharger ||
                        unit.UnitData.RealCamp == buffData.Unit.UnitData.RealCamp ||
                        buffData.BattleField.BattleUnit.GetMutinyTime(unit.Id) > 0)
                    {
                        single[i] = 0;
                        modify = true;
                    }
                }

                if (modify)
                {
                    // Refresh runs only when a slot was zeroed, and it runs before Length is read
                    // for the random pick.
                    single.Refresh();
                }

                if (single.Length > 0)
                {
                    // The pick uses the owner's own Random with an upper bound of Length, so any
                    // remaining entry can be chosen.
                    long unitId = single[buffData.Unit.Random.Next(0, single.Length)];
                    SubUnit target = buffData.BattleField.GetUnit(unitId, true);
                    if (buffData.BattleField.BattleUnit.GetMutinyTime(target.Id) < 0)
                    {
                        // The new master is the unit referenced by the owner's MutinyID, not the
                        // owner itself.
                        SubUnit master = buffData.BattleField.GetUnit(buffData.Unit.UnitData.MutinyID, true);
                        if (master != null && SingleComponent<BuffHelper>.Instance.AddMutiny(target, master))
                        {
                            SkillData skill = master.SkillComponent?.MainSkill;
                            if (skill != null)
                            {
                                SingleComponent<SkillHelper>.Instance.AddBuff(skill, target, true);
                                // The closure captures this skill and target. When the mutiny ends
                                // it removes the same skill buffs and releases the skill's related
                                // skill at the target's position at that moment.
                                target.UnitData.MutinyOverAction = () =>
                                {
                                    SingleComponent<SkillHelper>.Instance.AddBuff(skill, target, false);
                                    skill.ReleaseRelativSkill(skill.ReleaseID, target.Position, false);
                                };
                                // Registers the mutiny with the battle unit manager. This is how
                                // later calls to GetMutinyTime see the target as already
                                // converted.
                                buffData.BattleField.BattleUnit.SetMutinyUnit(target.Id, skill.LastTime, skill.UnitIID);

                                if (isAdd && GlobalConstant.PrintBattleLog)
                                {
                                    buffData.BattleField.BattleInfo.AddLog(
                                        "[" + SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId) +
                                        "]击杀敌人，倒戈传染[" + SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId) + "]",
                                        buffData.Unit.IsEnemy);
                                }
                            }
                        }
                    }
                }

                single.Dispose();
                single = null;
            }
        }

        /// <summary>
        /// Adds or removes a skill-damage bonus through UpdateBuff, keyed by this buff's configured
        /// BuffType. Example: Value 20, OnceCount 1 adds 0.2; removing a reusable buff with
        /// RefCount 3 passes 0.2 × −3 = −0.6.
        /// </summary>
        private void SkillDamageUp(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit != null)
            {
                int num = buffData.OnceCount;
                if (!isAdd)
                {
                    // Reusable buffs take back every stacked layer (RefCount). Other buffs take
                    // back only the OnceCount that one add applied.
                    num = buffData.IsReuse ? -buffData.RefCounter.RefCount : -buffData.OnceCount;
                }

                Fix64 value = (buffData.Value / Fix64.hundred) * num;
                buffData.Unit.BattleUnitData.UpdateBuff((int) buffData.Config.BuffType, value);
                if (isAdd && GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}]技能伤害提升[{value}]", buffData.Unit.IsEnemy);
                }
            }
        }


        /// <summary>
        /// On add, passes the owner's LastVoidFire buff, and VoidFire if the owner has it, to one
        /// other unit. Nothing happens if the owner has no LastVoidFire.
        /// </summary>
        private void FireTransmit(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit != null & isAdd)
            {
                BuffData lastVoidData = buffData.Unit.BuffComponent.GetBuff(BuffType.LastVoidFire);
                if (lastVoidData == null)
                {
                    return;
                }
                
                var single = buffData.BattleField.BattleUnit.GetUnitBySkillSite(
                    buffData.Unit.UnitData.RealCamp, SkillSite.All, buffData.Unit);
                if (single.Length > 0)
                {
                    // The candidates are ordered by the high-max-HP score comparer relative to the
                    // owner's position. The first living unit that does not already carry
                    // LastVoidFire gets the transfer, and the loop then stops.
                    single.SortQ(buffData.BattleField, BattleCompareUtil.UnitAIHighMaxHpScoreSort, buffData.Unit, buffData.Unit.GetComparePos(), true);
                    for (int i = 0; i < single.Length; i++)
                    {
                        SubUnit unit = buffData.BattleField.GetUnit(single[i], true);
                        if (unit != null && !unit.IsDie && !unit.BuffComponent.ExistBuff(BuffType.LastVoidFire))
                        {
                            AddBuff(lastVoidData, unit, buffData.FromUnit);

                            BuffData voidFireData = buffData.Unit.BuffComponent.GetBuff(BuffType.VoidFire);
                            if (voidFireData != null && !unit.BuffComponent.ExistBuff(BuffType.VoidFire))
                            {
                                AddBuff(voidFireData, unit, buffData.FromUnit);
                            }
                            
                            //不能使用lastVoidData
                            var lastData = GetExistBuff(lastVoidData, unit);
                            // The target's own copy of the buff is raised to the source's layer
                            // count when it has fewer layers. It is never lowered. Example: source
                            // RefCount 5, target copy RefCount 2 is reset to 5.
                            if (lastData != null && lastData.RefCounter.RefCount < lastVoidData.RefCounter.RefCount)
                            {
                                lastData.RefCounter.Reset(lastVoidData.RefCounter.RefCount);
                            }
                            
                            
                            if (GlobalConstant.PrintBattleLog)
                            {
                                buffData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}]虚空火焰[{lastVoidData.RefCounter.RefCount}]层传递给[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(unit.UnitId)}]", buffData.Unit.IsEnemy);
                            }

                            break;
                        }
                    }
                }

                single.Dispose();
                single = null;
            }
        }

        private void TwilightImprintDamage(BuffData buffData, bool isAdd)
        {
        }

        private void TwilightImprintBroken(BuffData buffData, bool isAdd)
        {
        }
        
        /// <summary>
        /// Changes a team-wide summon damage attribute in the TeamData group numbered 101. Example:
        /// Value 15, OnceCount 2 adds 0.3 on add, and a non-reusable removal adds −0.3.
        /// </summary>
        private void AllSummonDamage(BuffData buffData, bool isAdd)
        {
            // Skipped when the owner is missing or dead, or its team data is missing or disposed.
            // In those cases a removal does not subtract anything either.
            if (buffData.Unit == null || buffData.Unit.IsDie || buffData.Unit.UnitData.TeamData == null || buffData.Unit.UnitData.TeamData.IsDisposed)
            {
                return;
            }
            
            int num = buffData.OnceCount;
            if (!isAdd)
            {
                num = buffData.IsReuse ? -buffData.RefCounter.RefCount : -buffData.OnceCount;
            }
            
            Fix64 value = (buffData.Value / 100f) * num;
            // The attribute is changed with AddAttr, so adds and removals accumulate. Removal
            // undoes an add only because num is negated.
            buffData.Unit.UnitData.TeamData.Groups.Refresh(101, group =>
            {
                group.AddAttr("SummonDamage", value);
            });
            if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
            {
                Log.Info($"全队召唤物伤害上升 {value}"); 
            }
        }

        /// <summary>
        /// Works like AllSummonDamage but on summon critical rate. The percentage is scaled inside
        /// the callback. Example: Value 5, num 1 adds 0.05 to SummonCrit, and the log shows 5%.
        /// </summary>
        private void AllSummonCrit(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie || buffData.Unit.UnitData.TeamData == null || buffData.Unit.UnitData.TeamData.IsDisposed)
            {
                return;
            }
            
            int num = buffData.OnceCount;
            if (!isAdd)
            {
                num = buffData.IsReuse ? -buffData.RefCounter.RefCount : -buffData.OnceCount;
            }
            
            Fix64 value = buffData.Value * num;
            buffData.Unit.UnitData.TeamData.Groups.Refresh(101, group =>
            {
                group.AddAttr("SummonCrit", value / 100f);
            });
            if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && buffData.BattleField.EnableLog)
            {
                Log.Info($"全队召唤物暴击率变化 {value}%"); 
            }
        }
        
        /// <summary>
        /// On add, makes the owner fire its first Summon-type skill at TargetUnit's position. If
        /// the owner is itself a summon, the skill comes from its master instead.
        /// </summary>
        private void DoSelfSummon(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.TargetUnit == null)
            {
                return;
            }

            SubUnit unit = buffData.Unit;
            if (unit != null && unit.UnitData.MasterID > 0)
            {
                unit = buffData.BattleField.GetUnit(unit.UnitData.MasterID, true);
            }
            if (unit == null || unit.IsDie)
            {
                return;
            }
            
            var skillCpt = unit.SkillComponent;
            if (skillCpt?.SkillDatas != null)
            {
                for (int i = 0; i < skillCpt.SkillDatas.Count; i++)
                {
                    var skill = skillCpt.SkillDatas[i];
                    if (skill?.Config != null && skill.Config.SkillType == SkillType.Summon)
                    {
                        int summonNum = skill.SummonNum;
                            
                        // 达到上限不再召唤
                        if (skill.Config.SummonUpper > 0 && skill.SummonUnit != null)
                        {
                            // Example: SummonNum 2, SummonUpper 5, 4 units already summoned gives
                            // min(2, 1) = 1, so the skill is released; with 5 summoned it gives 0,
                            // which stops the handler.
                            summonNum = Mathf.Min(skill.SummonNum, skill.Config.SummonUpper - skill.SummonUnit.Length);
                        }
        
                        if (summonNum <= 0)
                        {
                            // This returns from the whole handler, not just the loop, so no later
                            // summon skill is tried either.
                            return;
                        }
                            
                        // 在目标位置召唤（附身位置）
                        skill.ReleaseSkill(buffData.TargetUnit.Position);
                        break;
                    }
                }
            }
        }

        private void ImmortalRevive(BuffData buffData, bool isAdd)
        {
        }
        
        private void DeadMasterRevive(BuffData buffData, bool isAdd)
        {
        }
        
        /// <summary>
        /// Raises the owner's max HP by Value percent of TargetUnit's max HP, registered as a FixHp
        /// property. Example: target MaxHp 2000, Value 10 gives 200 extra.
        /// </summary>
        private void AddHpUpLimit(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.TargetUnit == null)
            {
                return;
            }
            
            Fix64 multi = buffData.Value / Fix64.hundred;
            Fix64 fix = Fix64.New(buffData.TargetUnit.MaxHp) * multi;
            if (isAdd)
            {
                // The PropertyValue is kept on the buff so that removal can zero this same object.
                buffData.LastPropertyValue = PropertyValue.Create(fix);
                buffData.Unit.UnitAttr.Refresh("FixHp", buffData.LastPropertyValue);
                buffData.BattleField.RefreshTeamHp(buffData.Unit.TeamData);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 增加基于{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)}基础生命值[{buffData.Value}%]生命值上限 [{fix}]", buffData.Unit.IsEnemy);
                }
            }
            else
            {
                var teamData = buffData.Unit.TeamData;

                // On removal the owner is healed by the bonus times its missing-HP fraction before
                // the bonus is zeroed. Example: bonus 200, owner at 60% HP gives 200 × 0.4 = 80
                // healing. A dead owner is not healed.
                Fix64 hpMultiValue = Fix64.one - buffData.Unit.HpPercent;
                Fix64 hpAdd = fix * hpMultiValue;
                if (hpAdd > Fix64.zero && !buffData.Unit.IsDie)
                {
                    buffData.Unit.LifeComponent?.DoCure(hpAdd.int_value, buffData.TargetUnit, "Custom", true, buffData.GetSkillKind());
                }

                if (buffData.LastPropertyValue != null)
                {
                    buffData.LastPropertyValue.Value = Fix64.zero;
                    buffData.LastPropertyValue = null;
                }

                // The team data was read before the cure and the zeroing, and the team's total HP
                // is recomputed once the bonus is gone.
                buffData.BattleField.RefreshTeamHp(teamData);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 移除基于{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)}基础生命值[{buffData.Value}%]生命值上限", buffData.Unit.IsEnemy);
                }
            }
        }
        
        /// <summary>
        /// Same add and remove flow as AddHpUpLimit, but the bonus is the flat Value instead of a
        /// percentage of the target's max HP.
        /// </summary>
        private void AddHpUpLimitValue(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.TargetUnit == null)
            {
                return;
            }
            
            Fix64 fix = buffData.Value;
            if (isAdd)
            {
                buffData.LastPropertyValue = PropertyValue.Create(fix);
                buffData.Unit.UnitAttr.Refresh("FixHp", buffData.LastPropertyValue);
                buffData.BattleField.RefreshTeamHp(buffData.Unit.TeamData);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 增加基于{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)}基础生命值[{buffData.Value}%]生命值上限 [{fix}]", buffData.Unit.IsEnemy);    
                }
            }
            else
            {
                var teamData = buffData.Unit.TeamData;

                Fix64 hpMultiValue = Fix64.one - buffData.Unit.HpPercent;
                // Example: Value 300, owner at 75% HP on removal gives 300 × 0.25 = 75 healing
                // before the bonus is zeroed.
                Fix64 hpAdd = fix * hpMultiValue;
                if (hpAdd > Fix64.zero && !buffData.Unit.IsDie)
                {
                    buffData.Unit.LifeComponent?.DoCure(hpAdd.int_value, buffData.TargetUnit, "Custom", true, buffData.GetSkillKind());
                }

                if (buffData.LastPropertyValue != null)
                {
                    buffData.LastPropertyValue.Value = Fix64.zero;
                    buffData.LastPropertyValue = null;
                }

                buffData.BattleField.RefreshTeamHp(teamData);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 移除基于{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.TargetUnit.UnitId)}基础生命值[{buffData.Value}%]生命值上限", buffData.Unit.IsEnemy);
                }
            }
        }

        /// <summary>
        /// Applies Value percent as a SkillCD property while the buff is active. On removal it
        /// keeps the main skill's cooldown progress proportional.
        /// </summary>
        private void SkillCooldownDec(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null)
            {
                return;
            }
            
            Fix64 value = buffData.Value / Fix64.hundred;
            if (isAdd)
            {
                buffData.LastPropertyValue = PropertyValue.Create(value);
                buffData.Unit.UnitAttr.Refresh("SkillCD", buffData.LastPropertyValue);
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 技能冷却缩减{buffData.Value}%", buffData.Unit.IsEnemy);
                }
            }
            else
            {
                if (buffData.Unit.SkillComponent?.MainSkill != null)
                {
                    Fix64 oldCooldown = buffData.Unit.SkillComponent.MainSkill.CoolTime;
                    // The passed fraction has to be read before the property is zeroed, because
                    // CoolTime is read again afterwards.
                    Fix64 passPercent = buffData.Unit.SkillComponent.MainSkill.PassTime / oldCooldown;
                    
                    buffData.LastPropertyValue.Value = Fix64.zero;
                    buffData.LastPropertyValue = null;

                    Fix64 newCooldown = buffData.Unit.SkillComponent.MainSkill.CoolTime;
                    // Example: CoolTime 8 with 4 passed gives 0.5. If CoolTime is 10 after
                    // zeroing, the pass time is reset to 5, so the skill stays half charged.
                    Fix64 newPassTime = newCooldown * passPercent;
                    buffData.Unit.SkillComponent.MainSkill.ResetTime(newPassTime);
                }
                else
                {
                    buffData.LastPropertyValue.Value = Fix64.zero;
                    buffData.LastPropertyValue = null;
                }

                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 技能冷却缩减{buffData.Value}%移除", buffData.Unit.IsEnemy);
                }
            }
        }
        
        /// <summary>
        /// On add, deals DamagePercent percent of the owner's current HP as damage credited to
        /// TargetUnit. Example: CurHp 10000, DamagePercent 8 gives 800.
        /// </summary>
        private void CurHpDamage(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie || buffData.TargetUnit == null)
            {
                return;
            }

            // A boss is spared entirely when the buff's Value is zero.
            if (buffData.Value.flt_value == 0 && buffData.Unit.IsBoss)
            {
                return;
            }
            
            UnitLifeComponent lifeCpt = buffData.Unit.LifeComponent;
            if (lifeCpt == null)
            {
                return;
            }

            int val = (int)(lifeCpt.CurHp * buffData.DamagePercent.flt_value / 100);

            Fix64 damageLimit = buffData.Other.QueryFix64("DamageLimit");
            if (damageLimit > Fix64.zero)
            {
                // A positive DamageLimit caps the hit at that percent of FromUnit's BaseAttack.
                // Example: limit 300, BaseAttack 200 gives a cap of 600, so 800 becomes 600. When
                // a cap applies, the boss halving below is skipped.
                damageLimit = damageLimit / Fix64.hundred * buffData.FromUnit.UnitData.BaseAttack;
                if (val > damageLimit)
                {
                    val = damageLimit.int_value;
                }
            }
            else if (buffData.Unit.IsBoss) //boss2倍加权
            {
                val /= 2;
            }
            
            buffData.Unit.Damage(val, false, buffData.TargetUnit.Id, 50);
            if (GlobalConstant.PrintBattleLog)
            {
                buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 受到[{buffData.DamagePercent}%]当前生命值伤害 [{val}]", buffData.Unit.IsEnemy);    
            }

        }

        /// <summary>
        /// On add, deals DamagePercent percent of the owner's max HP, with the same optional
        /// DamageLimit cap as CurHpDamage but no boss halving. Example: MaxHp 5000, DamagePercent 4
        /// gives 200.
        /// </summary>
        private void MaxHpDamage(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie || buffData.TargetUnit == null)
            {
                return;
            }

            UnitLifeComponent lifeCpt = buffData.Unit.LifeComponent;
            if (lifeCpt == null)
            {
                return;
            }
            
            int val = (buffData.DamagePercent  / Fix64.hundred * lifeCpt.MaxHp).int_value;
            Fix64 damageLimit = buffData.Other.QueryFix64("DamageLimit");
            if (damageLimit > Fix64.zero)
            {
                damageLimit = damageLimit / Fix64.hundred * buffData.FromUnit.UnitData.BaseAttack;
                if (val > damageLimit)
                {
                    val = damageLimit.int_value;
                }
            }
            if (GlobalConstant.PrintBattleLog)
            {
                buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 受到[{buffData.DamagePercent}%]最大生命值伤害 [{val}]", buffData.Unit.IsEnemy);    
            }
            buffData.Unit.Damage(val, false, buffData.TargetUnit.Id, 50);
        }
        
        /// <summary>
        /// Deals attribute chain damage of Damage × DamagePercent / 100, only to monster owners.
        /// Example: Damage 500, DamagePercent 40 gives 200.
        /// </summary>
        private void AttrChainTM(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie || buffData.TargetUnit == null)
            {
                return;
            }

            
            if (!buffData.Unit.UnitData.IsMonster)
            {
                return;
            }

            // LastFixValue holds the earliest frame time at which this buff may deal damage again.
            // Calls that come before it are ignored.
            if (buffData.LastFixValue > (Fix64) buffData.Unit.BattleField.FrameTimer.FixedTime)
            {
                return;
            }
            
            // The next allowed time is set before dealing damage, so the buff fires at most once
            // per CheckTime.
            buffData.LastFixValue = buffData.Unit.BattleField.FrameTimer.FixedTime + buffData.Config.CheckTime;
            int val = (int)(buffData.Damage * buffData.DamagePercent.flt_value / 100);

            buffData.Unit.Damage(val, false, buffData.TargetUnit.Id, 50);
            if (GlobalConstant.PrintBattleLog)
            {
                buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 受到属性{buffData.BuffAttr}连锁伤害 {val}", buffData.Unit.IsEnemy);
            }
        }

        /// <summary>
        /// On add, once the owner's HP fraction is at or below Value / 100, it shows the buff
        /// effect and knocks back every living, movable, non-resistant enemy along the owner's
        /// facing direction. Example: Value 30 triggers at 30% HP or lower.
        /// </summary>
        private void HitBackEdge(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit != null & isAdd)
            {
                var lifeComponent = buffData.Unit.LifeComponent;
                if (buffData.Unit.BuffComponent == null ||
                    lifeComponent.HpPercent > (buffData.Value.flt_value / 100))
                {
                    return;
                }

                buffData.Unit.BuffComponent?.ShowEffect(true, buffData, 0);
                var single = buffData.BattleField.BattleUnit.GetUnitBySkillSite(
                    buffData.Unit.UnitData.EnemyCamp, SkillSite.All, buffData.Unit);
                for (int i = 0; i < single.Length; i++)
                {
                    SubUnit unit = buffData.BattleField.GetUnit(single[i], true);
                    if (unit != null && !unit.IsDie && unit.UnitData.IsCanMoveUnit && !unit.UnitData.ResistHitBack)
                    {
                        unit.MoveComponent?.PlayHitBack(9999, buffData.Unit.Forward, buffData.FromUnit?.Id ?? 0);
                    }
                }

                single.Dispose();
                single = null;
                // Disposing the buff right after the knockback makes the effect fire once.
                buffData.Dispose();
            }
        }

        /// <summary>
        /// On add, deals TargetUnit's Attack times DamagePercent / 100, truncated to an integer.
        /// Example: Attack 350, DamagePercent 120 gives 420.
        /// </summary>
        private void RealDamage(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null || buffData.Unit.IsDie || buffData.TargetUnit == null)
            {
                return;
            }

            var num = (int) (buffData.TargetUnit.UnitData.Attack *
                             (buffData.DamagePercent.flt_value / 100));
            if (GlobalConstant.PrintBattleLog)
            {
                buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)} 受到真实伤害 {buffData.TargetUnit.UnitData.Attack} * {buffData.DamagePercent.flt_value / 100} = {num}", buffData.Unit.IsEnemy);    
            }
            buffData.Unit.Damage(num, false, buffData.TargetUnit.Id, 50);
        }
        
        /// <summary>
        /// On add, knocks the owner back unless it is dead or resists knockback. The sound plays
        /// only when PlayHitBack reports that the knockback happened.
        /// </summary>
        private void HitBack(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie && !buffData.Unit.UnitData.ResistHitBack)
            {
                var moveCpt = buffData.Unit.MoveComponent;
                if (moveCpt != null)
                {
                    if (moveCpt.PlayHitBack(buffData.FromUnit?.Id ?? 0))
                    {
                        buffData.PlayAudio();
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// On add, makes a living owner release its main skill at the position the skill itself
        /// supplies.
        /// </summary>
        private void ReleaseMain(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
            {
                SkillData skill = buffData.Unit.SkillComponent?.MainSkill;
                if (skill != null)
                {
                    skill.ReleaseSkill(skill.GetPosition(), true);
                }
            }
        }

        /// <summary>
        /// One-time trigger: the first time the owner's HP falls to the LowHpLine percent or below,
        /// SonBuffData is added to the owner with the owner as source, and this buff is disposed.
        /// </summary>
        private void FirstHpDown(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.SonBuffData != null && buffData.Unit != null && !buffData.Unit.IsDie)
            {
                Fix64 lowLimit = buffData.Other.QueryFix64("LowHpLine");
                if (lowLimit <= 0)
                {
                    return;
                }

                if (buffData.LastIntValue > 0)
                {
                    return; //只能触发一次
                }

                var single = buffData.Unit;
                // The HP share is taken as a percentage so it can be compared with LowHpLine
                // directly. Example: Hp 300 of MaxHp 1000 gives 30.
                Fix64 per = Fix64.New(single.Hp) / single.MaxHp * 100;
                if (per <= lowLimit)
                {
                    // The flag is set before the buff component check, so an owner with no buff
                    // component will not trigger again either.
                    buffData.LastIntValue = 1; //第一次
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 首次血量降低到[{lowLimit.Format(4)}%]: 当前比例{per.Format(4)}%, 添加Buff", buffData.Unit.IsEnemy);
                    }
                    UnitBuffComponent buffCpt = single.BuffComponent;
                    if (buffCpt != null)
                    {
                        AddBuff(buffData.SonBuffData, single, single);
                        buffData.Dispose();
                    }
                }
            }
        }
        
        /// <summary>
        /// Fires TriggerSkill each time the owner's HP percentage crosses a new, lower entry of
        /// TriggerHps. It disposes the buff once the last entry has been reached.
        /// </summary>
        private void FirstHpDownSkill(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.Unit != null && !buffData.Unit.IsDie)
            {
                Fix64[] triggerHps = buffData.Other.QueryFix64Array("TriggerHps");
                if (triggerHps == null || triggerHps.Length == 0)
                {
                    return;
                }
                var single = buffData.Unit;
                Fix64 per = Fix64.New(single.Hp) / single.MaxHp * 100;
                // LastFixValue keeps the lowest threshold crossed so far. Zero means none yet and
                // is treated as 101, so any real percentage counts as below it.
                Fix64 lastLimit = buffData.LastFixValue > 0 ? buffData.LastFixValue : Fix64.New(101);
                if (per >= lastLimit)
                {
                    return;
                }

                bool match = false;
                bool over = false;
                // The loop ends at the smallest threshold that is at or above the current
                // percentage and below the previous one, so crossing several entries at once fires
                // the skill only once. Example: [75, 50, 25] at 45% ends at 50; a later drop to
                // 20% reaches 25, the last entry, which disposes the buff.
                for (int i = 0; i < triggerHps.Length; i++)
                {
                    Fix64 lowLimit = triggerHps[i];
                    if (per <= lowLimit && lowLimit < lastLimit)
                    {
                        match = true;
                        lastLimit = lowLimit;
                        if (i == triggerHps.Length - 1)
                        {
                            over = true;
                        }
                    }
                }

                if (match)
                {
                    buffData.LastFixValue = lastLimit;
                    TriggerSkill(buffData, isAdd);
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 首次血量降低到[{lastLimit.Format(4)}%]: 当前比例{per.Format(4)}%, 释放技能{buffData.Value.int_value}", buffData.Unit.IsEnemy);
                    }
                    if (over)
                    {
                        buffData.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the layer count of the owner's buff to one layer per full LowHpLine percent of max
        /// HP counted by CostHp. Example: LowHpLine 10, CostHp 2500, MaxHp 10000 gives per 0.25 and
        /// floor(2.5) = 2 layers.
        /// </summary>
        private void SelfHpDownBuff(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.SonBuffData != null && buffData.Unit != null)
            {
                Fix64 lowLimit = buffData.Other.QueryFix64("LowHpLine");
                if (lowLimit <= 0)
                {
                    return;
                }
                UnitLifeComponent lifeCpt = buffData.Unit.LifeComponent;
                if (lifeCpt != null && lifeCpt.CostHp >= 0 && lifeCpt.MaxHp > 0)
                {
                    Fix64 per = Fix64.New(lifeCpt.CostHp * 1.0f / lifeCpt.MaxHp);
                    int multi = Fix64.Floor(per / (lowLimit / 100)).int_value;
                    // LastIntValue caches the last count sent, so AddBuffLayer is called only when
                    // the count changes, whether it goes up or down.
                    if (buffData.LastIntValue == multi)
                    {
                        return;
                    }
                    string reason = string.Empty;
                    if (GlobalConstant.PrintBattleLog)
                    {
                        reason += $" 血量降低界限[{lowLimit.Format(4)}%]: 当前比例{(per * 100).Format(4)}%";
                    }
                    AddBuffLayer(buffData.Unit, buffData, multi, reason);
                    
                    buffData.LastIntValue = multi;
                }
            }
        }
        
        /// <summary>
        /// Like SelfHpDownBuff, but the layers follow the master's missing-HP fraction. Example:
        /// LowHpLine 20 with the master at 55% HP gives per 0.45 and floor(2.25) = 2 layers.
        /// </summary>
        private void SummonerHpDownBuff(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.SonBuffData != null)
            {
                Fix64 lowLimit = buffData.Other.QueryFix64("LowHpLine");
                if (lowLimit <= 0)
                {
                    return;
                }
                // Only a living summon (non-zero MasterID) whose master can still be found is
                // processed.
                if (buffData.Unit == null || buffData.Unit.IsDie || buffData.Unit.UnitData.MasterID == 0)
                {
                    return;
                }
                SubUnit owner = buffData.BattleField.GetUnit(buffData.Unit.UnitData.MasterID, true);
                if (owner == null)
                {
                    return;
                }

                Fix64 per = 1 - owner.HpPercent;
                int multi = Fix64.Floor(per / (lowLimit / 100)).int_value;
                if (buffData.LastIntValue == multi)
                {
                    return;
                }
                
                string reason = string.Empty;
                if (GlobalConstant.PrintBattleLog)
                {
                    reason += $" 召唤使血量降低界限[{lowLimit.Format(4)}%]: 当前比例{(per * 100).Format(4)}%";
                }
                AddBuffLayer(buffData.Unit, buffData, multi, reason);
                
                buffData.LastIntValue = multi;
            }
        }

    }
}
