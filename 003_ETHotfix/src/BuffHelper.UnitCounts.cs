/*
 * Buff handlers on the BuffHelper singleton, each called with a BuffData and a flag that is true
 * when the buff is added or triggered and false when it is removed or released. Each handler reads
 * its settings from the BuffData fields (Value, DamagePercent, MaxCount, OnceCount and the Other
 * key store). Between calls it keeps state in the LastIntValue, LastFixValue, LastLongValue and
 * LastPropertyValue fields. Many handlers pass their effect on by filling in SonBuffData and
 * calling AddBuff, or by writing attribute groups through GlobalAttrHelper. Those groups are keyed
 * by an attribute type or by the buff Id, so that a later call can replace or cancel what an
 * earlier call applied.
 */
using System;
using System.Collections.Generic;
using ETModel;
using Fix = global::Fix64;

namespace ETHotfix
{
    //辅助处理Buff流程的完整性
    public partial class BuffHelper : SingleComponent<BuffHelper>
    {
        /// <summary>
        /// Works in three modes. A Dead trigger passes the owner's charge on to an ally. Any other
        /// add converts the stack count into ElectricValue charge. A remove subtracts OnceCount of
        /// charge and, for Active triggers, can also take away an attack bonus.
        /// </summary>
        private void ElectricReturn(BuffData buffData, bool isAdd)
        {
            // A buff with no owner does nothing in any mode.
            if (buffData.Unit == null)
            {
                return;
            }
            // Only the add call of a Dead-trigger buff acts. The remove call returns at once, so
            // the charge is passed on a single time.
            if (buffData.TriggerType == MethodTriggerType.Dead)
            {
                if (!isAdd)
                {
                    return;
                }
                using LongArray allUnitIds = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.BattleCamp, SkillSite.MagicHero, buffData.Unit);
                // If the owner's camp has no MagicHero unit, nothing is passed on; the using
                // declaration still disposes the id array when the branch returns.
                if (allUnitIds.Length > 0)
                {
                    // The receiver is the magic-strongest unit among the candidates, as judged by
                    // GetStrongestUnit with AtkType.Magic.
                    long targetUnitId = buffData.BattleField.BattleUnit.GetStrongestUnit(allUnitIds, buffData, AtkType.Magic);
                    SubUnit targetUnit = buffData.BattleField.GetUnit(targetUnitId, true);
                    // The charge handed over is the owner's accumulated ElectricReturnValue, not
                    // this buff's Value. A value of zero or below skips the hand-off.
                    int eValue = buffData.Unit.UnitData.ElectricReturnValue;
                    if (targetUnit != null && eValue > 0)
                    {
                        // The son buff carries the charge as both OnceCount and Value. It also
                        // copies the parent's DamagePercent and Other settings, so the receiver's
                        // ElectricReturn sees the same thresholds.
                        buffData.SonBuffData.OnceCount = eValue;
                        buffData.SonBuffData.Value = eValue;
                        buffData.SonBuffData.DamagePercent = buffData.DamagePercent;
                        buffData.SonBuffData.Other = buffData.Other;

                        // cfgV is the configured charge threshold. When it is zero or below, no
                        // attack bonus is granted on transfer.
                        int cfgV = buffData.Value.int_value;

                        // The bonus is granted only when this handover crosses the threshold:
                        // LastIntValue is still below cfgV and the new charge reaches it. Example:
                        // cfgV 10, LastIntValue 8, eValue 12 gives the receiver +DamagePercent
                        // AtkPercent.
                        if (cfgV > 0 && buffData.LastIntValue < cfgV && eValue >= cfgV)
                        {
                            var globalAttr = SingleComponent<GlobalAttrHelper>.Instance;
                            // The bonus goes under attribute type 101. The Active release path
                            // subtracts the same DamagePercent under 101, which undoes it.
                            globalAttr.Invoke(targetUnit.BattleData, "AtkPercent", buffData.DamagePercent, 101L);
                            if (GlobalConstant.PrintBattleLog) 
                            { 
                                buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(targetUnit.UnitId)}电力达到累计值 [{eValue}|{cfgV}] : 攻击增加{buffData.DamagePercent}%", buffData.Unit.IsEnemy);           
                            }
                        }
           
                        // The son buff is added after the optional bonus, with the dead owner
                        // passed as its source.
                        AddBuff(buffData.SonBuffData, targetUnit, buffData.Unit);
                        if (GlobalConstant.PrintBattleLog)
                        {
                            buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(targetUnit.UnitId)}得到电力分配 : 增加{eValue}, 娃娃总电力值|{eValue}", buffData.Unit.IsEnemy);
                        }
                    }
                }
                return;
            }
            // isActive only matters on release, where it decides whether an attack bonus is
            // withdrawn.
            bool isActive = buffData.TriggerType == MethodTriggerType.Active;
            if (isAdd)
            {
                // Stacks are converted into charge by dividing by DamagePercent when it is
                // positive, truncating, and then capping at MaxCount when MaxCount is positive.
                // Example: 7 stacks with DamagePercent 2 give 3; with MaxCount 2 the result is 2.
                int downValue = buffData.RefCounter.RefCount;
                if (buffData.DamagePercent > 0)
                {
                    downValue = (downValue / buffData.DamagePercent).int_value;
                }
                int maxCount = buffData.MaxCount;
                if (maxCount > 0 && downValue > maxCount)
                {
                    downValue = maxCount;
                }
                // When the charge has not risen above what was already granted, nothing is added.
                // A lower stack count therefore never takes charge back here.
                if (buffData.LastIntValue >= downValue)
                {
                    return;
                }
                // Only the difference since the last call is added, so LastIntValue mirrors the
                // charge the stacks have reached. A release through ReleaseBuffCount keeps the
                // stacks and LastIntValue, so after it only charge from new stacks is granted.
                buffData.Unit.UnitData.Ability.AddAbility(AbilityTag.ElectricValue, downValue - buffData.LastIntValue);
                buffData.LastIntValue = downValue;
            }
            else
            {
                // Release acts only if this buff has granted charge before. It takes away
                // OnceCount, not LastIntValue, so the amount released is whatever OnceCount
                // currently holds.
                if (buffData.LastIntValue <= 0)
                {
                    return;
                }
                buffData.Unit.UnitData.Ability.SubAbility(AbilityTag.ElectricValue, buffData.OnceCount);
                if (isActive)
                {
                    // Count is the same threshold that the Dead path compares the transferred
                    // charge against.
                    int Count = buffData.Value.int_value;
                    // The attack bonus is removed only when the released amount reaches the
                    // threshold. Below it, the release is only logged.
                    if (Count > 0 && buffData.OnceCount >= Count)
                    {
                        var globalAttr = SingleComponent<GlobalAttrHelper>.Instance;
                        globalAttr.Invoke(buffData.Unit.BattleData, "AtkPercent", -buffData.DamagePercent, 101L);
                        if (GlobalConstant.PrintBattleLog) 
                        { 
                            buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}电力释放 : 电力值-{buffData.OnceCount}，攻击加成-{buffData.DamagePercent}%", buffData.Unit.IsEnemy);
                        }
                    }
                    else if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}电力释放 : 电力值-{buffData.OnceCount}", buffData.Unit.IsEnemy);
                    }
                }
            }
        }
        /// <summary>
        /// Only the add call acts, and only on a living owner whose ControlValue is positive. A
        /// unit whose value is already zero or below is left alone.
        /// </summary>
        private void DecControlValue(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie || !isAdd)
            {
                return;
            }
            // ControlValue is read from and written to the unit's BattleData by key. It is treated
            // as a percentage for the bar.
            int oldCtrlValue = buffData.Unit.BattleData.QueryInt("ControlValue");
            if (oldCtrlValue <= 0)
            {
                return;
            }
            // The result is stored as computed, so it can fall below zero. Example: 80 - 30 = 50
            // is shown as a bar fill of 0.5.
            int curCtrlValue = oldCtrlValue - buffData.OnceCount;
            float v = curCtrlValue / 100f;
            buffData.Unit.BattleData.SetOther("ControlValue", curCtrlValue);
            buffData.Unit.BarComponent.RefreshOther(v, true);
            // Crossing to zero or below publishes RefreshControlValue with the unit's Id so that
            // listeners can react to the emptied bar.
            if (curCtrlValue <= 0)
            {
                buffData.BattleField.MsgManager.Publish<long>("RefreshControlValue", buffData.Unit.Id);
            }
        }
        /// <summary>
        /// Adds extra attacks on each add call to a living owner. Prob appears only in the log
        /// line.
        /// </summary>
        private void RepeatAttack(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie || !isAdd)
            {
                return;
            }
            // ExtAtkCount is increased by Value, so repeated triggers add up rather than
            // overwrite.
            buffData.Unit.BattleData.AddOther("ExtAtkCount", buffData.Value.int_value);
            if (GlobalConstant.PrintBattleLog) 
            { 
                buffData.BattleField.BattleInfo.AddLog($"触发重复攻击 : [{buffData.Prob}%], +{buffData.Value.int_value}次", buffData.Unit.IsEnemy);           
            }
        }
        /// <summary>
        /// On add, the source unit deals bonus damage to the owner's target, heals the owner by a
        /// share of that damage, and disposes the buff after MaxCount stacks.
        /// </summary>
        private void AttackBonusBuff(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie || !isAdd)
            {
                return;
            }
            // Both the owner and the target must be alive. Otherwise the trigger is dropped
            // without counting toward MaxCount.
            SubUnit target = buffData.TargetUnit;
            if (target == null || target.IsDie)
            {
                return;
            }
            
            BaseBattleField battleField = buffData.BattleField;
            // The stack count is read before the damage is dealt, so the log and the MaxCount
            // check use the count at trigger time.
            int count = buffData.RefCounter.RefCount;
            int unitId = buffData.FromUnit.UnitId;
            var type = buffData.Other.QueryInt("DamageCalType", 0);
            // Value is a percentage, so 150 asks GetDamage for 1.5 times the source's base. The
            // damage kind comes from DamageCalType in Other, with 0 as the default.
            int damage = buffData.FromUnit.GetDamage(target.Id, buffData.Value / 100, false, 50L, type, default(Fix));
          
            target.Damage(damage, false, buffData.FromUnit.Id, 50L, 0);
            // Dealing damage can lead to this buff being disposed. In that case the heal, the log
            // and the limit check are skipped.
            if (buffData.IsDisposed)
            {
                return;
            }
            int num3 = 0;
            // The heal is DamagePercent percent of the damage, using integer maths. Example:
            // damage 400 with 25 gives a 100 heal, while damage 399 gives 99.
            if (buffData.DamagePercent > 0)
            {
                num3 = damage * buffData.DamagePercent.int_value / 100;
                buffData.Unit?.LifeComponent?.DoCure(num3, buffData.FromUnit, "None", false, buffData.GetSkillKind());
            }
            if (GlobalConstant.PrintBattleLog) 
            { 
                battleField.BattleInfo.AddLog($"{((buffData.MaxCount > 0) ? $"{count}次" : "")}普攻附带[{UnitHelper.Instance.GetUnitTopName(unitId)}]{buffData.Value}%攻击的伤害:{damage}，回复{num3}");           
            }
            // When MaxCount is zero there is no limit. Otherwise the buff ends once the stack
            // count reaches MaxCount.
            if (buffData.MaxCount > 0 && count >= buffData.MaxCount)
            {
                buffData.Dispose();
            }
        }
        /// <summary>
        /// Stores incoming damage in LastFixValue until a cap is reached. At the cap it heals the
        /// owner, applies the son buff and ends itself.
        /// </summary>
        private void BloodyRose(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null)
            { 
                return;
            }
            if (!isAdd)
            {
                return;
            }
            if (buffData.Unit.IsDie)
            {
                return;
            }
            // LastFixValue carries the running total across calls. Each trigger adds the current
            // Damage to it.
            Fix totalHp = buffData.LastFixValue;
            totalHp += buffData.Damage;
            // The cap is DamageLimit percent of the owner's attack. Example: DamageLimit 200 with
            // attack 500 gives a cap of 1000.
            Fix maxHp = buffData.Other.QueryFix64("DamageLimit") / 100 * buffData.Unit.UnitData.Attack;
            // At the cap, the heal is Value percent of the cap rather than of the stored total.
            // With a cap of 1000 and Value 30, the owner heals 300.
            if (totalHp >= maxHp)
            {
                totalHp = maxHp;
                int cure = (maxHp * buffData.Value / 100).int_value;
                buffData.Unit.LifeComponent?.DoCure(cure, buffData.FromUnit, "None", false, buffData.GetSkillKind());

                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"{buffData.RefCounter.RefCount}鲜血蔷薇: 回复|{cure}，存储上限|{maxHp}");
                }
                if (buffData.SonBuffData != null)
                {
                    SingleComponent<BuffHelper>.Instance.AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                }
            }
            // The total is stored even on the final trigger, clamped to the cap, so the logged and
            // stored value never exceed the cap.
            buffData.LastFixValue = totalHp;
            if (totalHp >= maxHp)
            {
                buffData.Dispose();
            }
        }
        /// <summary>
        /// 锁定指定单位，让指定单位获得父类的buff
        /// </summary>
        private void LockAtkTarget(BuffData buffData, bool isAdd)
        {
            // LastLongValue remembers the Id of the unit that currently holds the son buff, so the
            // buff can follow the owner's target from one unit to the next.
            if (buffData.SonBuffData == null)
            {
                return;
            }
            // A missing target is recorded as Id 0, which means that no unit holds the son buff.
            long targetId = buffData.TargetUnit?.Id ?? 0;
            long lastTargetId = buffData.LastLongValue;
            // On removal, or when the target has changed, the son buff is taken from the
            // previously recorded unit if that unit is still alive.
            if (!isAdd || (lastTargetId > 0 && lastTargetId != targetId))
            {
                SubUnit lastUnit = buffData.BattleField.BattleUnit.Get(buffData.LastLongValue, false);
                if (lastUnit != null && !lastUnit.IsDie)
                {
                    lastUnit.BuffComponent?.RemoveBuff(buffData.SonBuffData.Id);
                }
            }
            if (!isAdd)
            {
                return;
            }
            // The new target is recorded before CheckNeedBuff, so a target that fails the check is
            // still tracked for the next comparison.
            buffData.LastLongValue = targetId;
            if (!CheckNeedBuff(buffData, buffData.TargetUnit))
            {
                return;
            }
            AddBuff(buffData.SonBuffData, buffData.TargetUnit, buffData.Unit);
        }
        /// <summary>
        /// On add, strips from the living owner the buff whose Id is set by SonId in Other. A SonId
        /// of zero or below does nothing.
        /// </summary>
        private void RemoveBuff(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie || !isAdd)
            {
                return;
            }
            int buffId = buffData.Other.QueryFix64("SonId").int_value;
            if (buffId > 0)
            {
                buffData.Unit.BuffComponent.RemoveBuff(buffId);
            }
        }
        /// <summary>
        /// Returns Value multiplied by the number of same-camp units, capped at LowHpLine when that
        /// setting is positive. Example: Value 5 with 4 units is 20, and a cap of 15 makes it 15.
        /// </summary>
        private Fix GetEachUnitFeatureValue(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null)
            {
                return 0;
            }
            // The count uses RealCamp with SkillSite.AllSameUnit. A null result means the value is
            // zero.
            LongArray unitIds = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.UnitData.RealCamp, SkillSite.AllSameUnit, buffData.Unit);
            if (unitIds == null)
            {
                return 0;
            }
            Fix attrLine = buffData.Other.QueryFix64("LowHpLine");
            int unitCount = unitIds.Count;
            // On removal while the owner is still alive, the count is lowered by one before the
            // multiplication.
            if (!isAdd && !buffData.Unit.IsDie)
            {
                unitCount--;
            }
            Fix value = buffData.Value * unitCount;
            if (attrLine > 0 && value > attrLine)
            {
                value = attrLine;
            }
            // The id array is disposed only on this path; the null case returns before anything is
            // allocated.
            unitIds.Dispose();
            return value;
        }
        //这里第一次会全部刷一遍属性，后面就只刷属性变化
        private void RefreshTeamFeature(BattleData bData, string featureKey, Fix value, long attribType)
        {
            // Equal values return early. This keeps repeated triggers with an unchanged unit count
            // from rewriting the group.
            if (bData.Groups.GetGroupValue(attribType, featureKey).Value == value)
            {
                return;
            }
            bData.Groups.Clear(attribType);
            // A value of zero leaves the group cleared, which removes the feature entirely.
            if (value != 0)
            {
                SingleComponent<GlobalAttrHelper>.Instance.Invoke(bData, featureKey, value, attribType);
            }
        }
        /// <summary>
        /// Applies the per-unit feature value to the owner's own team. The buff Id is used as the
        /// group key, so each buff instance controls its own slot.
        /// </summary>
        private void EachUnitTeamFeature(BuffData buffData, bool isAdd) {
            TeamData team = buffData.Unit?.TeamData;
            if (team == null) {
                return;
            }
            // CustomFeature names the attribute to write. An empty name is logged as an error, and
            // nothing is applied.
            string key = buffData.Other.QueryString("CustomFeature", null);
            if (string.IsNullOrEmpty(key)) { 
                Log.Error($"Buff配置了空的属性值: {buffData.Config.Id}");
                return;
            }
            Fix value = GetEachUnitFeatureValue(buffData, isAdd);

            BattleData teamBD = team.BattleData;
            RefreshTeamFeature(teamBD, key, value, buffData.Id);
        }
        /// <summary>
        /// Writes the same per-unit value to every team of the owner's enemy camp. The value is
        /// still counted from the owner's own camp.
        /// </summary>
        private void EachUnitETeamFeature(BuffData buffData, bool isAdd) {
            if (buffData.Unit == null) {
                return;
            }
            List<TeamData> campTeams = buffData.BattleField?.GetCampTeams(buffData.Unit.EnemyCamp);
            if (campTeams == null) {
                return;
            }
            // The CustomFeature check sits inside the loop. When the name is empty, the method
            // returns at the first non-null team without writing to any team.
            for (int i = 0; i < campTeams.Count; i++) {
                TeamData eTeam = campTeams[i];
                if (eTeam != null) {
                    string key = buffData.Other.QueryString("CustomFeature", null);
                    if (string.IsNullOrEmpty(key)) { 
                        Log.Error($"Buff配置了空的属性值: {buffData.Config.Id}");
                        return;
                    }
                    // The value is recomputed for each team from the same inputs, so every enemy
                    // team receives the same amount, each under its own group keyed by the buff
                    // Id.
                    Fix value = GetEachUnitFeatureValue(buffData, isAdd);
                    BattleData eTeamBD = eTeam.BattleData;
                    RefreshTeamFeature(eTeamBD, key, value, buffData.Id);
                }
            }
        }
        /// <summary>
        /// 打出伤害会回血一定比例的血量
        /// </summary>
        public void DamageCure(BuffData buffData, bool isAdd)
        {
            // Requires a living owner and a target. Only the add call heals, and removal does
            // nothing.
            if (buffData.Unit == null || buffData.Unit.IsDie || buffData.TargetUnit == null)
            {
                return;
            }
            if (isAdd)
            {
                // The healed unit comes from GetTarget, while the damage amount is read from
                // TargetUnit. The two can differ.
                SubUnit target = GetTarget(buffData);
                if (target == null || target.LifeComponent == null)
                {
                    return;
                }
                // The heal is Value percent of the target's LastDamage. Example: Value 20 with
                // LastDamage 500 heals 100. The log also records the amount DoCure actually
                // applied.
                int damage = buffData.TargetUnit.LastDamage;
                int cureHp = (buffData.Value / 100 * damage).int_value;
                var finallyValue = target.LifeComponent.DoCure(cureHp, buffData.Unit, "None", false, buffData.GetSkillKind());
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}-{UnitHelper.Instance.GetUnitFullName(target.UnitId)}] 造成伤害比例回血 : {cureHp} = {damage} * {(buffData.Value / 100).Format(4, false)}, 实际回血{finallyValue}", target.IsEnemy);
                }
            }
        }
        /// <summary>
        /// On add, heals a living owner by Value percent of its own attack. Example: attack 600
        /// with Value 25 heals 150.
        /// </summary>
        private void TrialSkillReleaseCure(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            if (isAdd)
            {
                int cureHp = (buffData.Value / 100 * buffData.Unit.UnitData.Attack).int_value;
                var finallyValue = buffData.Unit.LifeComponent.DoCure(cureHp, buffData.Unit, "None", false, buffData.GetSkillKind());
                if (GlobalConstant.PrintBattleLog)
                {
                    buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}-{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] 治愈水晶 : {buffData.Unit.UnitData.Attack}  * {(buffData.Value / 100).Format(4, false)}, 实际回血{finallyValue}", buffData.Unit.IsEnemy);
                }
            }
        }
        /// <summary>
        /// Acts only when the add call arrives for a dead owner. It looks up the TrialRemainsConfig
        /// entry whose id is Value and applies that entry's bonus to the owner's team.
        /// </summary>
        private void TrialHeroDie(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit != null && buffData.Unit.IsDie && isAdd)
            {
                TrialRemainsConfig config = TrialRemainsConfigCategory.Instance.Get(buffData.Value.int_value);
                if (config != null)
                {
                    // Only the first Attr and AttrValue pair of the config is applied, under
                    // attribute type 35.
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(buffData.Unit.TeamData.BattleData, config.Attr[0], config.AttrValue[0], 35L);
                }
            }
        }
        /// <summary>
        /// On add, gives a shield to the living hero in the owner's team with the lowest current
        /// HP. The shield's percent, duration and buff id come from a TrialRemainsConfig entry.
        /// </summary>
        private void TrialMinHpShield(BuffData buffData, bool isAdd)
        {
            if (buffData.Unit == null || buffData.Unit.IsDie)
            {
                return;
            }
            if (isAdd)
            {
                long maxHp = 0, unitId = 0;
                // maxHp holds the lowest HP found so far, and 0 means that no hero has been picked
                // yet. A hero whose current HP is lower than the best so far replaces it.
                foreach(KeyValuePair<int, long> kv in buffData.Unit.TeamData.Slots) {
                    SubUnit unit = buffData.Unit.TeamData.GetSubUnit(kv.Value);
                    if (unit != null && unit.UnitData.IsHero && !unit.IsDie)
                    {
                        if (unit.LifeComponent.CurHp < maxHp || maxHp == 0)
                        {
                            maxHp = unit.LifeComponent.CurHp;
                            unitId = kv.Value;
                        }
                    }
                }
                // If no living hero was found, unitId stays 0 and no shield is made.
                SubUnit minHpUnit = buffData.Unit.TeamData.GetSubUnit(unitId);
                if (minHpUnit == null)
                {
                    return;
                }
                // The AttrValue entries of the config are used by position: index 0 is the shield
                // percent, index 1 is the duration, and index 2 is the id of the shield buff
                // config.
                TrialRemainsConfig config = TrialRemainsConfigCategory.Instance.Get(buffData.Value.int_value);
                BuffData shieldBuff = BuffData.Create(UnitBuffConfigCategory.Instance.Get(config.AttrValue[2]), this, true);
                shieldBuff.SetUnit(minHpUnit, buffData.Unit, 0L);
                shieldBuff.Value = config.AttrValue[0];
                shieldBuff.LastTime = config.AttrValue[1];
                // The shield strength is the chosen hero's attack times percent / 100. Example:
                // attack 800 with 25 gives 200.
                Fix shieldValue = shieldBuff.Value / 100;
                int shieldCalValue = (minHpUnit.UnitData.Attack * shieldValue).int_value;
                // The shield buff is added to the hero first, and UpdateShield is then called with
                // the computed strength.
                minHpUnit.BuffComponent.AddBuff(shieldBuff, true, true);
                UpdateShield(shieldBuff, true, shieldCalValue);
            }
        }
        /// <summary>
        /// 反伤一定比例的伤害
        /// </summary>
        public void ResilientDamage(BuffData buffData, bool isAdd)
        {
            // On add, deals back to GetTarget a percentage of the damage taken, with the source
            // unit recorded as the attacker.
            if (!isAdd)
            {
                return;
            }
            SubUnit target = GetTarget(buffData);
            if (target == null || target.IsDie || buffData.FromUnit == null)
            {
                return;
            }
            // The damage reflected is Value percent of Damage. Example: 1000 damage with Value 30
            // reflects 300.
            int damage = (buffData.Damage * buffData.Value / 100f).int_value;
            // A positive DamageLimit caps the reflection at DamageLimit percent of the source's
            // BaseAttack. With 20 and BaseAttack 1000, the 300 above drops to 200. A limit of zero
            // or below means no cap.
            Fix maxDamage = buffData.Other.QueryFix64("DamageLimit");
            if (maxDamage > 0)
            {
                maxDamage = maxDamage / 100 * buffData.FromUnit.UnitData.BaseAttack;
                if (damage > maxDamage)
                {
                    damage = maxDamage.int_value;
                }
            }
            target.Damage(damage, false, buffData.FromUnit.Id, 100L, 0);
        }

        //释放缓存Buff
        public void ReleaseBuffCount(BuffData buffData, bool isAdd)
        {
            // On add, finds the owner's buff whose Id is set by SonId and calls InvokeOnceBuff on
            // it with false. For a buff handled by ElectricReturn, this runs its release path.
            if (!isAdd)
            {
                return;
            }
            long buffID = buffData.Other.QueryLong("SonId");
            BuffData sonBuff = buffData.Unit?.BuffComponent?.GetBuff(buffID) ?? null;

            if (sonBuff != null)
            {
                buffData.Unit?.BuffComponent?.InvokeOnceBuff(sonBuff, false, true);
            }
        }

        /// <summary>
        /// A handler that has no effect on either call.
        /// </summary>
        public void ShowEffect(BuffData buffData, bool isAdd)
        {
        }

        /// <summary>
        /// Adds the son buff to the owner when the stack count becomes exactly Value. Because the
        /// test is an equality, stacking beyond that count does not fire it again.
        /// </summary>
        private void SkiilAfterUpAtk(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.RefCounter.RefCount == buffData.Value)
            {
                BuffData sonBuffData = buffData.SonBuffData;
                if (sonBuffData != null)
                {
                    // The son buff takes DamagePercent as its strength, and its Id is reset to its
                    // config Id before it is added.
                    sonBuffData.Value = buffData.DamagePercent;
                    sonBuffData.Id = sonBuffData.Config.Id;
                    AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                }
            }
        }
        /// <summary>
        /// The same handler as the attack version, differing only in the son buff it is configured
        /// with: the son buff is added once when the stack count becomes exactly Value.
        /// </summary>
        private void SkiilAfterUpHp(BuffData buffData, bool isAdd)
        {
            if (isAdd && buffData.RefCounter.RefCount == buffData.Value)
            {
                BuffData sonBuffData = buffData.SonBuffData;
                if (sonBuffData != null)
                {
                    sonBuffData.Value = buffData.DamagePercent;
                    sonBuffData.Id = sonBuffData.Config.Id;
                    AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                }
            }
        }
        /// <summary>
        /// Keeps the son buff's layer equal to the number of units of the configured kind on the
        /// field, counted once on add and then updated as units appear or die.
        /// </summary>
        private void UnitAliveNumBuff(BuffData buffData, bool isAdd)
        {
            if (!isAdd || buffData.Unit == null)
            {
                return;
            }
            SubUnit attrUnit = buffData.Unit;
            // Units are matched either by a single unit id taken from Value or by the UnitList
            // setting. When both are missing, an error is logged and nothing is done.
            int unitId = buffData.Value.int_value;
            List<int> unitIds = buffData.Other.QueryIntList("UnitList", false);
            if (unitId == 0)
            {
                if (unitIds == null || unitIds.Count == 0)
                {
                    Log.Error($"UnitAliveNumBuff 没有填写正确的单位");
                    return;
                }
            }
            LongArray calUnits = null;
            string log = string.Empty;
            // DamagePercent chooses which sides are counted: 0 counts both camps, a positive value
            // counts the enemy camp, and a negative value counts the owner's camp.
            if (buffData.DamagePercent == 0)
            {
                calUnits = UnitHelper.Instance.GetAllUnit(BattleCamp.Player, attrUnit, false, unitId, calUnits, unitIds);
                calUnits = UnitHelper.Instance.GetAllUnit(BattleCamp.Enemy, attrUnit, false, unitId, calUnits, unitIds);
                if (GlobalConstant.PrintBattleLog)
                {
                    log += "全场";
                }
            }
            else
            {
                BattleCamp camp = buffData.DamagePercent > 0 ? buffData.Unit.EnemyCamp : buffData.Unit.BattleCamp;
                calUnits = UnitHelper.Instance.GetAllUnit(camp, attrUnit, false, unitId, calUnits, unitIds);
                if (GlobalConstant.PrintBattleLog)
                {
                    log += buffData.DamagePercent > 0 ? "敌方场上" : "己方场上";
                }
            }
            // The layer is the count of matching units; each change is applied to the owner.
            int layerUnitCount = calUnits?.Count ?? 0;
            // AddLayer binds the owner, the buff and the side label, so that both the first count
            // and later updates go through AddBuffLayer in the same way.
            void AddLayer(int layer) => AddBuffLayer(attrUnit, buffData, layer, log);
            // The id array is disposed once its length has been read; only the count is kept.
            calUnits?.Dispose();

            AddLayer(layerUnitCount);
            // After the initial count, the layer follows units of the matching kind as they die or
            // appear.
            // UnitAlive carries true when a unit appears and false when it dies.
            buffData.Subscribe<long, bool>("UnitAlive", (aliveUnitId, isAlive) =>
            {
                // Each event is checked against the same unit filter and side rule that were used
                // for the first count, and layerUnitCount is then moved by one.
                SubUnit attrTarget = buffData.BattleField.GetUnit(aliveUnitId, true);
                if (attrTarget != null && (attrTarget.UnitId == unitId || unitIds != null && unitIds.Contains(attrTarget.UnitId)) &&
                    (buffData.DamagePercent == 0 || attrTarget.BattleCamp == (buffData.DamagePercent > 0 ? attrUnit.EnemyCamp : attrUnit.BattleCamp)))
                {
                    if (isAlive)
                    {
                        AddLayer(++layerUnitCount);
                    }
                    else
                    {
                        AddLayer(--layerUnitCount);
                    }
                }
            });
        }

        /// <summary>
        /// Changes the son buff's stacks on the unit so that they follow the layer count. Son buffs
        /// that are Auto-triggered and reuse or once-only are fired once per unit of change. Other
        /// son buffs receive one AddBuff whose OnceCount is the difference.
        /// </summary>
        private void AddBuffLayer(SubUnit unit, BuffData buffData, int layer, string log = "")
        {
            UnitBuffComponent attrBuff = unit.BuffComponent;
            if (attrBuff == null)
            {
                return;
            }

            // The default step is measured from LastIntValue. For multi-stack son buffs it is
            // replaced by the difference from the stacks the unit already has.
            int count = layer - buffData.LastIntValue;
            int oldCount = 0;
            if (attrBuff.ExistBuff(buffData.SonBuffData.Id))
            {
                oldCount = attrBuff.GetBuff(buffData.SonBuffData.Id).RefCounter.RefCount;
            }      
            
            // When OnceCount is above 1, each add provides that many stacks, so the step is
            // divided and rounded up. Example: layer 5, old 1, OnceCount 3 gives ceil(4/3) = 2
            // adds.
            if (buffData.SonBuffData.MaxCount > 1)
            {
                count = layer - oldCount;
                if (buffData.SonBuffData.OnceCount > 1) {
                    count = UnityEngine.Mathf.CeilToInt(count * 1f / buffData.SonBuffData.OnceCount);
                }
            }

            // The unit from GetTarget is passed to AddBuff as the third argument, and the owner is
            // used when there is none.
            SubUnit targetUnit = GetTarget(buffData) ?? buffData.Unit;
            // For reusable or once-only son buffs that are Auto-triggered, the sign of OnceCount
            // encodes the direction and AddBuff is called abs(count) times. A count of zero does
            // nothing.
            if (buffData.SonBuffData.IsReuse || buffData.SonBuffData.IsOnce)
            {
                if (buffData.SonBuffData.TriggerType == MethodTriggerType.Auto)
                {
                    if (count == 0)
                    {
                        return;
                    }
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] {log}，触发次数[{count}|{layer}]", buffData.Unit.IsEnemy);
                    }
                    buffData.SonBuffData.OnceCount = Math.Abs(buffData.SonBuffData.OnceCount) * ((count > 0) ? 1 : -1);
                    count = Math.Abs(count);
                    for (int i = 0; i < count; i++)
                    {
                        AddBuff(buffData.SonBuffData, unit, targetUnit);
                    }
                    return;
                }
            }
            // A layer that equals the existing stacks is a no-op.
            if (layer == oldCount)
            {
                return;
            }
            if (GlobalConstant.PrintBattleLog)
            {
                buffData.BattleField.BattleInfo.AddLog($"{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitId)}] {log}，层数[{oldCount}->{layer}]", buffData.Unit.IsEnemy);
            }
            // OnceCount becomes the signed difference. Example: 3 existing stacks with a layer of
            // 1 give -2.
            buffData.SonBuffData.OnceCount = layer - oldCount;
            AddBuff(buffData.SonBuffData, unit, targetUnit);
        }

        // 通用联动类buff
        public void LinkUnit(BuffData buffData, bool isAdd)
        {
            // Links every unit holding this buff from the same source, in a list stored in the
            // battle data of the source's side. When one unit loses the buff, the buff can be
            // removed from all the linked units.
            if (buffData.Unit == null || buffData.FromUnit == null)
            {
                return;
            }
            bool isEnemy = buffData.FromUnit.IsEnemy;
            DData attrData = buffData.BattleField.BattleInfo.GetData(isEnemy);
            long buffId = buffData.Id;
            // The key combines the source unit's Id with the buff Id, so each source and buff pair
            // has its own list.
            string key = $"LinkBuff_{buffData.FromUnit.Id}_{buffId}"; //关联buff 数据
            List<long> linkUnitIds = attrData.QueryLongList(key, false);
            if (linkUnitIds == null)
            {
                if (!isAdd) {
                    return;
                }
                linkUnitIds = new List<long>();
                attrData.Set(key, linkUnitIds);
            }
            // selfCallBack is true when the source removes the buff from itself. With
            // DamagePercent 0, that always ends the whole link.
            bool selfCallBack = buffData.Unit == buffData.FromUnit;
            long unitId = buffData.Unit.Id;
            int num = buffData.Value.int_value;
            int n2 = buffData.DamagePercent.int_value;

            // On add, each unit is registered once. LastIntValue stores its 1-based position in
            // the list so that removal can find its slot.
            if (isAdd)
            {
                if (linkUnitIds.Contains(unitId))
                {
                    return;
                }
                linkUnitIds.Add(unitId);
                buffData.LastIntValue = linkUnitIds.Count;
            }
            else
            {
                // A removal with LastIntValue 0 (never registered, or already handled) changes
                // nothing.
                if (buffData.LastIntValue > 0)
                {
                    // The slot is set to 0 rather than removed, which keeps the positions stored
                    // by the other units valid.
                    int currentIndex = buffData.LastIntValue - 1;
                    if (linkUnitIds.Count > currentIndex && linkUnitIds[currentIndex] == unitId)
                    {
                        linkUnitIds[currentIndex] = 0;
                    }
                    buffData.LastIntValue = 0;
                    // Counts the linked units that are still alive and stops once the count passes
                    // Value (num), since only whether it exceeds num matters.
                    int count = 0;
                    for (int i = 0; i < linkUnitIds.Count; i++)
                    {
                        if (linkUnitIds[i] > 0)
                        {
                            SubUnit linkUnit = buffData.BattleField.GetUnit(linkUnitIds[i], false);
                            if (linkUnit != null && !linkUnit.IsDie)
                            {
                                count++;
                                if (count > num)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    //上一次释放buff 还是回调buff
                    bool flag = count <= num;
                    // The link is broken up when the living linked units number at most Value.
                    // Example: with Value 1, two survivors keep it and one survivor ends it.
                    if (n2 == 0)
                    {
                        if (selfCallBack)
                        {
                            flag = true;
                        }
                    }
                    if (flag)
                    {
                        // The list is deleted before the other units lose the buff. Any removal
                        // call that then arrives for this key finds no list and returns at the
                        // !isAdd check.
                        attrData.Remove(key);
                        // 最后关闭buff  
                        for (int i = 0; i < linkUnitIds.Count; i++)
                        {
                            // The unit being removed is skipped because it is already losing the
                            // buff.
                            if (linkUnitIds[i] > 0 && linkUnitIds[i] != unitId)
                            {
                                SubUnit linkUnit = buffData.BattleField.GetUnit(linkUnitIds[i], false);
                                if (linkUnit != null)
                                {
                                    linkUnit.BuffComponent?.RemoveBuff(buffId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the buff is active, changes the selection state of the source unit: AddCanSelect
        /// on add and ReleaseCanSelect(-1) on removal. The two calls are meant to pair up.
        /// </summary>
        private void FromCantSelect(BuffData buffData, bool isAdd)
        {
            if (buffData.FromUnit == null)
            {
                return;
            }
            if (buffData.FromUnit is not SubUnit subUnit)
            {
                return;
            }
            if (isAdd)
            {
                subUnit.AddCanSelect();
            }
            else
            {
                subUnit.ReleaseCanSelect(-1);
            }
        }

        //虚空遁地
        private void GroundRecover(BuffData buffData, bool isAdd)
        {
            // Sends the owner underground once per step of lost HP, where a step is Value percent
            // of MaxHp. It only acts on add, with a positive Value and a living owner.
            if (isAdd && buffData.Unit != null && buffData.Value > 0)
            {
                UnitLifeComponent lctr = buffData.Unit.LifeComponent;
                if (lctr != null && lctr.CurHp > 0)
                {
                    // The HP lost is taken as CostHp + CureHp.
                    int lostHP = lctr.CostHp + lctr.CureHp;
                    // Steps are counted by truncating. Example: MaxHp 1000 with Value 20 gives 200
                    // per step, so 450 lost HP counts as 2.
                    int count = (lostHP / (lctr.MaxHp / 100f * buffData.Value)).int_value;
                    // LastIntValue holds the last step handled, so a trigger inside the same step
                    // does nothing.
                    if (buffData.LastIntValue == count)
                    {
                        return;
                    }
                    buffData.LastIntValue = count;
                    if (GlobalConstant.PrintBattleLog)
                    {
                        buffData.BattleField.BattleInfo.AddLog($"[{UnitHelper.Instance.GetUnitFullName(buffData.Unit.UnitData.UnitId)}]触发虚空遁地[{count}]:[{lostHP}]-[{lctr.MaxHp}]", buffData.Unit.IsEnemy);
                    }
                    // The ground component is created the first time it is needed and reused after
                    // that.
                    UnitGroundComponent groundComponent = buffData.Unit.Logic.GetComponent<UnitGroundComponent>();
                    if (groundComponent == null)
                    {
                        groundComponent = buffData.Unit.Logic.AddComponent<UnitGroundComponent>();
                    }
                    // The first callback adds the son buff and the second removes it, each only if
                    // the owner is alive. The call runs as a coroutine without being awaited.
                    groundComponent.EnterGroundEx(() =>
                    { 
                        if (buffData.Unit != null && !buffData.Unit.IsDie)
                        { 
                            SingleComponent<BuffHelper>.Instance.AddBuff(buffData.SonBuffData, buffData.Unit, buffData.Unit);
                        }
                    }, () =>
                    {
                        if (buffData.Unit != null && !buffData.Unit.IsDie)
                        {
                            UnitBuffComponent bcmt = buffData.Unit.BuffComponent;
                            if (bcmt != null && bcmt.ExistBuff(buffData.SonBuffData.Id))
                            {
                                bcmt.RemoveBuff(buffData.SonBuffData.Id);
                            }
                        }
                    }, 5).Coroutine();
                }
            }
        }

        //吞噬类召唤物类Buff
        private void SwallowSummon(BuffData buffData, bool isAdd)
        {
            // Lets the owner swallow a summon it targets, at most once per buff. The buff first
            // interrupts the owner's attack and puts it in the Skill state, and then starts
            // DoSwallow.
            if (isAdd && buffData.Unit != null && buffData.TargetUnit != null && buffData.TargetUnit.UnitData.IsSummon)
            {
                // LastIntValue works as a once-only latch; nothing here sets it back to 0.
                if (buffData.LastIntValue > 0)
                {
                    return;
                }
                buffData.LastIntValue = 1;
                buffData.Unit.UnitData.InterruptAttack = true;
                // The Id is captured so that the callbacks can tell when this BuffData has been
                // given a different Id in the meantime.
                long buffID = buffData.Id;
                // When the Skill state ends, the owner goes back to Idle, unless the buff's Id has
                // changed or the buff has lost its owner.
                buffData.Unit.SetUnitState(UnitState.Skill, () =>
                {
                    if (buffID != buffData.Id || buffData.Unit == null)
                    {
                        return;
                    }
                    buffData.Unit.SetUnitState(UnitState.Idle, null, true, 1f);
                });
                DoSwallow(buffData, buffID).Coroutine();
            }
        }

        /// <summary>
        /// Waits 200 on the battle timer, then calls AddSkillCoolTime(100, true) on the owner. Both
        /// steps use the buff's cancellation token.
        /// </summary>
        private async ETVoid DoSwallow(BuffData buffData, long buffID)
        {
            await buffData.BattleField.MsgManager.TimerComponent.WaitAsync(200, buffData.CancellationToken);
            // After the wait, a buff that has been disposed or given a new Id cancels the swallow
            // and logs both Ids.
            if (buffData.IsDisposed || buffID != buffData.Id)
            {
                Log.Debug($"吞噬取消 {buffID} - {buffData.Id}");
                return;
            }

            await buffData.Unit.AddSkillCoolTime(100, true, buffData.CancellationToken);
        }

        /// <summary>
        /// Runs the given callback when one is provided.
        /// </summary>
        private void OnSwallowSummon(SubUnit unit, System.Action action)
        {
            if (action != null)
            {
                action.Invoke();
            }
        }

        //额外攻击召唤物-游兽初阶
        private void ExtShootSummon(BuffData buffData, bool isAdd)
        {
            // Fires Value extra bullets at enemy summons. Each summon in range is shot once in
            // list order, and any shots left over are spread at random among the summons already
            // hit.
            if (isAdd && buffData.Unit != null)
            {
                int Count = buffData.Value.int_value;
                if (Count <= 0)
                {
                    return;
                }
                // A pooled array records the summons hit in the first pass. It is returned to the
                // pool after both passes.
                long[] shootUnitIds = Pools.GetArray<long>(Count);
                int size = 0;
                // The damage multiplier is DamagePercent / 100 when DamagePercent is positive, and
                // 1 otherwise.
                Fix fixDamagePercent = buffData.DamagePercent > 0 ? buffData.DamagePercent / 100 : Fix.one;
                //优先攻击召唤物
                using (LongArray enemyIds = buffData.BattleField.BattleUnit.GetUnitBySkillSite(buffData.Unit.EnemyCamp, SkillSite.Summon, buffData.Unit))
                {
                    for (int i = 0; i < enemyIds.Count; i++)
                    {
                        long enemyId = enemyIds[i];
                        if (buffData.Unit.IsDie)
                        {
                            break;
                        }
                        SubUnit enemy = buffData.BattleField.GetUnit(enemyId, true);
                        // A summon must be alive, selectable, and closer than the owner's AtkArea
                        // to be shot in the first pass.
                        if (enemy != null && !enemy.IsDie && !enemy.CantSelected
                            && FixHelper.GetArea( enemy.Position, buffData.Unit.Position) < buffData.Unit.UnitData.AtkArea)
                        {
                            BulletFactory.ShootBulletEx(buffData.Unit, enemy, Count == buffData.Unit.UnitData.AtkCount, fixDamagePercent);
                            Count--;
                            if (Count <= 0)
                            {
                                break;
                            }
                            // The summon that uses up the last shot is not recorded, which is
                            // harmless because no shots remain for the second pass.
                            shootUnitIds[size++] = enemyId;
                        }
                    }
                }
                //剩余次数随机攻击已攻击过的召唤物
                if (Count > 0 && size > 0)
                {
                    // Without any summon hit in the first pass, size is 0 and the leftover shots
                    // are dropped. Count is not decreased here, so exactly Count random shots are
                    // fired.
                    for (int i = 0; i < Count; i++)
                    {
                        if (buffData.Unit.IsDie)
                        {
                            break;
                        }
                        SubUnit enemy = buffData.BattleField.GetUnit(shootUnitIds[buffData.Unit.Random.Next(size)], true);
                        if (enemy != null && !enemy.IsDie)
                        {
                            BulletFactory.ShootBulletEx(buffData.Unit, enemy, Count == buffData.Unit.UnitData.AtkCount, fixDamagePercent);
                        }
                    }
                }
                // The array goes back to the pool before the fight infos for the owner's Id are
                // released.
                Pools.Release<long>(shootUnitIds);
                buffData.BattleField.FightComponent.ReleaseFightInfos(buffData.Unit.Id);
            }
        }
        /// <summary>
        /// Raises the owner's anger by Value on each add, clamped to 0..MaxCount, and shows it on
        /// the bar. A full bar grants a DamagePercent attack bonus, which is withdrawn once anger
        /// drops below full or the buff is removed.
        /// </summary>
        private void Angry(BuffData buffData, bool isAdd)
        {
            // On removal, the bonus is withdrawn by setting the registered PropertyValue to 0 and
            // dropping the reference.
            if (!isAdd) {
                if (buffData.LastPropertyValue != null) {
                    buffData.LastPropertyValue.Value = 0;
                    buffData.LastPropertyValue = null;
                }
            } else {
                if (buffData.Unit != null && !buffData.Unit.IsDie) {
                    int num = isAdd ? buffData.Value.int_value : 0;
                    BattleData data = buffData.Unit.UnitData.BattleData;
                    // Anger is kept in the unit's BattleData, so it adds up across triggers.
                    // Example: MaxCount 100, anger 90, Value 20 gives 110, which is clamped to
                    // 100.
                    data.Anger += num;
                    if (data.Anger > buffData.MaxCount) {
                        data.Anger = buffData.MaxCount;
                    } else if (data.Anger < 0) {
                        data.Anger = 0;
                    }
                    // The bar shows anger as a fraction of MaxCount, for example 50 of 100 shown
                    // as 0.5.
                    Fix angled = (data.Anger * Fix.one / buffData.MaxCount);
                    buffData.Unit.BarComponent.RefreshOther(angled.flt_value, true);
                    // The bonus is created only once while the bar stays full. Later full triggers
                    // see an existing PropertyValue and skip it.
                    if (data.Anger >= buffData.MaxCount)
                    {
                        if (buffData.LastPropertyValue == null)
                        {
                            // The bonus is DamagePercent / 100 and is registered under AtkPercent.
                            // Leaving full zeroes it and drops the reference, so the next full bar
                            // creates a new one.
                            buffData.LastPropertyValue = PropertyValue.Create(buffData.DamagePercent / 100, true);
                            buffData.Unit.UnitAttr.Refresh("AtkPercent", buffData.LastPropertyValue);
                        }
                    } else if (buffData.LastPropertyValue != null)
                    {
                        buffData.LastPropertyValue.Value = 0;
                        buffData.LastPropertyValue = null;
                    }
                }
            }
        }
    }
}
