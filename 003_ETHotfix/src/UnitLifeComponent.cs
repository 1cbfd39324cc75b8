/*
 * Tracks a battle unit's health as a running damage total: current HP is max HP minus that total,
 * and shield values are read live from the unit's data. Healing passes through GetRealCure, which
 * scales the raw amount by several cure ratios, divides by a reduction factor and hands part of it
 * to life-steal buff owners. DoCure then lowers the total, turns overheal into a buff when a
 * save-overcure buff is present, and fires cure triggers and messages. DoDamage lets the shield
 * absorb first, runs pre-death triggers and then raises the total, capped at max HP. FixHp and
 * FillHp set the total directly, and a survive loop started at battle start drains HP over the
 * unit's life time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class UnitLifeComponent : BattleComponent
    {
        /// <summary>
        /// The only stored health value. CurHp is derived from it, so adding to it lowers HP.
        /// DoCure clamps it at 0 and DoDamage caps it at MaxHp.
        /// </summary>
        private int m_CostHp = 0;
        public int CurHp
        {
            get
            {
                // Computed on every read, so a change to UnitData.Hp moves CurHp while the damage
                // taken stays the same; MaxHp 1000 with 300 taken gives 700.
                return MaxHp - m_CostHp;
            }
        }
        public int MaxHp
        {
            get { return m_Unit.UnitData.Hp; }
        }

        public int CurShield
        {
            get { return m_Unit.UnitData.Shield.TotalRemainShield; }
        }
        public int MaxShield
        {
            get { return m_Unit.UnitData.Shield.TotalShield; }
        }
        public Fix64 HpPercent
        {
            get
            {
                // Units with no max HP report 0 instead of dividing by zero.
                if (MaxHp <= 0)
                {
                    return Fix64.zero;
                }
                // Fix64 result in 0..1 for normal values; 700 of 1000 gives 0.7.
                return CurHp / (Fix64)MaxHp;
            }
        }
        public Fix64 ShieldPercent
        {
            get
            {
                // Same zero guard as HpPercent, applied to the shield total.
                if (MaxShield <= 0)
                {
                    return Fix64.zero;
                }
                return CurShield / (Fix64)MaxShield;
            }
        }

        //上次治疗数值（用于上报治疗量，可能溢出）
        public int LastCureHp { get; private set; }
        //上次治疗技能种类
        public int LastCureSkillKind { get; private set; }
        //上次扣血（用于上报扣血量，可能溢出）
        public int LastCostHp { get; private set; }

        //当前治疗量（累计，从新开始）
        public int CureHp { get; private set; }
        //当前扣血量（累计，从新开始）
        public int CostHp => m_CostHp;

        //是否显示血条
        private bool m_IsShow;
        /// <summary>
        /// Owner unit, set in OnAwake and cleared in OnDisposed; almost every member dereferences
        /// it.
        /// </summary>
        private SubUnit m_Unit;

        //生存检测协程
        private BattleCancellationTokenSource m_SurviveCancel;

        protected override void OnAwake()
        {
            // Registers this component on the unit, which lets other units' life components reach
            // it, for example the looter lookup in GetRealCure.
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.LifeComponent = this;
            CureHp = 0;
            LastCureHp = 0;

            m_CostHp = 0;
            //城堡、无血条的、boss 不显示
            var isShow = !m_Unit.IsCastle && m_Unit.UnitData.ExistHp && !m_Unit.UnitData.IsInvincible && (!m_Unit.IsBoss || m_Unit.IsSummon);
            // A NoShowLife flag in the unit's reference data hides the bar even when every other
            // condition allows it.
            isShow = isShow && !m_Unit.RefData.Other.QueryBoolean("NoShowLife");
            RefreshShow(isShow);
        }

        /// <summary>
        /// Stores the flag and, only when it is true, starts the survive loop at once if the unit
        /// already has a battle type and the field is in battle, or else waits for StartBattle. A
        /// hidden unit never reaches the survive loop through this method.
        /// </summary>
        public void RefreshShow(bool isShow)
        {
            m_IsShow = isShow;
            if (m_IsShow == true)
            {
                if ((int)m_Unit.BattleType != (int)UnitBattleType.None && m_Unit.BattleField.InBattle)
                {
                    OnStartBattle();
                }
                else
                {
                    this.Subscribe("StartBattle", OnStartBattle, true);
                }
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The survive loop reads m_Unit on every step, so it is cancelled before the reference
            // is cleared below.
            StopSurviveTask();

            m_Unit.LifeComponent = null;
            m_Unit = null;
        }

        private void OnStartBattle()
        {
            // Runs without awaiting. DoSurviveTask stops any earlier loop first, so a repeated
            // StartBattle does not leave two loops draining HP.
            DoSurviveTask().Coroutine();
        }

        /// <summary>
        /// 获取真实治疗值
        /// </summary>
        public int GetRealCure(int cureHp, SubUnit fromUnit, string cureType = "None")
        {
            // A NoCure buff blocks every heal except the Custom type, matching the check in
            // DoCure.
            if (cureType != "Custom" && m_Unit.BuffComponent.ExistBuff(BuffType.NoCure))
            {
                return 0;
            }
            // The ratio starts from the target's own cure percent, and each bonus below is added
            // to it.
            Fix64 cureRatio = m_Unit.UnitData.CurePercent;
            //关羽的第二段之后，就免疫被治疗削弱了.buff值不为0表示开启免疫了
            if (fromUnit?.UnitId != 12001 || m_Unit.UnitData.GetBuffValue(628) == Fix64.zero)
            {
                cureRatio += m_Unit.UnitData.GetBuffValue(629);
            }
            //周瑜、诸葛恪的光环
            Fix64 lowHpCureTarget = m_Unit.UnitData.GetBuffValue(670);
            // When buff value 670 is positive, the bonus applies only while HP percent (0..100) is
            // at or below the LowHpLine of the target's CuredAppend buff.
            if (lowHpCureTarget > 0)
            {
                BuffData buff = m_Unit.BuffComponent.GetBuff(BuffType.CuredAppend);
                cureRatio += (HpPercent * 100) <= buff.Other.QueryFix64("LowHpLine").int_value ? lowHpCureTarget : Fix64.zero;
            }
            //治疗目标治疗加成（陆逊光环、杨阜、周泰der神力）和治疗加成
            if (fromUnit?.UnitData != null)
            {
                // Healer-side bonuses apply only when a healer with data is given; a null fromUnit
                // skips this block and the reduction bonus below.
                cureRatio += fromUnit.UnitData.CureTarget;
                cureRatio += fromUnit.UnitData.GetBuffValue(671);
                cureRatio += fromUnit.UnitData.GetExtAttrValue(fromUnit.UnitAttr, "ExtCureTarget", m_Unit.UnitData);

                //自己的治疗量受到魏延冰影响
                Fix64 weiyanIce = fromUnit.UnitData.GetBuffValue(670);
                // Same low-HP rule as above, but the buff value and line come from the healer,
                // while the HP percent is still the target's.
                if (weiyanIce > 0)
                {
                    BuffData buff = fromUnit.BuffComponent.GetBuff(BuffType.CuredAppend);
                    cureRatio += (HpPercent * 100) <= buff.Other.QueryFix64("LowHpLine").int_value ? weiyanIce : Fix64.zero;
                }
                //如果是自己治疗自己，吃对方的治疗削弱属性
                if (fromUnit == m_Unit)
                {
                    // A self-heal subtracts this unit's CureSelfDec attribute from the ratio.
                    cureRatio -= m_Unit.UnitAttr.Get("CureSelfDec");
                }
            }

            //治疗减免被治疗减免加成
            Fix64 cureDec = m_Unit.UnitData.CureDec;
            if (fromUnit?.UnitData != null)
            {
                cureDec += fromUnit.UnitData.CureTargetDec;
            }

            // A divisor below one is raised to one, so the reduction can never enlarge the heal.
            if (cureDec < Fix64.one)
            {
                if (GlobalConstant.PrintBattleLog)
                {
                    Log.Error($"{m_Unit.GetName()}  治疗减免比例异常 {cureDec}，已修正为1");
                }
                cureDec = Fix64.one;
            }

            // For example 100 raw with ratio 1.2 and divisor 1.5 gives 100 × 0.8 = 80.
            cureHp = (cureHp * (cureRatio / cureDec)).int_value;

            //受到的治疗按比例转为吸取属性，只从这一次治疗中吸取
            List<long> lootBuffIdList = m_Unit.BuffComponent?.GetBuffList(BuffType.LootLife);
            // Each active LootLife buff hands a share of this heal to a looter, and the shares are
            // subtracted from what the target keeps.
            if (lootBuffIdList != null)
            {
                var totalLootHp = 0;
                for (int i = 0; i < lootBuffIdList.Count; i++)
                {
                    BuffData buffData = m_Unit.BuffComponent?.GetBuff(lootBuffIdList[i]);
                    if (buffData == null || !buffData.IsActive)
                    {
                        continue;
                    }
                    SubUnit targetLooter = buffData.FromUnit;
                    var targetUnitId = buffData.Other.QueryLong("CustomTargetId");
                    // A CustomTargetId in the buff replaces the buff's source as the looter.
                    if (targetUnitId > 0)
                    {
                        targetLooter = BattleField.GetUnit(targetUnitId);
                    }
                    //治疗者有自己生命属性
                    if (targetLooter?.LifeComponent != null && targetLooter.BattleData != null)
                    {
                        //这一帧没有吸取过
                        Fix64 lastLootTime = targetLooter.BattleData.QueryFix64("LootTime");
                        // One looter is fed at most once per unit of FixedTime. The stamp sits on
                        // the looter, so two buffs pointing at the same looter within that time
                        // pay out only once.
                        if (BattleField.FrameTimer.FixedTime - lastLootTime < Fix64.one)
                        {
                            continue;
                        }
                        targetLooter.BattleData.SetOther("LootTime", BattleField.FrameTimer.FixedTime);

                        // Buff value is a percentage; value 20 on an 80 heal gives 16 to the
                        // looter.
                        var lootHp = (buffData.Value / Fix64.hundred * cureHp).int_value;
                        totalLootHp += lootHp;
                        //吸取：产生治疗
                        targetLooter.LifeComponent.DoCure(lootHp, fromUnit, "Loot", false);
                    }
                }
                // With two 20% looters on an 80 heal, 32 is removed and the target keeps 48.
                cureHp -= totalLootHp;
            }
            return cureHp;
        }

        /// <summary>
        /// 给单位治疗
        /// </summary>
        public int DoCure(int cureHp, SubUnit fromUnit, string cureType = "None", bool isReal = false, int skillKind = 0)
        {
            // No healing once the battle is over or the unit is dead; 0 is reported.
            if (BattleField.IsOver || m_Unit.IsDie)
            {
                return 0;
            }

            bool isKillCure = false;
            // The Custom type bypasses the NoCure block and also skips the DamageCount credit at
            // the end.
            if (cureType == "Custom")
            {
                isKillCure = true;
            }
            if (!isKillCure && m_Unit.BuffComponent.ExistBuff(BuffType.NoCure))
            {
                return 0;
            }
            // isReal true means the caller already has the final amount, and the ratio step is
            // skipped.
            if (!isReal)
            {
                cureHp = GetRealCure(cureHp, fromUnit, cureType);
            }

            // Kept so the actual HP gained can be measured after clamping.
            int oldCost = m_CostHp;
            m_CostHp -= cureHp;

            //溢出的治疗量转化为一次溢出治疗buff
            var buff = m_Unit.BuffComponent.GetBuff(BuffType.SaveOverCure);
            // LastIntValue is set to 1 whether or not this heal overflows, so only the first cure
            // after the buff appears is checked for overheal.
            if (buff != null && buff.LastIntValue == 0)
            {
                buff.LastIntValue = 1;
                // A negative total here is the overheal amount, before the clamp below.
                if (m_CostHp < 0)
                {
                    var buffAnyFatal = new DData();
                    // Buff ids are built from the source buff id shifted left by 8, with the child
                    // at +1; buff id 3 gives 768 and 769.
                    buffAnyFatal.SetInt("Id", buff.BuffId << 8);
                    buffAnyFatal.Set("BuffType", BuffType.BindBuff);
                    buffAnyFatal.SetFix64("LastTime", buff.LastTime);
                    var buffAnyFatalData = new UnitBuffConfig();
                    buffAnyFatalData.Build(buffAnyFatal);
                    var buffAnyFatalRuntime = BuffData.Create(buffAnyFatalData);
                    var buffAnyFatalSon = new DData();
                    buffAnyFatalSon.SetInt("Id", (buff.BuffId << 8) + 1);
                    buffAnyFatalSon.Set("BuffType", BuffType.OverCure);
                    buffAnyFatalSon.Set("MethodTriggerType", MethodTriggerType.AnyHited);
                    // The child's value is the overheal; a total of -50 stores 50.
                    buffAnyFatalSon.SetFix64("Value", Fix64.New(-m_CostHp));
                    var buffAnyFatalSonData = new UnitBuffConfig();
                    buffAnyFatalSonData.Build(buffAnyFatalSon);
                    var buffAnyFatalSonRuntime = BuffData.Create(buffAnyFatalSonData);
                    buffAnyFatalRuntime.AddSonBuff(buffAnyFatalSonRuntime);
                    SingleComponent<BuffHelper>.Instance.AddBuff(buffAnyFatalRuntime, m_Unit);
                }
            }
            //过度治疗就设置为0
            m_CostHp = Mathf.Max(0, m_CostHp);

            //改为计算真实治疗
            var curCost = oldCost - m_CostHp;

            CureHp += curCost;
            LastCureHp = curCost;
            LastCureSkillKind = skillKind;
            m_Unit.UnitData.TempCostHp = m_CostHp;

            //敌方部队变化
            if (m_Unit.UnitData.IsEnemy && !m_Unit.UnitData.IsSummon)
            {
                bool isChangeTeamHp = true;
                if (m_Unit.BattleField.BattleKind == BattleKind.Against)
                {
                    if (!m_Unit.UnitData.IsCastleTarget && !m_Unit.UnitData.IsCharger)
                    {
                        isChangeTeamHp = false;
                    }
                }
                else if (m_Unit.BattleField.BattleKind >= BattleKind.CampaignKillSimpleNormal && !m_Unit.IsCastle)
                {
                    isChangeTeamHp = false;
                }
                if (isChangeTeamHp)
                {
                    // Negative delta, because team HP is fed with damage-signed values.
                    BattleField.RefreshTeamHp(m_Unit.TeamData, -curCost);
                }
            }

            //我方 血量增加
            //buff：释放张角
            m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.ChangeHp);
            //buff：自己被治疗（兀突骨身上的buff）、buff 治疗触发（被治疗后反伤、治疗后触发buff）
            m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.Cure);
            //治疗目标（陆逊、刘备）、治疗目标排除自己（司马懿）
            if (fromUnit?.UnitData != null)
            {
                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, fromUnit.Id, m_Unit.Id, MethodTriggerType.CureTarget);
            }

            // Reports the clamped gain, not the requested amount.
            BattleField.MsgManager.Publish("Cure", m_Unit.Id, curCost, cureType);

            RefreshHp();
            // A Custom heal returns here and is not credited to the healer.
            if (isKillCure) { return curCost; }
            // With no healer given, the credit goes to the unit itself.
            m_Unit.DamageCount(fromUnit ?? m_Unit, curCost, (int)HeroBaseChange.CureHp, skillKind);
            return curCost;
        }
        
        /// <summary>
        /// 伤害扣血
        /// </summary>
        /// <param name="damage">伤害值</param>
        /// <param name="resDamage">溢出的伤害值</param>
        /// <param name="isInt">是否是整数伤害</param>
        /// <param name="damageType">伤害类型</param>
        /// <param name="fromUnit">伤害来自哪个单位</param>
        public void DoDamage(int damage, out int resDamage, bool isInt = false, SubUnit fromUnit = null, long damageType = 0)
        {
            // Records the damage as passed in, before the camp reduction, the minimum of 1 and the
            // shield.
            LastCostHp = damage;
            //受到比例伤害增加或者减少
            Fix64 periodAddPercent = m_Unit.UnitData.GetBuffValue(561);
            // Buff value 561 cuts damage from units of the other real camp by that fraction; 0.25
            // on 200 leaves 150.
            if(periodAddPercent > 0 && fromUnit != null && fromUnit.UnitData.RealCamp != m_Unit.UnitData.RealCamp)
            {
                int reduceValue = (periodAddPercent * damage).int_value;
                damage = damage - reduceValue;
            }
            // Zero or negative damage becomes 1, so every call that gets here costs at least one
            // point.
            if (damage <= 0)
            {
                damage = 1;
            }

            resDamage = 0;
            // Integer damage skips the shield, the pre-death triggers and the invincible floor in
            // this block.
            if (!isInt)
            {
                //鹿和wlf的职业伤害无视护盾
                bool isIgnoreShield = damageType == 502 || damageType == 12;
                // Types 502 and 12 bypass the shield. Otherwise this first CostShield call, with
                // false, only feeds the trigger checks below; the damage actually applied comes
                // from the second call with true.
                int shieldDamage = isIgnoreShield ? damage : m_Unit.UnitData.Shield.CostShield(damage, m_Unit, fromUnit, false, damageType);
                bool isTriggerFatal = shieldDamage > 0;
                // Type 502 damage that would be lethal does not fire the hurt and pre-death
                // triggers.
                if (isTriggerFatal && damageType == 502 && shieldDamage >= CurHp)
                {
                    isTriggerFatal = false;
                }
                if (isTriggerFatal)
                {
                    if (m_Unit.RefData.IsHero)
                    {
                        BattleField.MsgManager.Publish("BeforeHeroHurt", fromUnit, m_Unit, damageType, shieldDamage);
                    }
                    if (CurHp <= shieldDamage)
                    {
                        BattleField.MsgManager.Publish("BattleCheckBeforeHeroDie", fromUnit, m_Unit);
                    }
                    if (CurHp <= shieldDamage && !m_Unit.Invincible)
                    {
                        m_Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.BeforeDead, fromUnit);
                        // Rechecked because a BeforeDead skill may have made the unit invincible.
                        if (!m_Unit.Invincible)
                        {
                            m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.BeforeDead, fromUnit);
                        }
                    }
                }
                //领鹿和WLF的职业伤害无视护盾，所以不往后走了
                if (!isIgnoreShield)
                {
                    //计算被盾吸收的伤害量
                    resDamage = m_Unit.UnitData.Shield.TotalRemainShield;
                    damage = m_Unit.UnitData.Shield.CostShield(damage, m_Unit, fromUnit, true, damageType);
                    resDamage = resDamage - m_Unit.UnitData.Shield.TotalRemainShield;
                    if (resDamage > 0)
                    { //被盾吸收，触发buff
                        m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.Shield);
                    }
                }
                
                //消耗盾后，如果是无敌状态直接免死
                if (m_Unit.Invincible && CurHp <= damage)
                { 
                    // Invincible units are left with exactly 1 HP.
                    damage = CurHp - 1;
                }
            }
            //不为0才生效
            if (damage > 0)
            {
                int oldCost = m_CostHp;
                m_CostHp += damage;
                // Capping at MaxHp keeps CurHp from going negative.
                m_CostHp = Mathf.Min(MaxHp, m_CostHp);
                m_Unit.UnitData.TempCostHp = m_CostHp;

                //计算一下buff 的扣血
                m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.ChangeHp);
                if (m_Unit.Invincible && CurHp <= 0)
                {
                    // Restores 1 HP for an invincible unit reduced to zero.
                    m_CostHp = MaxHp - 1;
                    m_Unit.UnitData.TempCostHp = m_CostHp;
                }

                //改为计算真实经过无敌、上HP后伤害
                var curCost = m_CostHp - oldCost;
                resDamage += curCost;
                //敌方部队变化
                m_Unit.SendCostHp(curCost);
                // Integer damage refreshes the bar without movement.
                RefreshHp(isInt);
            }
        }

        /// <summary>
        /// 使其恢复满血状态
        /// </summary>
        public void FillHp()
        {
            // Clears the damage and the heal totals but leaves the last damage value and skill
            // kind as they were.
            m_CostHp = 0;
            CureHp = 0;
            LastCureHp = 0;
            m_Unit.UnitData.TempCostHp = 0;
            RefreshHp();
        }

        /// <summary>
        /// 修正HP 到指定值
        /// </summary>
        public void FixHp(int hp, bool isRelive = false, bool display = true, bool checkDie = false)
        {
            // Only the upper bound is enforced; a hp above MaxHp is set to full.
            if (hp > MaxHp)
            {
                hp = MaxHp;
            }
            //处理我方部队的宝物血量变化
            int damage;
            // The team delta is damage-signed: MaxHp 1000, 300 taken and a target of 500 gives
            // 1000 − 500 − 300 = 200 more lost. A relive passes -hp instead.
            if (isRelive)
            {
                damage = -hp;
            }
            else
            {
                damage = MaxHp - hp - m_CostHp;
            }

            m_CostHp = MaxHp - hp;

            m_Unit.UnitData.TempCostHp = m_CostHp;
            //敌方部队变化（城堡不可以增加部队血量）
            if (m_Unit.UnitData.IsEnemy && !m_Unit.UnitData.IsSummon && !m_Unit.UnitData.IsHero)
            {
                bool isChangeTeamHp = true;
                if (m_Unit.BattleField.BattleKind >= BattleKind.CampaignKillSimpleNormal && !m_Unit.IsCastle)
                {
                    isChangeTeamHp = false;
                }
                if (isChangeTeamHp)
                {
                    BattleField.RefreshTeamHp(m_Unit.TeamData, damage);
                }
            }

            m_Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.ChangeHp);
            // display false refreshes the bar without movement.
            RefreshHp(!display);
            // Only with checkDie does a zero-HP result force death; FixHpPercent always asks for
            // it.
            if (checkDie && CurHp <= 0)
            {
                m_Unit.ForceDead(m_Unit.Id, 501);
            }
        }

        /// <summary>
        /// 根据 百分比 来修正HP 到指定值
        /// </summary>
        public void FixHpPercent(int percent, bool isRelive = false, bool display = true)
        {
            // Integer math truncates; MaxHp 999 at 50 percent gives 499.
            int hp = ((MaxHp * percent) / 100);
            FixHp(hp, isRelive, display, true);
        }

        /// <summary>
        /// 刷新血条显示
        /// containEnemy 含有敌方单位
        /// </summary>
        private void RefreshHp(bool isInit = false, bool containEnemy = false)
        {
            // The bar is always refreshed; the team refresh below is skipped for enemies because
            // every caller here leaves containEnemy false.
            RefreshBlood(CurHp / (float)MaxHp, !isInit);
            if (m_Unit.UnitData == null || (!containEnemy && m_Unit.IsEnemy)) { return; }
            if (m_Unit.IsCastleTarget || m_Unit.UnitData.IsCharger)
            {
                // A zero delta makes the team total redraw without changing it.
                BattleField.RefreshTeamHp(m_Unit.TeamData, 0, isInit);
            }
        }

        #region 生存时间
        //生存时间检测任务
        private async ETVoid DoSurviveTask()
        {
            // Units without a live time never start the loop.
            if (!m_Unit.UnitData.ExistLiveTime)
            {
                return;
            }
            StopSurviveTask();
            // A new token tied to the battle field lets StopSurviveTask end the waits below.
            m_SurviveCancel = Create<BattleCancellationTokenSource>(BattleField);

            // Units flagged NoLifeHp lose no HP during the loop and are instead killed outright
            // when their time runs out.
            bool isNoLifeHp = m_Unit.BattleData.QueryBoolean("NoLifeHp");
            Fix64 damagedPercent = Fix64.zero;
            int damaged = 0;
            Fix64 curSurviveTime = Fix64.zero;
            if (await m_Unit.BattleField.FrameTimer.WaitAsync(0, m_SurviveCancel.Token))
            {
                while (true)
                {
                    if (m_Unit.IsDie || m_Unit.UnitData.TeamData == null || m_Unit.UnitData.TeamData.IsDisposed)
                    {
                        StopSurviveTask();
                        break;
                    }
                    // Each pass counts as a fixed 0.2 of survive time.
                    curSurviveTime += 0.2f;
                    // The fraction of life time that one pass represents, or 0 when no positive
                    // life time is set, which stops the drain.
                    Fix64 survivePercent = m_Unit.UnitData.LifeTime > Fix64.zero ? (0.2f / m_Unit.UnitData.LifeTime) : Fix64.zero;
                    damagedPercent += (survivePercent * MaxHp);
                    // Whole HP owed beyond what has been applied. MaxHp 100 with life time 3 adds
                    // about 6.67 per pass, so 6 is applied first and 7 on the next pass at about
                    // 13.33.
                    int nowDamaged = (damagedPercent - damaged).int_value;
                    if (nowDamaged > 0)
                    {
                        damaged += nowDamaged;
                        //目前只有神翼飞隼用到
                        if (isNoLifeHp)
                        {
                            //避免百分比误差，从而多扣血的情况
                            if (damagedPercent >= MaxHp)
                            {
                                m_Unit.ForceDead(0, 999);
                                StopSurviveTask();
                                break;
                            }
                        }
                        else
                        {
                            // Regular damage, so the shield absorbs the drain first.
                            DoDamage(nowDamaged, out int resDamage);
                        }
                    }
                    // Once the battle state reaches LoseOver, a live unit is set idle and the loop
                    // ends.
                    if (m_Unit.BattleField.State >= BattleState.LoseOver)
                    {
                        if (!m_Unit.IsDie)
                        {
                            m_Unit?.SetUnitState(UnitState.Idle, null, true);
                        }
                        StopSurviveTask();
                        break;
                    }
                    if (m_Unit.UnitData != null)
                    {
                        // Empty HP, or leaving battle, marks the unit fully damaged and sends it
                        // into Dying.
                        if (m_CostHp >= MaxHp || !m_Unit.BattleField.InBattle)
                        {
                            m_CostHp = MaxHp;
                            m_Unit.UnitData.TempCostHp = m_CostHp;
                            m_Unit.Dying(m_CostHp);
                            StopSurviveTask();
                            break;
                        }
                    }
                    // A false result from the wait ends the loop, which is how StopSurviveTask
                    // takes effect.
                    if (!await m_Unit.BattleField.FrameTimer.WaitAsync(0, m_SurviveCancel.Token))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the reference after cancelling, so a second call does nothing and DoSurviveTask
        /// can start a fresh token.
        /// </summary>
        private void StopSurviveTask()
        {
            if (m_SurviveCancel != null)
            {
                m_SurviveCancel.Cancel();
                m_SurviveCancel = null;
            }
        }
        #endregion 生存时间

        #region 血条显示
        //刷新血条
        public void RefreshBlood(float percent, bool isMove)
        {
        }

        public void RefreshBloodColor()
        {
        }
        #endregion
    }
}
