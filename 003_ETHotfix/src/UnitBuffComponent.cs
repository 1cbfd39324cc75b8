/*
 * Keeps the buffs of one battle unit and applies their effects to the unit's battle data, movement
 * and control counters. Each BuffData is stored by instance id in m_BuffDatas, with id lists
 * indexed by config id, by BuffType and by trigger type. Types below 100 are "top" types: for each
 * such type only one instance's effect is applied at a time, recorded in m_TypeUseBuffs and chosen
 * by RefreshBuff from a score sort. Other types stack through reference counters in
 * InvokeOnceBuff. Buffs enter through AddBuff, which runs veto, immunity and scaling steps before
 * indexing. At battle start InitBuff copies the unit's, its team's and other camps' reference
 * buffs, and a per-frame check drops area buffs once the unit leaves their range.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    //静态属性组件 仅添加或移除 用于处理技能、装备、遗物等固有属性Buff
    [HideInHierarchy]
    public class UnitBuffComponent: BattleComponent
    {
        //冻结 晕眩 催眠
        private int m_InAbnormalNum;
        /// <summary>
        /// Number of applied buffs flagged IsAllControl. AddBuff and RefreshBuff raise it, and
        /// RemoveBuffEx, RemoveBuffEffect and RefreshBuff lower it. InControl is true while it is
        /// above zero.
        /// </summary>
        private int m_ControlNum;
        /// <summary>
        /// Owning unit, taken from the parent BasicUnit in OnAwake, which also registers this
        /// component as the unit's BuffComponent. It is null after disposal, and AddBuff then
        /// disposes any incoming buff.
        /// </summary>
        private SubUnit m_Unit;
        /// <summary>
        /// Set only when the battle has started and InitBuff has run. It gates OnBattleUpdate, so
        /// the area checks never run before the initial buffs exist.
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// Set by ClearBuffs and reset only in OnAwake. While it is set, RemoveBuffEx ignores calls
        /// that are not discards, and InvokeOnceBuff ignores adds except those from Dead-trigger
        /// buffs.
        /// </summary>
        private bool m_InDispose;
        /// <summary>
        /// Master map from instance id to BuffData. The other maps hold only ids that are looked up
        /// here. It is created from Pools on the first AddBuff, so every query checks for null
        /// first.
        /// </summary>
        private Dictionary<long, BuffData> m_BuffDatas;
        /// <summary>
        /// Config id to the instance ids created from that config. RemoveBuffByRefId and
        /// ExistBuffByRefId use it.
        /// </summary>
        private Dictionary<int, List<long>> m_IdBuffs;
        /// <summary>
        /// BuffType value to instance ids. For top types RefreshBuff sorts the list by
        /// BuffScoreSort. Element 0 is the entry that GetBuff(BuffType) and therefore every
        /// ExistBuff(BuffType) check looks at.
        /// </summary>
        private Dictionary<int, List<long>> m_TypeBuffs;
        /// <summary>
        /// Trigger type value to instance ids. ReleaseBuff walks these lists when a trigger fires.
        /// Buffs with trigger None are indexed under None's value too.
        /// </summary>
        private Dictionary<int, List<long>> m_TriggerBuffs;
        /// <summary>
        /// For each top type, the id of the instance whose effect is currently applied. 0 means no
        /// instance is applied.
        /// </summary>
        private Dictionary<int, long> m_TypeUseBuffs;
        /// <summary>
        /// Area buffs watched by OnBattleUpdate. Vector3.x holds the area's centre x and Vector3.y
        /// its half-width. Entries are added by SetCheckAreaBuff.
        /// </summary>
        private Dictionary<long, Vector3> m_CheckBuff;


        //不能移动
        public bool UnableMove
        {
            get
            {
                // True while any of these types has an active representative. ExistBuff(BuffType)
                // only looks at the first listed instance of each type, so an inactive first entry
                // hides active ones further down.
                return ExistBuff(BuffType.Dazy) || ExistBuff(BuffType.DazyAll) ||
                       ExistBuff(BuffType.Frozen) || ExistBuff(BuffType.Imprison) ||
                       ExistBuff(BuffType.Dread) || ExistBuff(BuffType.CantAction);
            }
        }

        //不能攻击
        public bool UnableAtk
        {
            get
            {
                // Same set as UnableMove plus CantAtk.
                return ExistBuff(BuffType.Dazy) || ExistBuff(BuffType.DazyAll) || ExistBuff(BuffType.Frozen) ||
                       ExistBuff(BuffType.Imprison) || ExistBuff(BuffType.CantAtk) || ExistBuff(BuffType.Dread) || ExistBuff(BuffType.CantAction);
            }
        }

        //不能发动技能
        public bool UnableSkill
        {
            get
            {
                // Unlike the movement and attack checks, Imprison and Dread do not block skills
                // here, while Slience and StopSkill do.
                return ExistBuff(BuffType.Dazy) || ExistBuff(BuffType.DazyAll) || ExistBuff(BuffType.Frozen) ||
                       ExistBuff(BuffType.Slience) || ExistBuff(BuffType.CantAction) || ExistBuff(BuffType.StopSkill);
            }
        }

        //不能原地复活
        public bool UnableRelive
        {
            get { return ExistBuff(BuffType.CantRelive) || ExistBuff(BuffType.TrialNoRelive); }
        }

        //技能不回能
        public bool UnableSkillPass
        {
            // DazyAll and StopSkill also appear in the action checks, so these two stop skill
            // energy as well as skills.
            get { return ExistBuff(BuffType.DazyAll) || ExistBuff(BuffType.CantCooldown) || ExistBuff(BuffType.StopSkill); }
        }
        
        //不参与命中计算
        public bool UnableHit
        {
            get { return ExistBuff(BuffType.Blindness); }
        }

        //减速
        public bool SlowDown
        {
            get { return ExistBuff(BuffType.Slow); }
        }

        //无敌
        public bool Invincible
      {
            get { return ExistBuff(BuffType.Invincible); }
        }

        public int InAbnormalNum => m_InAbnormalNum; 
        /// <summary>
        /// Derived from the counter kept in step with adds and removals, never from a scan of the
        /// buffs.
        /// </summary>
        public bool InAbnormal => m_InAbnormalNum > 0;

        public bool InControl => m_ControlNum > 0;

        public int ControlNum => m_ControlNum;

        /// <summary>
        /// Links the component to its unit and resets the counters. Units with BattleType None
        /// never subscribe to the battle start or the frame timer, so m_IsInit stays false for them
        /// and InitBuff is not run from here.
        /// </summary>
        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.BuffComponent = this;
            m_InAbnormalNum = 0;
            m_ControlNum = 0;
            
            m_InDispose = false;
            m_IsInit = false;
            if (m_Unit.BattleType != BattleType.None)
            {
                if (!m_Unit.BattleField.InBattle)
                {
                    // If the battle has not started yet, initialisation waits for the
                    // "StartBattle" message. A component created mid-battle initialises at once so
                    // it still receives the inherited buffs.
                    this.Subscribe("StartBattle", OnStartBattle, true);
                }
                else
                {
                    OnStartBattle();
                }
                // OnDisposed removes this handler under the same BattleType check, so every
                // subscription is paired with one removal.
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            }
        }

        /// <summary>
        /// ClearBuffs releases the pooled maps only when IsDisposed reports true. Otherwise it
        /// removes buffs but keeps those with KeepDead.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();
            m_IsInit = false;
            if (m_Unit.BattleType != BattleType.None)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            }
            ClearBuffs();
            // The back-reference is cleared only after ClearBuffs. Clearing goes through
            // RemoveBuffEx, RefreshBuff and InvokeOnceBuff, which all read m_Unit.
            m_Unit.BuffComponent = null;
            m_Unit = null;
        }
            
        //每帧更新 主要是检测区域类Buff失效
        public void OnBattleUpdate()
        {
            // Area checks only run during a battle and after InitBuff has indexed the starting
            // buffs.
            if (!m_Unit.BattleField.InBattle || !m_IsInit)
            {
                return;
            }
            if (m_CheckBuff != null)
            {
                foreach (var item in m_CheckBuff)
                {
                    // Entries for buffs that are gone stay in m_CheckBuff and are just skipped.
                    // RemoveBuff reads ids below 99999 as BuffType values, so an area entry with
                    // such an id removes every buff of that type.
                    if (ExistBuff(item.Key))
                    {
                        // For example, with a stored (10, 3), a unit at x 14 is 4 away, which is
                        // more than 3, so the buff is removed. At x 12 it stays.
                        if (Fix64.Abs(item.Value.x - m_Unit.Position.x) > item.Value.y)
                        {
                            RemoveBuff(item.Key);
                        }
                    }
                }
            }
        }

        private void OnStartBattle()
        {
            m_IsInit = true;
            InitBuff();
        }

        /// <summary>
        /// Order of sources: the unit's own battle-data buffs, then its team's buffs cast by the
        /// team castle, then buffs from the teams returned by GetCampTeamsByUnit. Every add passes
        /// isInvoke false, so top-type buffs are only indexed. Non-top buffs still apply through
        /// InvokeOnceBuff, and the last loop applies each top type once.
        /// </summary>
        private void InitBuff()
        {
            if (m_Unit == null)
            {
                return;
            }
            // GetBuffs returns a pooled array that is disposed once read. AddRefBuff stores
            // copies, so the reference BuffData objects stay with the battle data.
            ArrayX<BuffData> buffs = m_Unit.UnitData.BattleData.Buffs.GetBuffs();
            if (buffs != null)
            {
                for (int i = 0; i < buffs.Count; i++)
                {
                    AddRefBuff(buffs[i], m_Unit, false);
                }
                buffs.Dispose();
            }
            //我方队伍的
            var teamData = m_Unit.UnitData.TeamData;
            // Team buffs are grouped by AttrBuffType and a key. Each group goes through
            // AddTeamBuff, which uses the team's castle unit as the releasing unit.
            var refBuffs = teamData?.BattleData.Buffs;
            if (refBuffs != null)
            {
                // The first group is keyed by the unit's own UnitType value.
                buffs = refBuffs.GetBuffs(AttrBuffType.TypeBuff, (int) m_Unit.RefData.UnitType);
                AddTeamBuff(buffs, teamData);
                buffs = null;
                // Heroes take the TypeBuff group under the fixed key 51, and components take the
                // group under 99. The two are exclusive because of the else-if.
                if (m_Unit.UnitData.IsHero)
                {
                    buffs = refBuffs.GetBuffs(AttrBuffType.TypeBuff, 51);
                }
                else if (m_Unit.UnitData.IsComponent)
                {
                    buffs = refBuffs.GetBuffs(AttrBuffType.TypeBuff, 99);
                }
                AddTeamBuff(buffs, teamData);
                // Summoned units whose configured UnitType is not Summon also take the TypeBuff
                // group under key 4.
                if (m_Unit.IsSummon && m_Unit.RefData.UnitType != UnitType.Summon)
                {
                    buffs = refBuffs.GetBuffs(AttrBuffType.TypeBuff, 4);
                    AddTeamBuff(buffs, teamData);
                }
                buffs = refBuffs.GetBuffs(AttrBuffType.JobBuff, (int) m_Unit.UnitData.UnitJob);
                AddTeamBuff(buffs, teamData);
                // The call with no filter returns the team's remaining buffs, which every unit of
                // the team receives.
                buffs = refBuffs.GetBuffs();
                AddTeamBuff(buffs, teamData);
            }
            // Each returned team contributes one list picked by unit category, checked in the
            // order castle, hero, monster. A unit matching several categories gets only the first
            // list.
            var teams = BattleField.GetCampTeamsByUnit(true, m_Unit);
            for (int i = 0; i < teams.Count; i++)
            {
                teamData = teams[i];
                refBuffs = teamData?.BattleData.Buffs;
                if (refBuffs != null)
                {
                    buffs = null;
                    if (m_Unit.UnitData.IsCastle)
                    {
                        buffs = refBuffs.GetBuffs(AttrBuffType.EnemyCastleBuff);
                    }
                    else if (m_Unit.UnitData.IsHero)
                    {
                        buffs = refBuffs.GetBuffs(AttrBuffType.EnemyHeroBuff);
                    }
                    else if (m_Unit.UnitData.IsMonster)
                    {
                        buffs = refBuffs.GetBuffs(AttrBuffType.EnemyMonsterBuff);
                    }
                    AddTeamBuff(buffs, teamData);
                }
            }
            // Calls RefreshBuff once per type with the first listed instance. RefreshBuff sorts
            // the list and applies the best active instance of each top type. Non-top types pass
            // through but RefreshBuff returns at once for them.
            if (m_TypeBuffs != null)
            {
                m_TypeBuffs.Foreach((type) =>
                {
                    if (m_TypeBuffs[type].Count > 0)
                    {
                        BuffType buffType = (BuffType) type;
                        var buffData = GetBuff(m_TypeBuffs[type][0]);
                        RefreshBuff(buffType, buffData, true);
                    }
                });
            }
        }

        /// <summary>
        /// Disposes the pooled array on every path after use. When the team has no castle SubUnit,
        /// the whole group is dropped, because the castle is the releasing unit.
        /// </summary>
        private void AddTeamBuff(ArrayX<BuffData> buffs, TeamData teamData)
        {
            if (buffs == null) return;
            if (m_Unit == null || teamData.Castle?.SubUnit == null)
            {
                buffs.Dispose();
                return;
            }
            SubUnit releaseUnit = teamData.Castle.SubUnit;
            for (int i = 0; i < buffs.Count; i++)
            {
                AddRefBuff(buffs[i], releaseUnit, false);
            } 
            buffs.Dispose();
        }

        //添加Buff(默认赋值)
        public void AddBuff(int buffId, SubUnit targetUnit, bool isInvoke = true)
        {
            if (buffId == 0) return;
            BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId));
            buffData.SetUnit(m_Unit, targetUnit);
            AddBuff(buffData, isInvoke);
        }
            
        //添加Buff(默认赋值)设置控制类无效
        public void AddBuffSetControl(int buffId, SubUnit targetUnit, bool isInvoke = true, bool noControl = true)
        {
            if (buffId == 0) return;
            BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), this, true);
            buffData.SetUnit(m_Unit, targetUnit);
            AddBuff(buffData, isInvoke, noControl);
        } 
            
        //添加Buff(默认赋值)Id区分层数类型buff
        public void AddBuffEx(int buffId, SubUnit targetUnit, bool isInvoke = true, long id = 0)
        {
            BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId), null, true);
            buffData.Parent = this;
            buffData.SetUnit(m_Unit, targetUnit, id > 0 ? id : buffId);
            AddBuff(buffData, isInvoke);
        } 
            
        //添加Buff(引用数据)
        public void AddRefBuff(BuffData refBuff, SubUnit targetUnit, bool isInvoke = true, bool isRandom = false)
        {
            if (refBuff.BattleField == null)
            {
                refBuff.SetBattle(BattleField);
                refBuff.OnInit();
            }
            BuffData buffData = BuffData.Create(refBuff.Config, null, true);
            buffData.Parent = this;
            buffData.Copy(refBuff);
            // Applies the releasing skill's adjustments to the copy before its son and bind buffs
            // are copied.
            SingleComponent<SkillHelper>.Instance.RefreshBuff(buffData, refBuff.FromSkillRelease, false);
            // A custom son buff is cloned in full and attached. Otherwise the son data is copied
            // into the son the copy already has.
            if (refBuff.SonBuffData != null && refBuff.IsCustomSon)
            {
                buffData.AddSonBuff(refBuff.SonBuffData.CopyFull());
            }
            else if (refBuff.SonBuffData != null)
            {
                buffData.CopySonBuff(refBuff.SonBuffData);
            }
            // Bind data is copied only when the fresh copy already carries a bind buff after Copy.
            if (buffData.BindBuffData != null)
            {
                buffData.CopyBindBuff(refBuff.BindBuffData);
            }
            // With isRandom, each call gets a new id from the battle's generator, so repeated adds
            // stack as separate instances. Otherwise the copy keeps the reference's id and
            // replaces an earlier copy in m_BuffDatas.
            buffData.SetUnit(m_Unit, targetUnit, isRandom ? BattleField.IDGenerater.Get() : refBuff.Id);
            AddBuff(buffData, isInvoke, true);
        }

        /// <summary>
        /// Central add path. In order: veto by BeforeAddBuff handlers, property check, control
        /// immunity, boss and control-duration scaling, indexing in all four maps, activation, then
        /// applying the effect. Every early exit disposes the buff except the GetControl exit, and
        /// every path where GetControl returns true has already disposed it.
        /// </summary>
        public void AddBuff(BuffData buffData, bool isInvoke, bool noControl = true)
        {
            if (buffData.IsDisposed) return;
            if (m_Unit == null)
            {
                buffData.Dispose();
                return;
            }
            // "CheckBuff" holds the candidate while BeforeAddBuff triggers run. A handler that
            // removes the key vetoes the add, and the buff is then disposed.
            m_Unit.BattleData.SetOther("CheckBuff", buffData);
            ReleaseBuff(MethodTriggerType.BeforeAddBuff, buffData.FromUnit);
            if (!m_Unit.BattleData.ExistKey("CheckBuff"))
            {
                buffData.Dispose();
                return;
            }
            m_Unit.BattleData.RemoveOther("CheckBuff");
            // Only buffs without a trigger must pass CheckProp at add time.
            if (buffData.TriggerType == MethodTriggerType.None && !buffData.CheckProp())
            {
                buffData.Dispose();
                return; 
            }
            if (noControl && GetControl(buffData, buffData.Config.BuffType))
            {
                return;
            }
            // Bosses take half of negative Atk changes. For example, -20 becomes -10.
            if (m_Unit.IsBoss && buffData.Config.BuffType == BuffType.Atk && buffData.Value < 0)
            {
                buffData.Value /= 2;
            }
            // Timed control buffs last longer by the source's Control stat. For example, LastTime
            // 2 with Control 0.5 becomes 2 × 1.5 = 3.
            if (buffData.LastTime > 0 && buffData.IsControl && buffData.FromUnit != null &&
                buffData.FromUnit.UnitData != null && buffData.FromUnit.UnitData.Control > 0)
            {
                buffData.LastTime *= (1 + buffData.FromUnit.UnitData.Control);
            }
            buffData.Parent = this;
            int buffType = (int) buffData.Config.BuffType;
            int triggerType = (int) buffData.TriggerType;
            if (m_BuffDatas == null)
            {
                m_BuffDatas = Pools.GetDict<long, BuffData>();
            }
            if (m_IdBuffs == null)
            {
                m_IdBuffs = Pools.GetDict<int, List<long>>();
            }
            if (!m_IdBuffs.ContainsKey(buffData.Config.Id))
            {
                m_IdBuffs[buffData.Config.Id] = Pools.GetList<long>();
            }
            if (m_TypeBuffs == null)
            {
                m_TypeBuffs = Pools.GetDict<int, List<long>>();
            }
            if (!m_TypeBuffs.ContainsKey(buffType))
            {
                m_TypeBuffs[buffType] = Pools.GetList<long>();
            }
            if (m_TriggerBuffs == null)
            {
                m_TriggerBuffs = Pools.GetDict<int, List<long>>();
            }
            if (!m_TriggerBuffs.ContainsKey(triggerType))
            {
                m_TriggerBuffs[triggerType] = Pools.GetList<long>();
            }
            // After this point the id is in every index, so all later removals must go through
            // RemoveKey on each map.
            m_BuffDatas[buffData.Id] = buffData;
            m_IdBuffs[buffData.Config.Id].Add(buffData.Id);
            m_TypeBuffs[buffType].Add(buffData.Id);
            m_TriggerBuffs[triggerType].Add(buffData.Id);
            // A positive "StartDisable" leaves the buff indexed but inactive until something
            // activates it.
            if (buffData.Other.QueryFix64("StartDisable") <= Fix64.zero)
            {
                //只启用一段buff  另一段洗劫 加BUFF递增点 
                buffData.ActiveBuff(true);
            }
            if (buffData.IsActive && !buffData.IsDisposed)
            {
                // Top types are applied only when isInvoke is set, because InitBuff applies them
                // in one pass later. Non-top buffs always apply their counted effect.
                if (IsTopBuff(buffData.Config.BuffType))
                {
                    if (isInvoke)
                    {
                        RefreshBuff(buffData.Config.BuffType, buffData, true);
                    }
                }
                else
                {
                    InvokeOnceBuff(buffData, true);
                    // InvokeOnceBuff can dispose IsOnce buffs, and disposed buffs must not raise
                    // the counters that removal would lower.
                    if (!buffData.IsDisposed)
                    {
                        if (buffData.Abnormal)
                        {
                            m_InAbnormalNum++;
                        }
                        if (buffData.IsAllControl)
                        {
                            m_ControlNum++;
                        }
                    }
                }
            }
            // Buffs marked "IsBindFrom" end when their source unit dies.
            if (!buffData.IsDisposed && buffData.Other.QueryBoolean("IsBindFrom", false))
            {
                buffData.FromUnit.OnDead += buffData.Dispose;
            }
        }

        //是否存在控制类Buff
        public bool GetControl(BuffData buffData, BuffType buffType)
        {
            //是否控制
            bool isAllControl = buffData?.IsAllControl ?? true;
            //是否控制
            bool isControl = buffData?.IsControl ?? true;
            //硬控制
            bool isLimitControl = buffData?.IsLimitControl ?? true;
            //免疫强控
            if (m_Unit.UnitData.IsCastleUnit || m_Unit.IsCastle)
            {
                // Castle units block every all-control buff. Guards still take UnlimitedControl
                // buffs, armor units take buffs marked "ContainArmor", and a null buffData is
                // always blocked.
                if (isAllControl)
                {
                    bool pass = true;
                    if (buffData != null)
                    {
                        if (m_Unit.UnitData.IsGuard)
                        {
                            if (buffData.UnlimitedControl)
                            {
                                pass = false;
                            }
                        }
                        else if (m_Unit.UnitData.IsArmor)
                        {
                            pass = !buffData.Other.QueryBoolean("ContainArmor", false);
                        }
                    }
                    if (pass)
                    {
                        buffData?.Dispose();
                        return true;
                    }
                }
            }
            // Bosses ignore these rules for buffs marked "LimitBoss". They block hard control
            // outright and halve other all-control durations, for example 4 seconds becomes 2.
            if (m_Unit.IsBoss)
            {
                //免疫硬控制
                if (buffData?.Other.QueryBoolean("LimitBoss", false) ?? false)
                {
                    //pass
                }
                else if (isLimitControl)
                {
                    if (buffData != null)
                    {
                        buffData.LastTime = Fix64.zero;
                        buffData.ActiveBuff(false);
                        buffData.Dispose();
                    }
                    return true;
                }
                else if (isAllControl)
                {
                    if (buffData != null)
                    {
                        buffData.LastTime /= 2;
                    }
                }
            }
            //免疫控制
            if (isControl && buffType != BuffType.Dread)
            {
                // While running with MoveResistControl, every control except Dread is blocked.
                if (m_Unit.UnitState == UnitState.Run && ExistBuff(BuffType.MoveResistControl))
                {
                    if (buffData != null)
                    {
                        buffData.LastTime = Fix64.zero;
                        buffData.ActiveBuff(false);
                        buffData.Dispose();
                    }
                    return true;
                }
            }
            //免疫控制
            if (isControl && ExistBuff(BuffType.ResistControl))
            {
                // Charges are stored as the unit's buff value under consumeId. A value of 9999 or
                // more never decreases. The result is decided before the decrement, so the last
                // charge still blocks this control.
                const int consumeId = 328;
                int value = m_Unit.UnitData.GetBuffValue(consumeId).int_value;
                bool result = value > 0;
                if (value > 0)
                {
                    bool consume = value < 9999;
                    if (consume)
                    {
                        value--;
                        // The notice is published when a decrement leaves exactly one charge.
                        if (value == 1)
                        {
                            BattleField.MsgManager.Publish("RefreshResistControl", m_Unit.Id);
                        }
                    }
                    // The new count is written back even when unchanged, for example when there
                    // are 9999 or more charges.
                    m_Unit.BattleUnitData.UpdateBuff(consumeId, value, true);
                    buffData?.Dispose();
                    if (GlobalConstant.PrintBattleLog)
                    {
                        string cont = consume ? $", 剩余次数： {value}" : string.Empty;
                        m_Unit.BattleField.BattleInfo.AddLog(
                            $"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(m_Unit.UnitId)}]抵挡控制 {(buffData == null ? "击退" : buffData.Config.BuffType.ToString())}{cont}",
                            m_Unit.IsEnemy);
                    }
                }
                // With no charges left, the ResistControl buff is removed. If there were none at
                // entry, result is false and the control goes through.
                if (value <= 0)
                {
                    RemoveBuffByType(BuffType.ResistControl);
                }
                if (result)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called when a buff's active state changes. Top types only act on activation, through
        /// RefreshBuff, and deactivation is left to the top-slot bookkeeping. Non-top buffs add a
        /// stack when activated, and when deactivated they call AddCounter(0, false).
        /// </summary>
        public void InvokeBuff(BuffData buffData, bool isActive)
        {
            if (IsTopBuff(buffData.Config.BuffType))
            {
                if (isActive)
                {
                    RefreshBuff(buffData.Config.BuffType, buffData, true);
                }
            }
            else
            {
                if (isActive)
                {
                    InvokeOnceBuff(buffData, true);
                }
                else
                {
                    buffData.AddCounter(0, false);
                }
            }
        }

        //移除Buff 
        public bool RemoveBuff(long id)
        {
            // Ids below 99999 are read as BuffType values and remove every buff of that type.
            // Instance ids of 99999 or more take the path below. Only the config-id index is
            // updated here before the instance is disposed.
            if (id < 99999)
            {
                return RemoveBuffByType((BuffType) (int) id);
            }
            if (m_BuffDatas != null && m_BuffDatas.ContainsKey(id))
            {
                if (m_IdBuffs != null && m_IdBuffs.ContainsKey(m_BuffDatas[id].Config.Id))
                {
                    RemoveKey(m_IdBuffs, m_BuffDatas[id].Config.Id, id);
                }
                m_BuffDatas[id].Dispose();
                return true;
            }
            return false;
        }

        //移除Buff 
        public void RemoveBuffEx(BuffData buffData, bool isDiscard = false)
        {
            // With isDiscard true, ClearBuffs is the caller. The m_InDispose guard and the removal
            // from m_BuffDatas and m_IdBuffs are both skipped, because ClearBuffs iterates a
            // snapshot and releases those maps itself.
            if (!isDiscard && m_InDispose)
            {
                return;
            }
            //idBuff 根据ConfigId映射的Buff
            if (!isDiscard && m_BuffDatas != null && m_BuffDatas.ContainsKey(buffData.Id))
            {
                RemoveKey(m_IdBuffs, buffData.Config.Id, buffData.Id);
                m_BuffDatas.Remove(buffData.Id);
            }
            //typeBuff 根据Type分类Buff
            if (m_TypeBuffs != null)
            {
                int buffType = (int) buffData.Config.BuffType;
                if (m_TypeBuffs.ContainsKey(buffType))
                {
                    if (IsTopBuff(buffData.Config.BuffType))
                    {
                        // For top types the id leaves the list before RefreshBuff, so the sort and
                        // GetBuff pick a replacement from the remaining instances. IsOnce top
                        // buffs skip the refresh.
                        RemoveKey(m_TypeBuffs, buffType, buffData.Id);
                        if (!buffData.IsOnce)
                        {
                            RefreshBuff(buffData.Config.BuffType, buffData, false);
                        }
                    }
                    else
                    {
                        // Non-top buffs lower the counters and reverse their counted effect before
                        // the id is removed from the type list.
                        if (buffData.Abnormal)
                        {
                            m_InAbnormalNum--;
                        }
                        if (buffData.IsAllControl)
                        {
                            m_ControlNum--;
                        }
                        InvokeOnceBuff(buffData, false);
                        RemoveKey(m_TypeBuffs, buffType, buffData.Id);
                    }
                }
            }
            //triggerBuff 根据TriggerType分类Buff
            if (m_TriggerBuffs != null)
            {
                int triggerType = (int) buffData.TriggerType;
                RemoveKey(m_TriggerBuffs, triggerType, buffData.Id);
            }
        }

        /// <summary>
        /// An emptied list goes back to the pool and its key is dropped, so a key present after
        /// these removals has a non-empty list.
        /// </summary>
        private void RemoveKey(Dictionary<int, List<long>> dict, int key, long value)
        {
            if (dict != null && dict.ContainsKey(key))
            {
                dict[key].Remove(value);
                if (dict[key].Count <= 0)
                {
                    Pools.Release(dict[key]);
                    dict.Remove(key);
                }
            }
        }

        //移除相同类型
        public void RemoveBuffByRefId(int configId)
        {
            if (m_IdBuffs != null && m_IdBuffs.ContainsKey(configId))
            {
                // The list is taken out of m_IdBuffs before the loop, so any RemoveKey on this
                // config id during the disposals finds no key and the list being iterated is
                // unchanged.
                List<long> idBuffs = m_IdBuffs[configId];
                m_IdBuffs.Remove(configId);
                for (int i = 0; i < idBuffs.Count; i++)
                {
                    if (m_BuffDatas != null && m_BuffDatas.ContainsKey(idBuffs[i]))
                    {
                        m_BuffDatas[idBuffs[i]].Dispose();
                    }
                }
                Pools.Release(idBuffs);
            }
        }

        //移除相同类型
        public bool RemoveBuffByType(BuffType buffType)
        {
            if (m_TypeBuffs != null)
            {
                int intType = (int) buffType;
                if (m_TypeBuffs.ContainsKey(intType))
                {
                    int maxCount = m_TypeBuffs[intType].Count;
                    if (maxCount > 0)
                    {
                        // Walks from the end, so a disposal that removes its id from this same
                        // list does not shift entries still to be visited.
                        for (int i = maxCount - 1; i >= 0; i--)
                        {
                            GetBuff(m_TypeBuffs[intType][i]).Dispose();
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Reverses a buff's effect the same way RemoveBuffEx does, but leaves every index
        /// untouched.
        /// </summary>
        public void RemoveBuffEffect(BuffData buffData)
        {
            if (m_TypeBuffs != null)
            {
                int buffType = (int) buffData.Config.BuffType;
                if (m_TypeBuffs.ContainsKey(buffType))
                {
                    if (IsTopBuff(buffData.Config.BuffType))
                    {
                        if (!buffData.IsOnce)
                        {
                            RefreshBuff(buffData.Config.BuffType, buffData, false);
                        }
                    }
                    else
                    {
                        if (buffData.Abnormal)
                        {
                            m_InAbnormalNum--;
                        }
                        if (buffData.IsAllControl)
                        {
                            m_ControlNum--;
                        }
                        InvokeOnceBuff(buffData, false);
                    }
                }
            }
        }
            
        /// <summary>
        /// Sets m_InDispose, then removes and disposes buffs from a snapshot of the keys, because
        /// disposals can change m_BuffDatas. While the component is alive, KeepDead buffs survive
        /// and the maps are kept. m_InDispose stays set afterwards.
        /// </summary>
        public void ClearBuffs()
        {
            m_InDispose = true;
            if (m_BuffDatas != null)
            {
                List<long> keys = new List<long>(m_BuffDatas.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    long id = keys[i];
                    if (!m_BuffDatas.ContainsKey(id))
                    {
                        continue;
                    }
                    BuffData buffData = m_BuffDatas[id];
                    if (buffData.IsDisposed)
                    {
                        continue;
                    }
                    if (!IsDisposed && buffData.KeepDead)
                    {
                        continue;
                    }
                    RemoveBuffEx(buffData, true);
                    buffData.Dispose();
                }
            }
            // The pooled lists and dictionaries are returned only when the component itself is
            // disposed.
            if (!IsDisposed)
            {
                return;
            }
            
            Pools.Release(m_BuffDatas);
            m_BuffDatas = null;
            if (m_IdBuffs != null)
            {
                foreach (List<long> ids in m_IdBuffs.Values)
                {
                    Pools.Release(ids);
                }
                Pools.Release(m_IdBuffs);
                m_IdBuffs = null;
            }
            if (m_TypeBuffs != null)
            {
                foreach (List<long> types in m_TypeBuffs.Values)
                {
                    Pools.Release(types);
                }
                Pools.Release(m_TypeBuffs);
                m_TypeBuffs = null;
            }
            if (m_TypeUseBuffs != null)
            {
                Pools.Release(m_TypeUseBuffs);
                m_TypeUseBuffs = null;
            }
            if (m_TriggerBuffs != null)
            {
                foreach (List<long> triggers in m_TriggerBuffs.Values)
                {
                    Pools.Release(triggers);
                }
                Pools.Release(m_TriggerBuffs);
                m_TriggerBuffs = null;
            }
            if (m_CheckBuff != null)
            {
                Pools.Release(m_CheckBuff);
                m_CheckBuff = null;
            }
        }

        //存在唯一类型的Buff
        public bool ExistBuff(long instId)
        {
            // Looks up the instance id only. Active or inactive does not matter.
            return m_BuffDatas != null && m_BuffDatas.ContainsKey(instId);
        }

        //根据配置ID是否存在
        public bool ExistBuffByRefId(int buffId)
        {
            return m_IdBuffs != null && m_IdBuffs.ContainsKey(buffId) && m_IdBuffs[buffId].Count > 0;
        }

        //存在同类型的Buff
        public bool ExistBuff(BuffType buffType)
        {
            // True only when the type's first listed instance exists and is active.
            return GetBuff(buffType) != null;
        }

        //存在同类型的Buff
        public bool ExistBuff(HashSet<int> hashSet)
        {
            // Null means no condition, so the result is false. Otherwise the result is true when
            // any id in the set matches under ExistBuffEx.
            if (hashSet == null)
            {
                return false;
            }
            bool result = false;
            hashSet.Foreach((id) =>
            {
                if (ExistBuffEx(id))
                {
                    result = true;
                    return true;
                }
                return false;
            });
            return result;
        }

        public bool ExistBuffEx(int id)
        {
            bool result = false;
            // Ids above 99999 are instance ids, 9001 checks the GanDianList set instead, and other
            // values are BuffType values. RemoveBuff splits at a different point: it reads 99999
            // itself as an instance id, while this method reads it as a type.
            if (id > 99999)
            {
                result = ExistBuff(id);
            }
            else if (id == 9001)
            {
                result = ExistBuff(BattleValueComponent.Instance.GanDianList);
            }
            else
            {
                result = ExistBuff((BuffType) id);
            }
            return result;
        }

        public List<long> GetBuffList(BuffType buffType)
        {
            int intType = (int) buffType;
            if (m_TypeBuffs != null && m_TypeBuffs.ContainsKey(intType) && m_TypeBuffs[intType].Count > 0)
            {
                // Returns the live list, not a copy. Callers that dispose buffs while walking it
                // should copy first, as CostBuffCount does.
                return m_TypeBuffs[intType];
            }
            return null;
        }

        public BuffData GetBuff(BuffType buffType)
        {
            int intType = (int) buffType;
            if (m_TypeBuffs != null && m_TypeBuffs.ContainsKey(intType) && m_TypeBuffs[intType].Count > 0)
            {
                BuffData buffData = GetBuff(m_TypeBuffs[intType][0]);
                if (buffData != null && buffData.IsActive)
                {
                    return buffData;
                }
            }
            return null;
        }

        //通过唯一Buff id获得
        public BuffData GetBuff(long buffId)
        {
            if (m_BuffDatas != null && m_BuffDatas.ContainsKey(buffId))
            {
                return m_BuffDatas[buffId];
            }
            return null;
        }

        //消耗Buff，该值代表获得增加的伤害百分比，并累加次数
        public Fix64 UseBuff(BuffType buffType, bool isExist = false)
        {
            // Adds up Value/100 over the usable instances of the type, those with LastIntValue ≥
            // 0, and counts one use on each. For example, 20 and 30 give 0.5. With isExist, the
            // method returns 1 after the first usable instance.
            Fix64 value = Fix64.zero;
            List<long> buffIds = GetBuffList(buffType);
            if (buffIds != null)
            {
                for (int i = buffIds.Count - 1; i >= 0; i--)
                {
                    BuffData buffData = GetBuff(buffIds[i]);
                    if (buffData != null && !buffData.IsDisposed && buffData.LastIntValue >= 0)
                    {
                        //不建议消耗类Buff有次数类(advice)
                        value += (buffData.Value / Fix64.hundred);
                        buffData.AddUseCount();
                        if (isExist)
                        {
                            value = Fix64.one;
                            break;
                        }
                    }
                }
            }
            return value;
        }

        //消耗Buff次数，并移除次数为0的Buff
        public void CostBuffCount(BuffType buffType, int count = 1)
        {
            List<long> buffIds = GetBuffList(buffType);
            if (buffIds != null)
            {
                // Copies the list, because disposing an instance can remove its id from the live
                // list.
                buffIds = new List<long>(buffIds);
                for (int i = 0; i < buffIds.Count; i++)
                {
                    BuffData buffData = GetBuff(buffIds[i]);
                    if (buffData != null && buffData.IsActive)
                    {
                        // Each active instance loses count references and is disposed at zero. For
                        // example, RefCount 3 with count 1 leaves 2, and a RefCount of 1 goes to 0
                        // and the instance is disposed.
                        buffData.RefCounter.Release(count);
                        if (buffData.RefCounter.RefCount <= 0)
                        {
                            buffData.Dispose();
                        }
                    }
                }
            }
        }

        //操作所有Buff使用结果（该Buff类型需要是Top类型 如Atk）
        public Fix64 GetBuffResult(BuffType buffType, Func<BuffData, Fix64> func)
        {
            // Adds up func over every active instance of the type, not just the applied top
            // instance.
            Fix64 value = Fix64.zero;
            List<long> buffIds = GetBuffList(buffType);
            if (buffIds != null)
            {
                for (int i = 0; i < buffIds.Count; i++)
                {
                    BuffData buffData = GetBuff(buffIds[i]);
                    if (buffData != null && buffData.IsActive)
                    {
                        value += func(buffData);
                    }
                }
            }
            return value;
        }

        //获得Buff
        public Dictionary<long, BuffData> GetAllBuff()
        {
            if (m_BuffDatas != null)
            {
                // Returns the live dictionary, so callers see later adds and removals.
                return m_BuffDatas;
            }
            return null;
        }

        //该类型属性BUFF同一类型只有一个才生效（替换）
        public bool IsTopBuff(BuffType buffType)
        {
            // Types with a value below 100 allow one applied instance at a time, so adding a
            // second one replaces rather than stacks. For example, type 5 is a top type and 150 is
            // not.
            return (int) buffType < 100;
        }

        //Buff触发释放(instId: 攻击目标, damageValue: 攻击伤害)
        public void ReleaseBuff(MethodTriggerType triggerType, SubUnit targetUnit = null, int damage = 0, long damageType = 0)
        {
            // Derived triggers, forwarding to the parent unit and forwarding to summons happen
            // before this trigger's own buffs fire.
            BeforeReleaseBuff(triggerType, targetUnit, damage);
            int key = (int) triggerType;
            if (m_TriggerBuffs == null || !m_TriggerBuffs.ContainsKey(key))
            {
                return;
            }
            // Snapshot of the ids, because firing a buff can add or remove buffs of the same
            // trigger.
            List<long> ids = new List<long>(m_TriggerBuffs[key]);
            BuffData buffData;
            int count = ids.Count;
            List<long> discards = null;
            for (int i = 0; i < count; i++)
            {
                long id = ids[i];
                buffData = GetBuff(id);
                if (buffData == null) continue;
                // EnemyBuff types need a target and are skipped when none is given.
                if (buffData.Config.BuffType == BuffType.EnemyBuff && targetUnit == null)
                {
                    continue;
                }
                var beforeActive = buffData.IsActive;
                //是否满足触发条件
                if (buffData.ReleaseBuff(triggerType, targetUnit, damage))
                {
                    bool needRemove = false;
                    if (IsTopBuff(buffData.Config.BuffType))
                    {
                        RefreshBuff(buffData.Config.BuffType, buffData, true);
                    }
                    else
                    {
                        // Non-top buffs get autoDiscard false, so IsOnce buffs without a duration
                        // are queued for removal instead of being disposed while the loop still
                        // runs.
                        if (buffData.IsOnce && buffData.LastTime <= 0)
                        {
                            needRemove = true;
                        }
                        InvokeOnceBuff(buffData, true, false, damageType);
                    }
                    // "AutoDisposeCount" removes a buff once its reference count reaches the
                    // limit. With a limit of 3, the buff is queued when RefCount reaches 3.
                    int removeCount = buffData.Other.QueryInt("AutoDisposeCount");
                    if (needRemove || (removeCount > 0 && buffData.RefCounter.RefCount >= removeCount))
                    {
                        if (discards == null)
                        {
                            discards = Pools.GetList<long>();
                        }
                        discards.Add(id);
                    }
                    // The timer restarts only for buffs that were already active before this
                    // trigger, unless "NoRefreshTime" is set.
                    if (beforeActive && !buffData.Other.QueryBoolean("NoRefreshTime"))
                    {
                        buffData.RefreshTask();
                    }
                    buffData.ReleaseBindBuff(triggerType, targetUnit);
                }
            }
            // Queued removals run only after the loop, through RemoveBuff, then the queue goes
            // back to the pool.
            if (discards != null)
            {
                for (int i = 0; i < discards.Count; i++)
                {
                    RemoveBuff(discards[i]);
                }
                Pools.Release(discards);
            }
        }

        /// <summary>
        /// Army units forward every trigger to their parent unit, without the damage value. The
        /// derived calls below also pass through this method, so they are forwarded as well.
        /// </summary>
        private void BeforeReleaseBuff(MethodTriggerType triggerType, SubUnit targetUnit = null, int damage = 0)
        {
            //部队
            if (m_Unit.UnitData.ParentData != null && m_Unit.UnitData.IsArmy)
            {
                SubUnit parent = BattleField.GetUnit(m_Unit.UnitData.ParentData.Id);
                parent.BuffComponent.ReleaseBuff(triggerType, targetUnit);
            }
            //召唤物血量变化需要广播主人的召唤物Buff
            if (triggerType == MethodTriggerType.ChangeHp && m_Unit.SkillComponent != null && m_Unit.SkillComponent.ExistSummon)
            {
                //召唤以及召唤物触发ChangeHP机制(2154)
                LongArray summonUnit = m_Unit.SkillComponent.MainSkill.SummonUnit;
                if (summonUnit != null)
                {
                    for (int i = 0; i < summonUnit.Length; i++)
                    {
                        SubUnit unit = BattleField.GetUnit(summonUnit[i]);
                        if (unit != null && !unit.IsDie)
                        {
                            unit.BuffComponent?.ReleaseBuff(MethodTriggerType.SummonerChgHp);
                        }
                    }
                }
            }
            // Attack also fires AtkPhysics or AtkMagic by the target's attack type, and AtkClose
            // or AtkRemote by its IsClose flag. AnyHited and Hited below derive only the physics
            // and magic variants.
            if (triggerType == MethodTriggerType.Attack)
            {
                //近战 tag = 1 类型 远程 tag = 2 类型 dark = 3(不用变)
                if (targetUnit != null)
                {
                    if (targetUnit.UnitData.AtkType == AtkType.Physics)
                    {
                        ReleaseBuff(MethodTriggerType.AtkPhysics, targetUnit, damage);
                    }
                    else if (targetUnit.UnitData.AtkType == AtkType.Magic)
                    {
                        ReleaseBuff(MethodTriggerType.AtkMagic, targetUnit, damage);
                    }
                    if (targetUnit.UnitData.IsClose)
                    {
                        ReleaseBuff(MethodTriggerType.AtkClose, targetUnit, damage);
                    }
                    else
                    {
                        ReleaseBuff(MethodTriggerType.AtkRemote, targetUnit, damage);
                    }
                }
            }
            else if (triggerType == MethodTriggerType.AnyHited)
            {
                //近战 tag = 1 类型 远程 tag = 2 类型 dark = 3(不用变)
                if (targetUnit != null)
                {
                    if (targetUnit.UnitData.AtkType == AtkType.Physics)
                    {
                        ReleaseBuff(MethodTriggerType.AnyHitedPhysics, targetUnit, damage);
                    }
                    else if (targetUnit.UnitData.AtkType == AtkType.Magic)
                    {
                        ReleaseBuff(MethodTriggerType.AnyHitedMagic, targetUnit, damage);
                    }
                }
            }
            else if (triggerType == MethodTriggerType.Hited)
            {
                //近战 tag = 1 类型 远程 tag = 2 类型 dark = 3(不用变)
                if (targetUnit != null)
                {
                    if (targetUnit.UnitData.AtkType == AtkType.Physics)
                    {
                        ReleaseBuff(MethodTriggerType.HitedPhysics, targetUnit, damage);
                    }
                    else if (targetUnit.UnitData.AtkType == AtkType.Magic)
                    {
                        ReleaseBuff(MethodTriggerType.HitedMagic, targetUnit, damage);
                    }
                }
            }
        }

        //Buff排序值
        public ulong BuffScoreSort(long id)
        {
            // Packs fields into one unsigned score, from low bit to high bit: Area×10 in 5 bits,
            // LastTime×10 in 8, Value×100 in 30, DamagePercent×100 in 10, Prob×10 in 10 (1000 when
            // Prob ≤ 0), and IsActive in bit 63. Higher fields dominate, so active beats inactive
            // whatever the other values are. A missing instance scores 0.
            ulong sortValue = 0;
            BuffData buffData = GetBuff(id);
            if (buffData == null)
            {
                return sortValue;
            }
            //强度09
            SortHelper.SetSortValueBits(ref sortValue, 0, 5, (buffData.Area * 10).int_value);
            //时间08
            SortHelper.SetSortValueBits(ref sortValue, 5, 8, (buffData.LastTime * 10).int_value);
            //值13
            SortHelper.SetSortValueBits(ref sortValue, 13, 30, (buffData.Value * 100).int_value);
            //伤害10
            SortHelper.SetSortValueBits(ref sortValue, 43, 10, (buffData.DamagePercent * 100).int_value);
            //概率10
            SortHelper.SetSortValueBits(ref sortValue, 53, 10, buffData.Prob > 0 ? (buffData.Prob * 10).int_value : 1000);
            //是否激活1
            SortHelper.SetSortValueBits(ref sortValue, 63, buffData.IsActive);
            return sortValue;
        }

        //刷新顶级BUff，通过栈式来取Buff点 指定Buff使用权 先进中取 一层层把权利移交回去
        public void RefreshBuff(BuffType buffType, BuffData buffData, bool isAdd)
        {
            // Chooses which instance of a top type is applied. The list is re-sorted, the first
            // active entry becomes the top, and the previously applied instance's effect is
            // reversed before the new one is applied. Non-top types are ignored.
            if (buffData == null || !IsTopBuff(buffType))
            {
                return;
            }
            int key = (int) buffType;
            if (isAdd)
            {
                // Stacking top buffs store the count before AddCounter. InvokeBuff can then apply
                // only the new stacks: RefCount minus LastIntValue.
                if (buffData.IsReuse)
                {
                    buffData.LastIntValue = buffData.RefCounter.RefCount;
                    buffData.AddCounter(0);
                }
                else if (m_TypeUseBuffs != null && m_TypeUseBuffs.ContainsKey(key) && m_TypeUseBuffs[key] == buffData.Id)
                {
                    return;
                }
            }
            //排序
            if (m_TypeBuffs.ContainsKey(key))
            {
                m_TypeBuffs[key].SortQ(new Func<long, ulong>(BuffScoreSort));
            }
            BuffData topBuffData = GetBuff(buffType);
            long topId = topBuffData?.Id ?? 0;
            if (m_TypeUseBuffs == null)
            {
                m_TypeUseBuffs = Pools.GetDict<int, long>();
            }
            if (!m_TypeUseBuffs.ContainsKey(key))
            {
                m_TypeUseBuffs[key] = 0;
            }
            //增加控制buff
            bool addControl = m_TypeUseBuffs[key] == 0 && isAdd;
            //移除控制buff
            bool removeControl = !isAdd && (topBuffData == null || !topBuffData.IsActive) && m_TypeUseBuffs[key] == buffData.Id;
            if ((int) buffData.Config.BuffType < 50)
            {
                if (addControl)
                {
                    if ((int) buffData.Config.BuffType < 200)
                    {
                        m_InAbnormalNum++;
                    }
                    if (buffData.IsAllControl)
                    {
                        m_ControlNum++;
                    }
                }
                else if (removeControl)
                {
                    if ((int) buffData.Config.BuffType < 200)
                    {
                        m_InAbnormalNum--;
                    }
                    if (buffData.IsAllControl)
                    {
                        m_ControlNum--;
                    }
                }
            }
            if (isAdd)
            {
                //new top buff
                if (m_TypeUseBuffs[key] == buffData.Id)
                {
                    if (buffData.IsReuse)
                    {
                        InvokeBuff(buffType, buffData, true, false);
                    }
                    return;
                }
                // An added instance that did not sort to the top stays in the list unapplied until
                // it becomes the top.
                if (buffData.Id != topId)
                {
                    return;
                }
            }
            else if (m_TypeUseBuffs[key] == buffData.Id)
            {
                InvokeBuff(buffType, buffData, false, false);
                m_TypeUseBuffs[key] = 0;
            }
            // A different instance still holds the slot, so its effect is reversed before the new
            // top is applied.
            if (m_TypeUseBuffs[key] > 0 && m_TypeUseBuffs[key] != topId)
            {
                if (m_BuffDatas.ContainsKey(m_TypeUseBuffs[key]))
                {
                    BuffData oldBuffData = m_BuffDatas[m_TypeUseBuffs[key]];
                    InvokeBuff(buffType, oldBuffData, false, false);
                }
            }
            // Example: Atk instances A and B, with A scoring higher and applied. Removing A
            // reverses A, clears the slot, and then B becomes the slot holder and is applied with
            // isFirst.
            if (m_TypeUseBuffs[key] != topId && topBuffData != null && topBuffData.IsActive)
            {
                m_TypeUseBuffs[key] = topId;
                InvokeBuff(buffType, topBuffData, true, true);
            }
        }

        /// <summary>
        /// Applies (isAdd) or reverses the effect of one top-type instance. Nothing happens once
        /// the battle is over.
        /// </summary>
        public void InvokeBuff(BuffType buffType, BuffData buffData, bool isAdd, bool isFirst = false)
        {
            if (m_Unit.BattleField.IsOver)
            {
                return;
            }
            int key = (int) buffType;
            bool existBuff = buffData != null && isAdd;
            if (!buffData.IsCustomMagic)
            {
                ShowEffect(existBuff, buffData, isAdd ? 0 : 10);
            }
            // A first application counts every stack from zero. Later calls count from the
            // LastIntValue saved in RefreshBuff.
            int oldCount = isAdd && isFirst ? 0 : buffData.LastIntValue;
            if (buffData.Config.Icon > 0 && m_Unit != null && m_Unit.UnitData != null)
            {
                BattleField.MsgManager.Publish("RefreshBattleBuff", buffData.Id, m_Unit.Id, isAdd);
            }
            void onUpdateBuff()
            {
                if (m_Unit.IsDie || buffData == null)
                {
                    return;
                }
                Fix64 value = buffData.Value;
                int count = 1;
                if (buffData.IsReuse)
                {
                    if (isAdd)
                    {
                        // For stacking buffs the change is stack-based. For example, RefCount 3
                        // with oldCount 1 applies 2 × Value. The magnitude is made positive, and
                        // the direction comes from existBuff.
                        count = buffData.RefCounter.RefCount - oldCount;
                    }
                    else
                    {
                        count = buffData.GetOnceCount(isAdd);
                    }
                    value *= count;
                    if (value < 0)
                    {
                        value = -value;
                    }
                }
                if (value != Fix64.zero || buffType == BuffType.Dread)
                {
                    switch (buffType)
                    {
                        case BuffType.Slow:
                            // The source's buff value under key 511 is added to the slow, scaled
                            // by 100, before the speed change.
                            if (buffData.FromUnit != null && buffData.FromUnit.UnitData != null)
                            {
                                var ub = buffData.FromUnit.UnitData.GetBuffValue(511);
                                if (ub > 0)
                                {
                                    value += ub * 100;
                                }
                            }
                            m_Unit.MoveComponent?.RefreshBuffSpeed(-value / 100, existBuff);
                            break;
                        case BuffType.SpeedUp:
                            m_Unit.MoveComponent?.RefreshBuffSpeed(value / 100, existBuff);
                            break;
                        case BuffType.Dread:
                            // Dread runs even with a zero value and makes the unit flee from the
                            // source's position for LastTime.
                            m_Unit.MoveComponent?.PlayEscape((Fix64) buffData.LastTime.flt_value, buffData.FromUnit.Position);
                            break;
                        default:
                            if ((int) buffType < 300)
                            {
                                // Types below 300 change the battle-data value by ±value/100. For
                                // example, Value 15 adds 0.15 and its reversal subtracts 0.15.
                                m_Unit.BattleUnitData.UpdateBuff(key, (value / (100 * (existBuff ? 1 : -1))), false, buffData.IsReduce);
                            }
                            break;
                    }
                    if (GlobalConstant.PrintBattleLog && buffData.Unit != null)
                    {
                        var logValue = value / 100 * (existBuff ? 1 : -1);
                        m_Unit.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}]Buff[{buffType}]变化{count} ~ Value: [{logValue} | {m_Unit.UnitData.GetBuffValue(key)}]", m_Unit.IsEnemy);
                    }
                }
                else if (buffData.Value == Fix64.zero && buffData.LastTime == Fix64.zero)
                {
                    if (GlobalConstant.PrintBattleLog && buffData.Unit != null)
                    {
                        m_Unit.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitId)}]Buff[{buffType}] {(existBuff ? "添加" : "移除")}]", m_Unit.IsEnemy);
                    }
                }
            }

            Fix64 delay = buffData.DelayTime;
            // Only applications are delayed, by DelayTime in milliseconds through the frame timer.
            // Reversals run at once.
            if (isAdd && delay > 0)
            {
                //这里delay单位为毫秒
                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(delay), onUpdateBuff);
            }
            else
            {
                onUpdateBuff();
            }
        }

        //不限于时间、条件的BUFF已经去掉条件，再行加意味次数加一 移除次数减一 （目前仅支持在没有限制时间下使用）
        public void InvokeOnceBuff(BuffData buffData, bool isAdd, bool autoDiscard = true, long damageType = 0)
        {
            // Stacking effect for non-top buffs. Adds are ignored during disposal, except for
            // Dead-trigger buffs, so death effects still apply while clearing.
            if (buffData == null || (m_InDispose && isAdd && buffData.TriggerType != MethodTriggerType.Dead) || IsTopBuff(buffData.Config.BuffType))
            {
                return;
            }
            //++ 和 -- 操作不比较
            int oldCount = buffData.RefCounter.RefCount;
            // AddCounter returns false at the stack limit, and the add then has no effect at all.
            if (isAdd && !buffData.AddCounter(0))
            {
                //最大次数限制
                return;
            }
            int count;
            if (isAdd)
            {
                count = buffData.RefCounter.RefCount - oldCount;
            }
            else
            {
                count = buffData.GetOnceCount(isAdd);
            }
            if (buffData.Config.Icon > 0 && m_Unit != null && m_Unit.UnitData != null)
            {
                BattleField.MsgManager.Publish("RefreshBattleBuff", buffData.Id, m_Unit.Id, isAdd);
            }
            if (!buffData.IsCustomMagic)
            {
                ShowEffect(isAdd, buffData);
            }
            void onUpdateBuff()
            {
                if (buffData.Config == null)
                {
                    return;
                }
                // BuffHelper handles the types it knows, and this method falls back to the generic
                // handling only when Invoke returns false. OnceBuff skips both.
                if (buffData.Config.BuffType != BuffType.OnceBuff && !SingleComponent<BuffHelper>.Instance.Invoke(buffData.Config.BuffType, buffData, isAdd))
                {
                    if (buffData.ShieldBuff)
                    {
                        // The shield size is Value×count, read as a percentage of the source's
                        // attack ("IsAttackPercent"), of the source's HP ("IsFromUnit") or of the
                        // holder's HP. With DamagePercent > 0, it is scaled by DamagePercent/100
                        // instead. For example, Value 10 on a holder with 2000 HP gives 200.
                        if (buffData.Unit != null && !buffData.Unit.IsDie)
                        {
                            int value = 0;
                            if (isAdd)
                            {
                                if (buffData.Value > 0)
                                {
                                    Fix64 add = buffData.Value * count;
                                    if (buffData.Config.Attr > 0 || buffData.DamagePercent < 0)
                                    {
                                        if (buffData.Other.QueryBoolean("IsAttackPercent"))
                                        {
                                            add = add / Fix64.hundred * buffData.FromUnit.UnitData.Attack;
                                        }
                                    }
                                    else if (buffData.DamagePercent > 0)
                                    {
                                        Fix64 percent = buffData.DamagePercent / 100;
                                        add *= percent;
                                    }
                                    else if (buffData.Other.QueryBoolean("IsFromUnit"))
                                    {
                                        add = add / 100 * buffData.FromUnit.UnitData.Hp;
                                    }
                                    else
                                    {
                                        add = add / 100 * buffData.Unit.UnitData.Hp;
                                    }
                                    if (buffData.Other.QueryBoolean("IsCritDamagePercent") && buffData.FromUnit.UnitData != null)
                                    {
                                        add *= buffData.FromUnit.UnitData.CritDamage;
                                    }
                                    value = add.int_value;
                                }
                            }
                            else
                            {
                                // Removal takes back the amount recorded in LastIntValue.
                                value = -buffData.LastIntValue;
                            }
                            SingleComponent<BuffHelper>.Instance.UpdateShield(buffData, isAdd, value);
                        }
                    }
                    else if (buffData.MultiValue || buffData.MultiUpValue)
                    {
                        SingleComponent<BuffHelper>.Instance.MultiBuff(buffData, isAdd);
                    }
                    else if (buffData.IsCount)
                    {
                        SingleComponent<BuffHelper>.Instance.DoCount(buffData, isAdd, oldCount);
                    }
                    else if (buffData.IsUseCount)
                    {
                        SingleComponent<BuffHelper>.Instance.DoUseCount(buffData, isAdd);
                    }
                    else
                    {
                        // Generic attribute change. "AttrBuffType" can redirect the key, and
                        // non-IsValue values are percentages. For example, Value 5 with count 2
                        // adds 0.1.
                        Fix64 value = buffData.Value;
                        if (buffData.Config.ValueUB > 0 && buffData.DamagePercent > 0)
                        {
                            value = buffData.DamagePercent * value;
                        }
                        int key = buffData.Other.QueryInt("AttrBuffType");
                        if (key == 0)
                        {
                            key = (int) buffData.Config.BuffType;
                        }
                        if (!buffData.IsValue)
                        {
                            value /= 100;
                        }
                        if (buffData.Other.QueryBoolean("OnlyOnce"))
                        {
                            // With "OnlyOnce", adds count only while oldCount is below OnceCount.
                            count = isAdd ? (oldCount < buffData.OnceCount ? count : 0) : count;
                        }
                        m_Unit.BattleUnitData?.UpdateBuff(key, value * count, false, buffData.IsReduce);
                    }
                }
                if (isAdd)
                {
                    // Publishes on the first stack, on SkillHit triggers, or always with
                    // "CustomPublishEvery". "CustomPublishOnce" limits the publish to those cases.
                    bool canPublish = oldCount == 0 || buffData.TriggerType == MethodTriggerType.SkillHit || buffData.Other.QueryBoolean("CustomPublishEvery");
                    if (!buffData.Other.QueryBoolean("CustomPublishOnce") | canPublish)
                    {
                        var customPublish = buffData.Other.QueryString("CustomPublish", null);
                        NPPublishMsg.Publish(buffData.BattleField, customPublish, buffData.FromUnit, buffData.Unit, null, null, 0, 0, damageType, canPublish);
                    }
                }
                if (GlobalConstant.PrintBattleLog && !buffData.IsHandleType && buffData.Unit != null && !buffData.Unit.IsDie && buffData.TriggerType != MethodTriggerType.ChangeHp &&
                    buffData.TriggerType != MethodTriggerType.Hited && buffData.TriggerType != MethodTriggerType.SummonerChgHp && 
                    buffData.TriggerType != MethodTriggerType.Shoot && buffData.PrintLog)
                {
                    int key = buffData.Other.QueryInt("AttrBuffType");
                    if (key == 0)
                    {
                        key = (int) buffData.Config.BuffType;
                    }
                    Fix64 value = buffData.Value;
                    if (!buffData.IsValue)
                    {
                        value /= 100;
                    }
                    if (buffData.Config.ValueUB > 0 && buffData.DamagePercent > 0)
                    {
                        value = buffData.DamagePercent * value;
                    }
                    Fix64 logValue = value * count;
                    m_Unit.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(buffData.Unit.UnitData.UnitId)}]Buff[{buffData.Config.BuffType}]变化{count} ~ Value: [{logValue.Format()} | {m_Unit.UnitData.GetBuffValue(key).Format()}]   {buffData.Config.Id}: {buffData.RefCounter.RefCount}", m_Unit.IsEnemy, true);
                }
                // ReleaseBuff passes autoDiscard false and removes IsOnce buffs itself after its
                // loop.
                if (isAdd && autoDiscard && buffData.IsOnce)
                {
                    buffData.Dispose();
                }
            }

            Fix64 delay = buffData.DelayTime;
            if (isAdd && delay > 0)
            {
                //这里delay单位为毫秒
                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(delay), onUpdateBuff);
            }
            else
            {
                onUpdateBuff();
            }
        }

        /// <summary>
        /// pos.x is the area's centre x and pos.y its half-width, as read by OnBattleUpdate. A
        /// second call with the same id replaces the area.
        /// </summary>
        public void SetCheckAreaBuff(long id, Vector3 pos)
        {
            if (m_CheckBuff == null)
            {
                m_CheckBuff = Pools.GetDict<long, Vector3>();
            }
            m_CheckBuff[id] = pos;
        }
        
        public void ShowEffect(bool isAdd, BuffData buffData, long delay = 0)
        {
        }
       
    }
}
