/*
 * Holds the runtime state of one unit buff built from a UnitBuffConfig: its tuned numbers, its
 * trigger rule, a stack counter, a nested son buff and bind buff, and the timers that tick or
 * expire it. Create builds an instance, and Awake copies config values and recursively builds the
 * son and bind buffs. SetUnit then attaches the buff to a unit, applies attribute overrides and
 * hooks a frame heartbeat when needed. ReleaseBuff is the gate for every trigger: it checks
 * conditions, computes Damage and, on first release, starts the duration task through RefreshTask
 * and AutoDiscard. DoCheck applies one periodic tick of damage, healing or a helper-handled
 * effect, and OnDisposed unwinds hooks, children and per-use state.
 */
using System;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [HideInHierarchy]
    public class BuffData : BattleComponent
    {
        /// <summary>
        /// Backing field for Id; zero means no id has been assigned yet, and the getter fills it in
        /// lazily.
        /// </summary>
        private long m_Id;

        public long Id
        {
            get
            {
                // On the first read with no id, takes InstanceId when positive, otherwise the next
                // value from the battle field's IDGenerater, and zero when there is no battle
                // field or generator. The result is cached, so later reads return the same id.
                if (this.m_Id == 0)
                {
                    if (this.InstanceId > 0)
                    {
                        this.m_Id = this.InstanceId;
                    }
                    else
                    {
                        this.m_Id = this.BattleField?.IDGenerater?.Get() ?? 0;
                    }
                }
                return m_Id;
            }
            set { this.m_Id = value; } //注意手动布置ID 否则InstanceId 会影响
        }

        /// <summary>
        /// Config id copied in Awake, unlike Id, which may be shared or overridden.
        /// </summary>
        public int BuffId;
        public UnitBuffConfig Config { get; private set; }

        /// <summary>
        /// Per-buff parameter bag; Awake sets it from the config's Other, and Copy or
        /// RefreshSonBuff may replace it.
        /// </summary>
        private DData m_Data;

        public DData Other
        {
            // Never returns null: with nothing assigned, reads go to DData.Empty, so QueryBoolean
            // and similar calls fall back to their defaults instead of failing.
            get { return m_Data ?? DData.Empty; }
            set { m_Data = value; }
        }

        /// <summary>
        /// Defaults to the config id in Awake and is replaced by the shared id when one is
        /// configured; Copy carries it over.
        /// </summary>
        public int EffectId { get; set; }
        /// <summary>
        /// Unit is the unit the buff sits on and FromUnit is its source; both are set in SetUnit
        /// and cleared in OnDisposed.
        /// </summary>
        public SubUnit Unit { get; private set; }
        public SubUnit FromUnit { get; private set; }
        /// <summary>
        /// Reassigned by every ReleaseBuff call to the unit that triggered it, so after the first
        /// trigger it can differ from FromUnit.
        /// </summary>
        public SubUnit TargetUnit { get; set; }
        public BattleType BattleType { get; private set; }
        private int m_Damage;

        public int Damage
        {
            get
            {
                // Crit is rolled only for critable non-last buffs while both units are alive.
                // GetIsCrit is called on every read and its outcome is not stored, so two reads of
                // Damage may return different values.
                if (this.CanCrit && !this.IsLast && this.TargetUnit != null && !this.TargetUnit.IsDie &&
                    this.Unit != null && !this.Unit.IsDie)
                {
                    bool isCrit = this.TargetUnit.GetIsCrit(this.TargetUnit.Id, 50);
                    Fix64 critDamage = Fix64.one;
                    if (isCrit)
                    {
                        // Multiplier example: CritDamage 1.5, a ladder reduction of 0.2 and a
                        // target buff value 7 of 0.1 give 1.4, so a stored 100 reads as 140.
                        critDamage = this.Unit.UnitData.CritDamage;
                        if (this.Unit.UnitData.InLadderBattle && this.TargetUnit.UnitData.IsCastle)
                        {
                            critDamage -= this.TargetUnit.UnitData.LadderCritedDamageDec;
                        }

                        critDamage += this.TargetUnit.UnitData.GetBuffValue(7); //致死暴击伤害加成;
                        return (this.m_Damage * critDamage).int_value;
                    }
                }

                return this.m_Damage;
            }
            // Written only by Awake and ReleaseBuff; it stores the base value before any crit
            // scaling.
            private set { this.m_Damage = value; }
        }
        
        /// <summary>
        /// Both flags are set by AddSonBuff. IsCustomSon needs both of them, while RefreshSonBuff
        /// checks only m_CustomSon.
        /// </summary>
        private bool m_CustomSon;
        private bool m_ThirdCustomSon;

        public bool IsCustomSon
        {
            get
            {
                return m_CustomSon && m_ThirdCustomSon;
            }
        }
        
        /// <summary>
        /// Template son buff owned by this buff. BuffHelper.AddBuff puts it on the unit at points
        /// chosen by type and flags, and it is disposed together with its parent.
        /// </summary>
        public BuffData SonBuffData { get; private set; }
        /// <summary>
        /// Template bind buff that ReleaseBindBuff adds to the unit when this buff activates.
        /// </summary>
        public BuffData BindBuffData { get; private set; }
        public EffectType EffectType;
        public MethodTriggerType TriggerType;
        /// <summary>
        /// Config values are clamped to zero in Awake. InitValue may replace the first five from
        /// unit attributes, and Copy overwrites all of them.
        /// </summary>
        public Fix64 Prob; //申请属性时做检查
        public Fix64 Area; //申请属性时做检查
        public Fix64 DamagePercent; //申请属性时做检查
        public Fix64 Value; //申请属性时做检查
        public Fix64 LastTime; //申请属性时做检查
        public Fix64 CheckTime; //申请属性时做检查
        /// <summary>
        /// Stack limit: zero means unlimited in AddCounter, and SetUnit raises it by FromUnit's
        /// buff value 455.
        /// </summary>
        public int MaxCount;
        /// <summary>
        /// Taken from Pool in Awake and disposed in OnDisposed; AddCounter retains stacks into it
        /// and GetOnceCount releases them.
        /// </summary>
        public RefCounter RefCounter { get; set; }

        private int m_OnceCount;

        public int OnceCount
        {
            get
            {
                // Priority goes to a nonzero explicit value, then a positive config value, then 1,
                // so a buff with nothing set counts one stack per add.
                if (m_OnceCount != 0)
                    return m_OnceCount;
                if (Config.OnceCount > 0)
                    return Config.OnceCount;
                return 1;
            }
            set { m_OnceCount = value; }
        }

        public bool Multiple;
        public string Effect;
        public int EffectPlace;
        public Vector2 EffectOffset;
        /// <summary>
        /// Copied from config without clamping, unlike the numbers above.
        /// </summary>
        public Fix64 DelayTime;
        /// <summary>
        /// Duration-type buffs are those with BuffType above LastBuff and below 300; DoCheck,
        /// SetUnit, ReleaseBuff and AutoDiscard branch on this.
        /// </summary>
        public bool IsLast => Config.BuffType > BuffType.LastBuff && (int) Config.BuffType < 300;
        /// <summary>
        /// True after a successful ReleaseBuff, until disposal or until AutoDiscard expires a buff
        /// that it keeps attached.
        /// </summary>
        public bool IsActive => m_IsRelease;
        /// <summary>
        /// Handle buffs (PeriodSelfBuff or types 900 to 999) ignore stack limits in AddCounter,
        /// pass their numbers to the son in RefreshSonBuff and are skipped for timing in
        /// RefreshTask.
        /// </summary>
        public bool IsHandleType => Config.BuffType == BuffType.PeriodSelfBuff || (int) Config.BuffType >= 900 &&
            (int) Config.BuffType < 1000; //句柄型Buff

        /// <summary>
        /// 是否自定义添加子Buff
        /// </summary>
        public bool IsCustomAddSon
        {
            // When true, the son is not added in SetUnit or RefreshTask; it is added elsewhere,
            // for example at dispose for DisposeAddChildBuff or when stacks fill for
            // FullRefCountBuff in AddCounter.
            get
            {
                return (Config.CustomSon || Other.QueryBoolean("DisposeAddChildBuff", false) ||
                        Other.QueryBoolean("FullRefCountBuff", false)); //自定义添加子Buff，例如在Buff消失或层数未饱和时
            }
        }

        public bool Abnormal
        {
            get
            {
                // Types in the fixed ranges always count as abnormal; any other type does so only
                // when IsAbnormal is set. DoCheck applies the abnormal damage scaling based on
                // this.
                if (Config.BuffType == BuffType.AllReduce || Config.BuffType >= BuffType.BuffYunShang &&
                    Config.BuffType <= BuffType.BuffFenLie ||
                    Config.BuffType >= BuffType.TwilightImprintBroken &&
                    Config.BuffType <= BuffType.TwilightImprintReduce)
                    return true;
                return Other.QueryBoolean("IsAbnormal", false);
            }
        } //异常状态

        public float LastValue;
        public int LastIntValue;
        public Fix64 LastFixValue;
        public long LastLongValue;
        public PropertyValue LastPropertyValue;

        /// <summary>
        /// Reusable buffs report their whole stack count in GetOnceCount instead of only OnceCount.
        /// </summary>
        public bool IsReuse => Multiple || MaxCount > 1 || IsHandleType;

        /// <summary>
        /// Extra time for AutoDiscard. For last-type buffs it adds whole check intervals (2 with
        /// interval 1 adds two ticks); for other buffs it pushes back the end time.
        /// </summary>
        public Fix64 ExtTaskTime;
        public long FromSkillRelease; //技能释放时间

        public int FromSkillID; //技能ID

        public bool PrintLog
        {
            get
            {
                // The listed types never write the duration log; other types do unless NoPrint is
                // set.
                var type = Config.BuffType;
                if (type == BuffType.BandLayerCureVirtual || type == BuffType.OnceCureVirtual ||
                    type == BuffType.ElectricReturn)
                {
                    return false;
                }

                return !Other.QueryBoolean("NoPrint", false);
            }
        }

        public UnitAttr BuffAttr
        {
            get
            {
                // An explicit config attribute wins; otherwise the BuffType switch picks the
                // element, and unlisted types give None.
                if (Config.Attr > 0)
                {
                    return (UnitAttr) Config.Attr;
                }

                switch (Config.BuffType)
                {
                    case BuffType.LastVoidFire: //虚空火
                        return UnitAttr.Fire;
                    case BuffType.LastFrozen: //持续霜冻
                        return UnitAttr.Frozen;
                    case BuffType.LastElectric: //持续电击
                        return UnitAttr.Electric;
                    case BuffType.LastPoison: //持续中毒
                    case BuffType.TwilightImprintBroken: //暮之印记和毒爆
                        return UnitAttr.Poison;
                }

                return UnitAttr.None;
            }
        }

        /// <summary>
        /// A shield buff is one whose type appears in either the Shields or the SpecialShields
        /// table of SpecialBuff.
        /// </summary>
        public bool ShieldBuff => SpecialBuff.Shields.ContainsKey(Config.BuffType) || SpecialShieldBuff;
        
        public bool SpecialShieldBuff => SpecialBuff.SpecialShields.ContainsKey(Config.BuffType);

        public bool VirtualHpBuff
        {
            get { return Config.BuffType == BuffType.CureVirtualHp; }
        }

        public bool UnlimitedControl
        {
            get
            {
                // Every type except Slow counts as unlimited control.
                if (Config.BuffType == BuffType.Slow)
                    return false;
                return true;
            }
        }

        public bool SoftControl
        {
            get
            {
                var type = Config.BuffType;
                if (type == BuffType.Slow || type == BuffType.Blindness)
                {
                    return true;
                }

                return false;
            }
        }

        public bool HartControl
        {
            get
            {
                // Hard controls feed IsControl and IsLimitControl; on release they clear
                // RB_Control buffs and publish UnitLimitControled.
                switch (Config.BuffType)
                {
                    case BuffType.Dazy: //眩晕
                    case BuffType.Frozen: //冰冻
                    case BuffType.Imprison: //禁锢
                    case BuffType.Slience: //沉默
                    case BuffType.Dread: //恐惧（定身）
                    case BuffType.DazyAll: //全体眩晕
                    case BuffType.CantAction: //不能行动
                    case BuffType.StopSkill: //无法发动技能
                    case BuffType.Chaos: //混乱
                    case BuffType.Mutiny: //反叛
                        return true;
                }

                return false;
            }
        }

        public bool StrongControl
        {
            get
            {
                if (Config.BuffType == BuffType.HitFly) //击飞
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Slow and Blindness count as control but not as limit control. HitFly counts as limit
        /// control but not as IsControl. IsAllControl covers all three groups.
        /// </summary>
        public bool IsControl => SoftControl || HartControl;
        public bool IsLimitControl => HartControl || StrongControl;
        public bool IsAllControl => SoftControl || HartControl || StrongControl;

        public bool IsYiChang
        {
            get
            {
                // Checks both the type number and the Id cast to int against the
                // BattleValueComponent list; when the list is missing, no buff counts.
                var exceptionBuffs = SingleComponent<BattleValueComponent>.Instance.YiChangList;
                if (exceptionBuffs == null)
                    return false;
                return exceptionBuffs.Contains(((int) Config.BuffType)) || exceptionBuffs.Contains(((int) Id));
            }
        }

        public bool SlowDown
        {
            get
            {
                if (Config.BuffType == BuffType.Slow)
                    return true;
                return false;
            }
        }

        public bool MultiValue
        {
            get
            {
                // ToughnessBuff plus the types 374 through 377 inclusive.
                return Config.BuffType == BuffType.ToughnessBuff ||
                    (int) Config.BuffType >= 374 && (int) Config.BuffType <= (377);
            }
        }

        public bool MultiUpValue
        {
            get
            {
                return (int) Config.BuffType >= 385 && (int) Config.BuffType <= 389;
            }
        }

        public bool CanCrit
        {
            get
            {
                // Only types numbered 342 or above can crit; the Damage getter also requires the
                // buff to be non-last.
                return (int) Config.BuffType >= 342;
            }
        }

        public bool IsCount => Other.QueryBoolean("IsCount", false);

        public bool IsValue => Other.QueryBoolean("IsValue", false);

        public bool IsReduce
        {
            get
            {
                var type = Config.BuffType;
                if (type == BuffType.EngravingES1Upgrade || type == BuffType.EngravingES2Upgrade)
                {
                    return true;
                }

                // FinalSkillHurtPlus counts as a reduction only while Value is below 100: 80
                // reduces and 120 does not.
                if (type == BuffType.FinalSkillHurtPlus)
                {
                    return Value < 100;
                }

                return false;
            }
        }

        public bool KeepDead
        {
            get { return Config.BuffType == BuffType.TrialNoRelive; }
        }

        /// <summary>
        /// Read from Other, with zero when it is absent.
        /// </summary>
        public UnitType UnitType => (UnitType) Other.QueryInt("UnitType", 0);

        public bool IsUseCount => Other.QueryBoolean("IsUseCount", false);

        public bool IsCustomMagic => Config.CustomMagic || Other.QueryBoolean("LastCheckMagic", false) ||
            Other.QueryBoolean("IsCustomMagic", false);

        /// <summary>
        /// Goes through CheckTrigger, so reading it can consume a probability roll and update
        /// TriggerTime.
        /// </summary>
        public bool IsTrigger => CheckTrigger(this.TriggerType);
        /// <summary>
        /// One-shot buffs have a single stack and no duration; a last-type one runs DoCheck once
        /// inside ReleaseBuff instead of ticking.
        /// </summary>
        public bool IsOnce => MaxCount == 1 && LastTime <= 0;

        /// <summary>
        /// Resets the instance from config and builds its children; isPool is passed on to the
        /// RefCounter pool.
        /// </summary>
        public void Awake(UnitBuffConfig buffConfig, bool isPool = true)
        {
            Config = buffConfig;
            Other = buffConfig.Other;
            EffectType = buffConfig.EffectType;
            TriggerType = buffConfig.MethodTriggerType;
            Multiple = buffConfig.Multiple;

            // Non-positive config values become zero, so later checks such as Prob > 0 or LastTime
            // > 0 treat them as unset.
            Prob = buffConfig.Prob > 0 ? buffConfig.Prob : Fix64.zero;
            Area = buffConfig.Area > 0 ? buffConfig.Area : Fix64.zero;
            DamagePercent = buffConfig.DamagePercent > 0 ? buffConfig.DamagePercent : Fix64.zero;
            Value = buffConfig.Value > 0 ? buffConfig.Value : Fix64.zero;
            LastTime = buffConfig.LastTime > 0 ? buffConfig.LastTime : Fix64.zero;
            CheckTime = buffConfig.CheckTime > 0 ? buffConfig.CheckTime : 0;
            MaxCount = buffConfig.MaxCount > 0 ? buffConfig.MaxCount : 0;
            m_OnceCount = buffConfig.OnceCount > 0 ? buffConfig.OnceCount : 0;
            DelayTime = buffConfig.DelayTime;
            // A Magic value of 无 means no effect and is stored as an empty string.
            Effect = buffConfig.Magic == "无" ? string.Empty : buffConfig.Magic;
            EffectPlace = buffConfig.MagicPlace;
            EffectOffset = GlobalConstant.DefaultVector2;
            BuffId = Config.Id;
            EffectId = Config.Id;
            // The shared id comes from Other's Id, or else from Config.Share. A positive value
            // becomes both Id and EffectId, so buffs with different configs can act under one id.
            // Zero leaves Id to lazy assignment.
            int id = Other.QueryFix64("Id").int_value;
            if (id == 0)
            {
                id = Config.Share;
            }

            if (id > 0)
            {
                Id = id;
                EffectId = id;
            }

            // Resets per-use state so a reawakened instance starts inactive, with no damage, no
            // dispose action and no frame hook.
            m_IsRelease = false;
            Damage = 0;
            DisposeAction = null;
            m_IsAddFrame = false;

            RefCounter = Pool<RefCounter>.Take(isPool);

            // Other's SonRefId takes precedence over Config.SonBuff.
            int refId = Other.QueryInt("SonRefId", 0);
            if (refId == 0)
            {
                refId = Config.SonBuff;
            }

            // A son that is this config itself, or a son whose own SonBuff points back here, is
            // logged and not built. A valid son is made through Create, whose Awake builds that
            // son's children in turn.
            if (refId == Config.Id)
            {
                Log.Error($"{Config.Id} 配置子Buff错误，请校正！");
            }
            else if (refId > 0)
            {
                UnitBuffConfig sonConfig = UnitBuffConfigCategory.Instance.Get(refId);
                if (sonConfig == null)
                {
                    Log.Error($"{Config.Id} 配置了不存在的子BuffID： {refId}，请检查！");
                }
                else if (sonConfig.SonBuff == Config.Id)
                {
                    Log.Error($"{refId} 子Buff配置的SonBuff是父Buff{Config.Id}, 套娃了，请检查！");
                }
                else
                {
                    SonBuffData = Create(sonConfig);
                    SonBuffData.Parent = this;
                }
            }

            // The same two guards apply to the bind buff before it is built with Create.
            if (Config.BindBuff == Config.Id)
            {
                Log.Error($"{Config.Id} 配置绑定Buff错误，请校正！");
            }
            else if (Config.BindBuff > 0)
            {
                UnitBuffConfig bindBuffConfig = UnitBuffConfigCategory.Instance.Get(Config.BindBuff);
                if (bindBuffConfig.BindBuff == Config.Id)
                {
                    Log.Error($"{Config.BindBuff} 子Buff配置的BindBuff是父Buff{Config.Id}, 套娃了，请检查！");
                }
                else
                {
                    BindBuffData = Create(bindBuffConfig);
                    BindBuffData.Parent = this;
                }
            }

            // EnemyDie buffs listen for UnitDie; SetTriggerType subscribes the same way when the
            // type is changed later.
            if (this.TriggerType == MethodTriggerType.EnemyDie)
            {
                this.Subscribe<long>("UnitDie", OnEnemyDie);
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The duration task is cancelled first so that AutoDiscard cannot tick or dispose
            // again during teardown.
            CancelTask();
            // The frame hook is added in SetUnit only when m_IsAddFrame gets set, so it is removed
            // only in that case.
            if (this.BattleField != null && m_IsAddFrame)
            {
                this.BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            }

            Unit?.UnitData?.SetEffectType(this.EffectType, false);
            // Only a buff attached to a unit is removed from its owning UnitBuffComponent.
            if (this.Parent != null && Unit != null)
            {
                this.GetParent<UnitBuffComponent>()?.RemoveBuffEx(this, false);
            }

            if (SonBuffData != null)
            {
                // For full-stack or BindBuff types, the son already on the unit is removed by its
                // id; for DisposeAddChildBuff, the son is added to the unit now, as this buff
                // ends. In either case the template son is then disposed.
                if ((Other.QueryBoolean("FullRefCountBuff", false)) ||
                    (Config != null && Config.BuffType == BuffType.BindBuff)) //满层移除归类与绑定;
                {
                    this.GetParent<UnitBuffComponent>()?.RemoveBuff(SonBuffData.Id);
                }
                else if (Other.QueryBoolean("DisposeAddChildBuff", false))
                {
                    SingleComponent<BuffHelper>.Instance.AddBuff(this.SonBuffData, Unit, FromUnit);
                }

                SonBuffData.Dispose();
                SonBuffData = null;
            }

            if (BindBuffData != null)
            {
                // With BindDispose, the bind buff already on the unit is removed before the
                // template is disposed.
                if (Config != null && Config.Other.QueryBoolean("BindDispose", false))
                {
                    this.GetParent<UnitBuffComponent>()?.RemoveBuff(BindBuffData.Id);
                }

                BindBuffData.Dispose();
                BindBuffData = null;
            }

            //移除一些Buff
            var disposeList = this.Other.QueryIntList("DisposeList", false);
            // Each id in DisposeList is removed from the owning buff component.
            if (disposeList != null)
            {
                for (int i = 0; i < disposeList.Count; i++)
                {
                    this.GetParent<UnitBuffComponent>()?.RemoveBuff(disposeList[i]);
                }
            }

            //记录激活时间;
            if (Other.QueryBoolean("IsRecordTrigger", false))
            {
                // Saves TriggerTime under a key made from Id, so InitValue of a later buff with
                // the same Id restores it and the trigger interval carries over.
                var key = SingleComponent<BattleValueComponent>.Instance.Long2Str(Id);
                Unit?.BattleData?.SetOther(key, this.TriggerTime);
            }

            //处置;
            if (DisposeAction != null)
            {
                // The callback is cleared after it runs, so it fires at most once per disposal.
                DisposeAction();
                DisposeAction = null;
            }

            // Every per-use field is reset here; a later Awake and SetUnit rebuild the rest.
            Unit = null;
            FromUnit = null;
            TargetUnit = null;
            LastPropertyValue = null;
            m_IsRelease = false;
            TriggerTime = Fix64.zero;
            SkillRefCount = 0;
            LastValue = 0f;
            LastIntValue = 0;
            LastFixValue = Fix64.zero;
            LastLongValue = 0;
            ExtTaskTime = Fix64.zero;
            FromSkillRelease = 0;
            FromSkillID = 0;

            RefCounter?.Dispose();
            RefCounter = null;
            m_CustomSon = false;
            m_ThirdCustomSon = false;
        }

        /// <summary>
        /// Optional callback, run once in OnDisposed.
        /// </summary>
        public Action DisposeAction;
        /// <summary>
        /// Time accumulated toward the next tick; RefreshTime and AutoDiscard advance it by 0.2 per
        /// frame update.
        /// </summary>
        private Fix64 m_PassTime;
        /// <summary>
        /// Time left in the current AutoDiscard run; RefreshTask subtracts m_PassTime from it to
        /// decide whether to restart.
        /// </summary>
        private Fix64 m_TaskTime;
        /// <summary>
        /// Set by ReleaseBuff; it backs IsActive and gates RefreshTime.
        /// </summary>
        private bool m_IsRelease;
        /// <summary>
        /// Fixed time of the last trigger that passed CheckTrigger while an interval applied; zero
        /// means never.
        /// </summary>
        public Fix64 TriggerTime;
        public int SkillRefCount;

        /// <summary>
        /// Only the death of a unit from the other real camp fires the EnemyDie trigger on the
        /// owner's buffs, with the dead unit as the target.
        /// </summary>
        private void OnEnemyDie(long id)
        {
            if (this.Unit != null)
            {
                var unit = this.BattleField.GetUnit(id);
                if (unit != null && this.Unit.RealCamp != unit.RealCamp)
                {
                    this.Unit.BuffComponent.ReleaseBuff(MethodTriggerType.EnemyDie, unit);
                }
            }
        }

        public void SetTriggerType(MethodTriggerType triggerType)
        {
            this.TriggerType = triggerType;
            if (this.TriggerType == MethodTriggerType.EnemyDie)
            {
                this.Subscribe<long>("UnitDie", OnEnemyDie);
            }
        }
        
        /// <summary>
        /// Disposes any existing son before replacing it. Both flags must be true for IsCustomSon,
        /// while isCustom alone stops RefreshSonBuff from copying handle numbers.
        /// </summary>
        public void AddSonBuff(BuffData sonBuff, bool isCustom = false, bool thirtCustomSon = false)
        {
            if (sonBuff == null)
                return;
            if (SonBuffData != null)
            {
                SonBuffData.Dispose();
                SonBuffData = null;
            }

            SonBuffData = sonBuff;
            SonBuffData.Parent = this;
            m_CustomSon = isCustom;
            m_ThirdCustomSon = thirtCustomSon;
        }

        /// <summary>
        /// Drops the reference without disposing it, so this buff no longer disposes that son.
        /// </summary>
        public void ResetSonBuff()
        {
            SonBuffData = null;
        }

        //激活buff
        public bool ActiveBuff(bool isNewAdd = false)
        {
            // Buffs with an icon and AddShowTip publish RefreshBattleBuff for the unit before the
            // trigger attempts.
            if (Config.Icon > 0)
            {
                if (Other.QueryBoolean("AddShowTip", false))
                {
                    if (Unit != null && Unit.UnitData != null)
                    {
                        this.BattleField.MsgManager.Publish("RefreshBattleBuff", this.Id, Unit.Id, true);
                    }
                }
            }
            
            // ReleaseBuff returns false unless the trigger matches TriggerType, so these attempts
            // act as a dispatch: Active, then ChgAtkTarget against the current enemy, Dead once
            // the unit has died, then ChangeHp and SummonerChgHp, and last the buff's own type
            // when StartActive is set. isNewAdd reaches only the Active attempt, and a failed
            // attempt for an Active buff may dispose it through OnReleaseFail.
            bool ret = ReleaseBuff(MethodTriggerType.Active, TargetUnit, 0, isNewAdd);
            if (TriggerType == MethodTriggerType.ChgAtkTarget && Unit != null)
            {
                long enemyId = this.BattleField.FightComponent.GetEnemyUnitId(Unit.Id, false);
                var enemy = this.BattleField.BattleUnit.Get(enemyId, false);
                if (enemy != null)
                {
                    ret = ReleaseBuff(TriggerType, enemy);
                }
            }

            if (!ret && this.TriggerType == MethodTriggerType.Dead && Unit.IsDie)
            {
                ret = ReleaseBuff(TriggerType);
            }

            if (!ret)
            {
                ret = ReleaseBuff(MethodTriggerType.ChangeHp, TargetUnit);
                if (!ret)
                {
                    ret = ReleaseBuff(MethodTriggerType.SummonerChgHp, TargetUnit);
                }
            }

            if (!ret && Other.QueryBoolean("StartActive", false))
            {
                ret = ReleaseBuff(TriggerType);
            }

            // On success the bind buff is added, and BindBuff-type buffs also add their son here.
            if (ret)
            {
                ReleaseBindBuff(MethodTriggerType.Active, TargetUnit);
                if (Config.BuffType == BuffType.BindBuff && SonBuffData != null)
                {
                    SingleComponent<BuffHelper>.Instance.AddBuff(SonBuffData, Unit, FromUnit);
                }
            }

            // AutoDiscardTime starts a custom timer through RefreshTask whether or not the release
            // succeeded; when it failed, the effect is still shown.
            Fix64 lastTime = Other.QueryFix64("AutoDiscardTime");
            int autoDiscard = Other.QueryInt("AutoDisposeCount", 0);
            if (lastTime > 0 || autoDiscard > 0)
            {
                if (!ret)
                {
                    this.GetParent<UnitBuffComponent>()?.ShowEffect(true, this);
                }

                if (lastTime > 0)
                {
                    RefreshTask(lastTime);
                }
            }

            return ret;
        }

        private bool m_IsAddFrame;

        /// <summary>
        /// Heartbeat for last-type buffs without a duration: each frame update advances time, and
        /// DoCheck runs when an interval completes.
        /// </summary>
        private void OnBattleUpdate()
        {
            if (RefreshTime())
            {
                DoCheck();
            }
        }

        private void DoCheck()
        {
            // Nothing ticks while the unit is dead or the battle is not running.
            if (this.Unit.IsDie || !this.BattleField.InBattle)
            {
                return;
            }

            // Types below 200 are damage ticks and need a nonzero Damage and a target; higher
            // types are healing or helper effects.
            if ((int) Config.BuffType < 200)
            {
                if (this.Damage == 0 || this.TargetUnit == null)
                {
                    return;
                }

                int count = 1;
                // Stacked buffs multiply each tick by the stack count, at least 1, so 3 stacks of
                // 40 deal 120.
                if (MaxCount > 1)
                {
                    count = Mathf.Max(1, this.RefCounter.RefCount);
                }

                //灼烧
                switch (Config.BuffType)
                {
                    case BuffType.LastPercent:
                    {
                        int v = this.Damage * count;
                        // Upper caps the damage. With AccumulateAtkLimit it caps the total dealt
                        // over the buff's life, kept in LastIntValue: Upper 600 with 550 already
                        // dealt turns a tick of 100 into 50. Without it, Upper caps each tick on
                        // its own.
                        var upper = this.Other.QueryFix64("Upper");
                        var max = upper.int_value;
                        if (max > 0)
                        {
                            if (Other.ContainsKey("AccumulateAtkLimit")) //燃火生成
                            {
                                if ((this.LastIntValue + v) > max) //已生成的量
                                {
                                    v = max - this.LastIntValue;
                                }
                            }
                            else if (v > max)
                            {
                                v = max;
                            }
                        }

                        this.Unit.DamageEx(v, false, this.TargetUnit.Id);
                        this.LastIntValue += v;
                    }
                        break;
                    case BuffType.LastVoidFire: //虚空火
                    {
                        Fix64 v = (this.Damage * count);
                        // A VoidFire buff on the unit boosts the tick while HpPercent is below its
                        // Value/100: Value 30 and DamagePercent 50 make ticks 1.5 times as strong
                        // below 0.3.
                        var buff = this.Unit.BuffComponent.GetBuff(BuffType.VoidFire);
                        if (buff != null && this.Unit.HpPercent < buff.Value / 100)
                        {
                            v = v * (1 + buff.DamagePercent / 100f);
                        }

                        // Only when the tick deals damage and kills the unit does the target cast
                        // KillSkill at the dead unit's position.
                        if (this.Unit.Damage(v.int_value, false, this.TargetUnit.Id) > 0)
                        {
                            if (this.Unit.IsDie)
                            {
                                var skillId = this.Other.QueryFix64("KillSkill").int_value;
                                if (skillId > 0 && this.TargetUnit != null && this.TargetUnit.SkillComponent != null)
                                {
                                    this.TargetUnit.SkillComponent.ReleaseSkill(skillId, this.Unit.Position);
                                }
                            }
                        }
                    }
                        break;
                    default:
                        // LastCheckMagic replays the effect on every tick.
                        if (Other.QueryBoolean("LastCheckMagic", false))
                        {
                            this.GetParent<UnitBuffComponent>()?.ShowEffect(true, this);
                        }

                        // BuffHelper.Invoke handles the type when it returns true; otherwise the
                        // generic damage below applies.
                        if (!SingleComponent<BuffHelper>.Instance.Invoke(Config.BuffType, this))
                        {
                            Fix64 v = (this.Damage * count);
                            // With DeepDamage 30 and DeepDamageValue 50, a tick of 100 becomes 150
                            // once HpPercent is 0.3 or lower.
                            Fix64 deepDamage = Other.QueryFix64("DeepDamage") / 100f;
                            if (deepDamage > 0 && Unit.HpPercent <= deepDamage)
                            {
                                v = v * (1 + Other.QueryFix64("DeepDamageValue") / 100f);
                            }

                            var subVal = Fix64.one;

                            // Fire and bleeding ticks are scaled by 1 plus the unit's buff values
                            // 730 and 731.
                            switch (Config.BuffType)
                            {
                                case BuffType.LastFire:
                                    subVal += Unit.UnitData.GetBuffValue(730); //魔火烧伤加成;
                                    break;
                                case BuffType.Bleeding:
                                    subVal += Unit.UnitData.GetBuffValue(731); //魔井流血伤害加成;
                                    break;
                            }
                            v *= subVal;

                            // Abnormal ticks are scaled by 1, minus the unit's
                            // AbnormalDamageReduce, plus the source's ToAbnormalDamage, and never
                            // by less than MinDamagePercent. Values 0.2 and 0.1 give 0.9, which
                            // turns 150 into 135.
                            if (Abnormal)
                            {
                                subVal = Fix64.one - Unit.UnitData.UnitAttr.Get("AbnormalDamageReduce");
                                if (FromUnit?.UnitData != null)
                                {
                                    subVal += FromUnit.UnitData.UnitAttr.Get("ToAbnormalDamage");
                                }

                                if (subVal < CommonConfig.MinDamagePercent)
                                    subVal = CommonConfig.MinDamagePercent;
                                v *= subVal;
                            }

                            // The final damage passes through BuffHelper.CheckDamage and is
                            // credited to TargetUnit.
                            int damage = SingleComponent<BuffHelper>.Instance.CheckDamage(this, Unit, v.int_value);
                            this.Unit.Damage(damage, false, this.TargetUnit.Id);
                        }
                        break;
                }
            }
            else
            {
                switch (Config.BuffType)
                {
                    case BuffType.Cure:
                    case BuffType.ShieldCure:
                    case BuffType.CureValue:
                    {
                        // ShieldCure heals only while the unit still has shield left; Cure and
                        // CureValue always heal.
                        if (Config.BuffType != BuffType.ShieldCure || Unit.UnitData.Shield.TotalRemainShield > 0)
                        {
                            UnitLifeComponent lifeComponent = Unit.LifeComponent;
                            if (lifeComponent != null)
                            {
                                int hp;
                                // CureValue heals the flat Damage set in ReleaseBuff. The others
                                // heal Value percent of FromUnit's MaxHp when DamagePercent is
                                // positive, and otherwise of the unit's own MaxHp; 4 percent of
                                // 5000 is 200.
                                if (Config.BuffType == BuffType.CureValue)
                                {
                                    hp = Damage;
                                }
                                else
                                {
                                    if (this.DamagePercent > 0)
                                    {
                                        hp = this.FromUnit?.MaxHp ?? 0;
                                    }
                                    else
                                    {
                                        hp = Unit.MaxHp;
                                    }

                                    var value = hp / 100f * this.Value;
                                    hp = value.int_value;
                                }

                                int v = lifeComponent.DoCure(hp, FromUnit, "None", false, this.GetSkillKind());
                                // Logs the requested and actual heal, using the buff component's
                                // battle field when this buff has none.
                                if (GlobalConstant.PrintBattleLog)
                                {
                                    if (LastTime > 0 || v > 0)
                                    {
                                        if (this.BattleField != null)
                                        {
                                            this.BattleField.BattleInfo.AddLog(
                                                $"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(Unit.UnitData.UnitId)}] [{Config.BuffType}] 回血[{hp}], 实际变化[{v}] {this.Value}%",
                                                Unit.IsEnemy);
                                        }
                                        else
                                        {
                                            UnitBuffComponent buffComponent = this.Parent as UnitBuffComponent;
                                            SubUnit unit =
                                                (lifeComponent.Parent as LogicUnit)?.Unit as SubUnit;
                                            if (unit != null && buffComponent != null)
                                            {
                                                buffComponent.BattleField.BattleInfo.AddLog(
                                                    $"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(unit.UnitData.UnitId)}]血量变化[{hp}], 实际变化[{v}] {this.Value}%",
                                                    unit.IsEnemy);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                        break;
                    case BuffType.PeriodSelfBuff:
                    {
                        // Each tick adds the son buff. With AccumulateCount, ticks are counted in
                        // LastIntValue, and the buff disposes itself and returns at once after
                        // that many ticks.
                        SingleComponent<BuffHelper>.Instance.AddBuff(SonBuffData, Unit, FromUnit);
                        var count = Other.QueryFix64("AccumulateCount").int_value;
                        if (count > 0)
                        {
                            LastIntValue++;
                            if (LastIntValue >= count)
                            {
                                Dispose();
                                return;
                            }
                        }
                    }
                        break;
                    case BuffType.LastAtkPercent:
                    {
                        // Heals by the Damage set in ReleaseBuff, credited to FromUnit when
                        // IsFromUnit is set and to the unit itself otherwise.
                        if (Other.QueryBoolean("IsFromUnit", false))
                        {
                            Unit.LifeComponent?.DoCure(Damage, FromUnit, "None", false, this.GetSkillKind());
                        }
                        else
                        {
                            Unit.LifeComponent?.DoCure(Damage, Unit, "None", false, this.GetSkillKind());
                        }
                    }
                        break;
                    default:
                        SingleComponent<BuffHelper>.Instance.Invoke(Config.BuffType, this); //持续性加血;
                        break;
                }
            }
        }

        /// <summary>
        /// Must run after Awake. targetUnit is recorded as both the source and the target.
        /// </summary>
        public void SetUnit(SubUnit unit, SubUnit targetUnit, long id = 0)
        {
            Unit = unit;
            FromUnit = targetUnit;
            TargetUnit = targetUnit;
            SetBattle(unit.BattleField);
            this.OnInit();
            // An explicit id wins; otherwise InstanceId is used, which replaces any shared id that
            // Awake set.
            Id = id == 0 ? this.InstanceId : id;
            BattleType = Unit.BattleType;
            // The source's buff value 455 raises MaxCount.
            if (FromUnit != null && FromUnit.UnitData != null)
            {
                //技能召唤加成;
                MaxCount += FromUnit.UnitData.GetBuffIntValue(455);
            }

            // InitValue reads overrides from TargetUnit, which at this point is the source;
            // RefreshSonBuff then pushes handle numbers down to the son.
            InitValue();
            RefreshSonBuff(this);
            // The tick timers start from zero before any release.
            m_PassTime = Fix64.zero;
            m_TaskTime = Fix64.zero;
            //持续性buff加心跳检查
            if (IsLast && !IsOnce && BattleType != BattleType.None && this.LastTime <= Fix64.zero)
            {
                // Only last-type, non-once buffs in a battle and without a duration get the
                // heartbeat; timed buffs tick inside AutoDiscard instead.
                m_IsAddFrame = true;
                this.BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            }

            //子Buff
            if (SonBuffData != null && !IsHandleType && !IsCustomAddSon && this.LastTime <= Fix64.zero) //时间类型，创建时添加
            {
                // The son is added now only for untimed buffs that are neither handle nor
                // custom-add; timed buffs add it on each RefreshTask.
                SingleComponent<BuffHelper>.Instance.AddBuff(SonBuffData, Unit, FromUnit);
            }
        }

        /// <summary>
        /// With CheckTime 0 the interval becomes 1, so an active buff ticks about every fifth
        /// update. If ReleaseBuff preset m_PassTime to CheckTime, the first update ticks at once.
        /// </summary>
        private bool RefreshTime()
        {
            if (Unit == null || !m_IsRelease)
                return false;
            m_PassTime += 0.2f;
            var checkTime = CheckTime; //持续伤害干涉间隔设置
            if (checkTime == Fix64.zero)
            {
                checkTime = Fix64.one;
            }

            if (m_PassTime >= checkTime)
            {
                m_PassTime = 0;
                return true;
            }

            return false;
        }

        public bool CheckTrigger(MethodTriggerType triggerType, bool isNewAdd = false)
        {
            bool flag = true;
            if (this.BattleField == null || this.BattleField.FrameTimer == null)
            {
                return false;
            }
            // The interval comes from Other's TriggerInteval, or else from the config; ChangeHp
            // and ChangeLife triggers ignore it.
            var interval = Other.QueryFix64("TriggerInteval");
            if (interval == Fix64.zero)
            {
                interval = Config.TriggerInteval;
            }

            if (interval > Fix64.zero) //处理触发间隔
            {
                if (triggerType == MethodTriggerType.ChangeHp || triggerType == MethodTriggerType.ChangeLife)
                {
                    interval = Fix64.zero;
                }
            }

            // With interval 3 and TriggerTime 10, the check is blocked at FixedTime 12 and passes
            // at 13; a TriggerTime of zero never blocks.
            if (interval > Fix64.zero && TriggerTime > Fix64.zero &&
                (this.BattleField.FrameTimer.FixedTime - TriggerTime) < interval)
            {
                flag = false;
            }

            if (flag)
            {
                // A newly added Active buff skips the probability roll; every other trigger rolls.
                if (!isNewAdd || TriggerType != MethodTriggerType.Active) //第一次添加并将施加;
                {
                    flag = CheckProp();
                }
            }

            // TriggerTime is recorded only when an interval applies and the check passed, so
            // failed rolls do not restart the interval.
            if (interval > 0 && flag)
            {
                TriggerTime = this.BattleField.FrameTimer.FixedTime;
            }

            return flag;
        }

        public bool CheckProp()
        {
            // Prob zero always passes. Otherwise a roll from FightRandom.Next(100, 10000) must be
            // below Prob, and a missing random source fails the check.
            if (Prob > 0)
            {
                if (this.BattleField?.BattleInfo?.FightRandom == null)
                {
                    return false;
                }

                if (this.BattleField.BattleInfo.FightRandom.Next(100, 10000) >= Prob)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each config UB field, when nonzero, replaces the matching value with an attribute of the
        /// target unit.
        /// </summary>
        private void InitValue()
        {
            var target = TargetUnit;
            if (target != null)
            {
                this.Prob = GetUBValue(target, Config.PropUB, Prob);
                this.Area = GetUBValue(target, Config.AreaUB, Area);
                this.DamagePercent = GetUBValue(target, Config.DamagePercentUB, DamagePercent);
                this.Value = GetUBValue(target, Config.ValueUB, Value);
                this.LastTime = GetUBValue(target, Config.LastTimeUB, LastTime);
            }

            // Restores the TriggerTime saved by OnDisposed.
            if (Other.QueryBoolean("IsRecordTrigger", false))
            {
                var key = SingleComponent<BattleValueComponent>.Instance.Long2Str(Id);
                this.TriggerTime = this.Unit.UnitData.BattleData.QueryFix64(key);
            }
        }

        private Fix64 GetUBValue(SubUnit fromUnit, int ub, Fix64 value)
        {
            // A ub below 50 reads an integer attribute through GetLong, truncated to int; 50 and
            // above read GetDouble.
            if (ub == 0)
                return value;
            if (ub < 50)
            {
                return Fix64.New((int) fromUnit.UnitData.GetLong((UnitAttribute) ub));
            }

            return fromUnit.UnitData.GetDouble((UnitAttribute) ub);
        }

        private void RefreshSonBuff(BuffData buffData)
        {
            // Custom sons (m_CustomSon) keep their own numbers.
            BuffData son = SonBuffData;
            if (son == null || m_CustomSon)
            {
                return;
            }

            // Handle buffs copy each positive number and the Multiple flag to the son; LastTime is
            // not copied for BindBuff types.
            if (buffData.IsHandleType) //句柄类型, 拷贝句柄参数
            {
                if (buffData.DamagePercent > 0)
                {
                    son.DamagePercent = buffData.DamagePercent;
                }

                if (buffData.Value > 0)
                {
                    son.Value = buffData.Value;
                }

                if (buffData.LastTime > 0 && buffData.Config.BuffType != BuffType.BindBuff)
                {
                    son.LastTime = buffData.LastTime;
                }

                if (buffData.MaxCount > 0)
                {
                    son.MaxCount = buffData.MaxCount;
                }

                if (buffData.Multiple)
                {
                    son.Multiple = buffData.Multiple;
                }
            }

            // HandleExtend sons take the root buff's Other and recurse with the same root, so the
            // numbers flow down the son chain.
            if (son.Config.Other.QueryBoolean("HandleExtend", false))
            {
                son.Other = buffData.Other;
                son.RefreshSonBuff(buffData);
            }
        }

        /// <summary>
        /// Create rebuilds the config children, Copy brings over the tuned values, and Id is kept
        /// equal. Unit, Damage and stack counts are not copied.
        /// </summary>
        public BuffData CopyFull()
        {
            var buff = BuffData.Create(this.Config);
            buff.Copy(this);
            buff.Id = this.Id;

            // A custom son is deep-copied and attached with only isCustom set, so IsCustomSon on
            // the copy reads false; other sons are copied into the son that Create built from
            // config.
            if (SonBuffData != null && IsCustomSon) //自定义子Buff
            {
                buff.AddSonBuff(SonBuffData.CopyFull(), true);
            }
            else
            {
                if (SonBuffData != null)
                {
                    buff.CopySonBuff(SonBuffData);
                }
            }

            if (BindBuffData != null)
            {
                buff.CopyBindBuff(this.BindBuffData);
            }

            return buff;
        }

        /// <summary>
        /// Config, units and counters stay as they are; only the listed values are copied.
        /// </summary>
        public void Copy(BuffData buffData)
        {
            BattleField = buffData.BattleField;
            TriggerType = buffData.TriggerType;
            Prob = buffData.Prob;
            Area = buffData.Area;
            DamagePercent = buffData.DamagePercent;
            Value = buffData.Value;
            LastTime = buffData.LastTime;
            CheckTime = buffData.CheckTime;
            OnceCount = buffData.OnceCount;
            DelayTime = buffData.DelayTime;
            Other = buffData.Other;
            MaxCount = buffData.MaxCount;
            Multiple = buffData.Multiple;
            Effect = buffData.Effect;
            EffectPlace = buffData.EffectPlace;
            EffectOffset = buffData.EffectOffset;
            EffectId = buffData.EffectId;
            FromSkillRelease = buffData.FromSkillRelease;
            FromSkillID = buffData.FromSkillID;
            // SonId, read from the newly copied Other, renames this buff's existing son.
            if (SonBuffData != null)
            {
                int sonId = Other.QueryFix64("SonId").int_value;
                if (sonId > 0)
                {
                    SonBuffData.Id = sonId;
                }
            }

            // An EffectType in Other overrides the config effect type.
            if (Other.ContainsKey("EffectType"))
            {
                EffectType = (EffectType) Other.QueryFix64("EffectType").int_value;
            }
        }

        public void CopySonBuff(BuffData sonBuff)
        {
            // A null source disposes and removes any son. Otherwise the son is created if needed
            // and copied, recursing down the source's son chain; CopyBindBuff does the same for
            // bind buffs.
            if (sonBuff == null)
            {
                if (SonBuffData != null)
                {
                    SonBuffData.Dispose();
                    SonBuffData = null;
                }

                return;
            }

            if (SonBuffData == null)
            {
                SonBuffData = BuffData.Create(sonBuff.Config);
                SonBuffData.Parent = this;
            }

            SonBuffData.Copy(sonBuff);
            SonBuffData.CopySonBuff(sonBuff.SonBuffData);
        }

        public void CopyBindBuff(BuffData bindBuff)
        {
            if (bindBuff == null)
            {
                if (BindBuffData != null)
                {
                    BindBuffData.Dispose();
                    BindBuffData = null;
                }

                return;
            }

            if (BindBuffData == null)
            {
                BindBuffData = BuffData.Create(bindBuff.Config);
                BindBuffData.Parent = this;
            }

            BindBuffData.Copy(bindBuff);
            BindBuffData.CopyBindBuff(bindBuff.BindBuffData);
        }

        /// <summary>
        /// Runs a buff's duration as a frame loop. It waits one frame per 0.2 step on the battle
        /// frame timer under Cancel's token, and cancellation or disposal ends it without further
        /// effect.
        /// </summary>
        private async ETTask AutoDiscard(Fix64 checkTime, Fix64 lastTime, bool isCustom)
        {
            try
            {
                // Only Active, Dying and BeforeDead buffs, or custom timers, dispose when the time
                // is up, and NoAutoDispose keeps even those.
                bool isDispose = isCustom ||
                    TriggerType == MethodTriggerType.Active ||
                    TriggerType == MethodTriggerType.Dying ||
                    TriggerType == MethodTriggerType.BeforeDead;
                isDispose = isDispose && !Other.QueryBoolean("NoAutoDispose", false);
                m_TaskTime = lastTime;
                if (IsLast)
                {
                    // The tick count is lastTime over checkTime, floored, so 5 over 1 gives 5.
                    // When m_PassTime is zero, as on a first run because CancelTask zeroes it when
                    // no task exists, the first tick runs before any wait.
                    int count = Fix64.Floor(lastTime / checkTime).int_value;
                    if (m_PassTime == 0)
                    {
                        m_TaskTime -= checkTime;
                        DoCheck();
                        count--;
                    }

                    if (IsDisposed)
                    {
                        return;
                    }

                    // ExtTaskTime adds whole intervals to the remaining count, and m_TaskTime
                    // drops by checkTime per tick so that RefreshTask sees the time left.
                    if (count + (ExtTaskTime / checkTime).int_value > 0)
                    {
                        while (true)
                        {
                            // A restarted task keeps m_PassTime from the cancelled run, so a
                            // refresh continues the tick phase instead of ticking immediately.
                            m_PassTime += 0.2f;
                            if (m_PassTime >= checkTime)
                            {
                                m_TaskTime -= checkTime;
                                m_PassTime = 0;
                                DoCheck();
                                count--;
                                if (count + (ExtTaskTime / checkTime).int_value <= 0)
                                {
                                    break;
                                }
                            }


                            if (IsDisposed || !await BattleField.FrameTimer.WaitAsync(0, this.Cancel.Token))
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Non-last buffs simply wait until elapsed time reaches lastTime plus
                    // ExtTaskTime; 3 seconds take about 15 frames.
                    m_PassTime = Fix64.zero;
                    while (true)
                    {
                        m_PassTime += 0.2f;
                        if (m_PassTime >= lastTime + ExtTaskTime)
                        {
                            m_TaskTime = Fix64.zero;
                            m_PassTime = Fix64.zero;
                            break;
                        }


                        if (IsDisposed || !await BattleField.FrameTimer.WaitAsync(0, this.Cancel.Token))
                        {
                            return;
                        }
                    }
                }

                if (IsDisposed)
                {
                    return;
                }

                // Buffs that do not dispose stay attached but inactive: their effect is removed
                // and their stack count is reset to 0.
                if (!isDispose && Parent != null && Unit != null)
                {
                    m_IsRelease = false;
                    this.GetParent<UnitBuffComponent>()?.RemoveBuffEffect(this);
                    RefCounter.Reset(0);
                }

                if (isDispose)
                {
                    this.Dispose();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// With a running task, only the token is cancelled and cleared, and the timers are kept so
        /// RefreshTask can measure the remaining time; the timers are zeroed only when no task
        /// exists.
        /// </summary>
        public void CancelTask()
        {
            if (this.Cancel != null)
            {
                this.Cancel.Cancel();
                this.Cancel = null;
                return;
            }

            m_PassTime = 0;
            m_TaskTime = 0;
        }

        public BattleCancellationTokenSource Cancel;

        /// <summary>The token of the buff's running task (null when none runs).</summary>
        public ETCancellationToken CancellationToken => Cancel?.Token;

        /// <summary>
        /// isCustom uses AutoDiscardTime from Other; otherwise zero makes the other overload fall
        /// back to LastTime.
        /// </summary>
        public void RefreshTask(bool isCustom = false)
        {
            var time = isCustom ? Other.QueryFix64("AutoDiscardTime") : Fix64.zero;
            RefreshTask(time);
        }

        public void RefreshTask(Fix64 customTime)
        {
            Fix64 lastTime;
            var isCustom = customTime > Fix64.zero;
            if (isCustom)
            {
                lastTime = customTime;
            }
            else
            {
                lastTime = LastTime;
            }

            if (lastTime > 0)
            {
                // Timed handle buffs are skipped unless they are BindBuff type or use a custom
                // time.
                if (Config.BuffType == BuffType.BindBuff || isCustom || !IsHandleType)
                {
                    Fix64 checkTime = CheckTime; //持续伤害干涉间隔设置
                    if (checkTime <= Fix64.zero)
                    {
                        checkTime = Fix64.one;
                    }

                    //buff持续时间延长计算
                    switch (Config.BuffType)
                    {
                        // The duration is scaled by 1 plus a buff value on the unit: Dazy for 2
                        // seconds with value 0.5 lasts 3.
                        case BuffType.Dazy:
                            lastTime *= (Fix64.one + Unit.UnitData.GetBuffValue(474)); //眩晕持续时间延长
                            break;
                        case BuffType.LastFire:
                            lastTime *= (Fix64.one + Unit.UnitData.GetBuffValue(475)); //灼烧时间延长
                            break;
                        case BuffType.Frozen:
                            lastTime *= (Fix64.one + Unit.UnitData.GetBuffValue(476)); //冰冻时间延长
                            break;
                        case BuffType.Slow:
                            lastTime *= (Fix64.one + Unit.UnitData.GetBuffValue(477)); //减速时间延长
                            break;
                        case BuffType.Bleeding:
                            {
                                this.BattleField?.MsgManager?.Publish("BattleUnitCheck", this.FromUnit, Unit,
                                    "Check_Bleeding");
                            }
                            break;
                    }

                    // The source can adjust the duration: it is written to BuffLastTime,
                    // CalBuffLastTime buffs on FromUnit run, and the possibly rewritten value is
                    // read back.
                    if (FromUnit?.BattleData != null)
                    {
                        FromUnit.BattleData.SetOther("BuffLastTime", lastTime);
                        FromUnit.BattleData.SetOther("FromBuffId", Id);
                        FromUnit.BuffComponent?.ReleaseBuff(MethodTriggerType.CalBuffLastTime, Unit);
                        lastTime = FromUnit.BattleData.QueryFix64("BuffLastTime");
                    }

                    // Remaining time of the running task; the task restarts only if this is
                    // shorter than the new duration, so 2.6 left is replaced by 5 but kept against
                    // 2.
                    var passTime = m_TaskTime - m_PassTime;
                    if (passTime < lastTime)
                    {
                        CancelTask();
                        Cancel = Create<BattleCancellationTokenSource>(this.BattleField);
                        AutoDiscard(checkTime, lastTime, isCustom).Coroutine();
                        if (GlobalConstant.PrintBattleLog && Unit != null && (PrintLog || isCustom))
                        {
                            this.BattleField.BattleInfo.AddLog(
                                $"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(Unit.UnitId)}]持续时间刷新 [{Config.BuffType}]:[{lastTime}]秒\n间隔: {checkTime}秒, 当前时间: {m_PassTime.Format(4)}秒, 剩余时间：{(passTime > 0 ? passTime : 0)}秒",
                                Unit.IsEnemy);
                        }
                    }

                    //持续性Buff刷新时添加子Buff
                    if (SonBuffData != null && !IsHandleType && !IsCustomAddSon)
                    {
                        // Each refresh re-adds the son for timed buffs that are neither handle nor
                        // custom-add.
                        SingleComponent<BuffHelper>.Instance.AddBuff(SonBuffData, Unit, FromUnit);
                    }
                }
            }

            // Active non-handle buffs fire AfterActiveBuff on the unit with their Id in
            // FromBuffId, even when no timer was started.
            if (!IsHandleType && IsActive)
            {
                if (Unit?.BattleData != null)
                {
                    Unit.BattleData.SetOther("FromBuffId", Id);
                    Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.AfterActiveBuff, FromUnit);
                }
            }
        }

        /// <summary>
        /// Active buffs are disposed when a release attempt fails, unless NoAutoDispose is set.
        /// </summary>
        private void OnReleaseFail()
        {
            if (TriggerType == MethodTriggerType.Active && !Other.QueryBoolean("NoAutoDispose", false))
            {
                Dispose();
            }
        }

        /// <summary>
        /// Returns true when the buff fired. Conditions are checked in this order: disposal,
        /// matching trigger, BuffHelper.CustomCheck, NeedRace, NeedBuffType and NeedNoBuffType,
        /// NeedAtkNum, then CheckTrigger.
        /// </summary>
        public bool ReleaseBuff(MethodTriggerType triggerType, SubUnit target = null, int damage = 0,
            bool isNewAdd = false)
        {
            if (IsDisposed)
                return false;
            if (TriggerType != triggerType)
            {
                return false;
            }

            TargetUnit = target;
            if (!SingleComponent<BuffHelper>.Instance.CustomCheck(this, isNewAdd))
            {
                OnReleaseFail();
                return false;
            }

            int needRace = Other.QueryInt("NeedRace", 0);
            if (needRace > 0 && (int) Unit.RefData.UnitRace != needRace)
            {
                OnReleaseFail();
                return false;
            }

            int needBuff = Other.QueryInt("NeedBuffType", 0);
            if (needBuff > 0)
            {
                UnitBuffComponent buffComponent;
                // EnemyBuff types check the target's buffs; all other types check the owning
                // component.
                if (this.Config.BuffType == BuffType.EnemyBuff) //来自敌人buff;
                {
                    buffComponent = target?.BuffComponent;
                }
                else
                {
                    buffComponent = this.GetParent<UnitBuffComponent>();
                }

                if (buffComponent == null)
                {
                    OnReleaseFail();
                    return false;
                }

                if (!buffComponent.ExistBuffEx(needBuff))
                {
                    OnReleaseFail();
                    return false;
                }
            }

            int needNoBuff = Other.QueryInt("NeedNoBuffType", 0);
            if (needNoBuff > 0)
            {
                UnitBuffComponent buffComponent;
                if (this.Config.BuffType == BuffType.EnemyBuff) //来自敌人buff;
                {
                    buffComponent = target?.BuffComponent;
                }
                else
                {
                    buffComponent = this.GetParent<UnitBuffComponent>();
                }

                if (buffComponent == null)
                {
                    OnReleaseFail();
                    return false;
                }

                if (buffComponent.ExistBuffEx(needNoBuff))
                {
                    OnReleaseFail();
                    return false;
                }
            }

            int atk = Other.QueryInt("NeedAtkNum", 0);
            if (atk > 0)
            {
                // Fires only on attack counts that are nonzero multiples, so 3 passes at 3, 6 and
                // 9. This failure returns without OnReleaseFail, so an Active buff survives it.
                int num = Unit.UnitData.BattleData.AtkNums;
                if (num == 0 || num % atk != 0)
                    return false;
            }

            if (!this.CheckTrigger(TriggerType, isNewAdd))
            {
                OnReleaseFail();
                return false;
            }

            // The first release is detected before m_IsRelease is set, so the setup below runs
            // once per activation.
            var firstCheck = !IsActive;
            this.m_IsRelease = true;
            if (target != null)
            {
                if (IsLast)
                {
                    switch (Config.BuffType)
                    {
                        case BuffType.LastPercent:
                            // MaxHp 2000 and Value 5 give 100 per tick. AccumulateAtkLimit 150
                            // with a source attack of 400 sets Upper to 600 in Other.
                            Damage = (Unit.MaxHp / Fix64.hundred * Value).int_value;
                            var limitVal = Other.QueryFix64("AccumulateAtkLimit");
                            if (limitVal > 0)
                            {
                                Other.SetFix64("Upper", (limitVal / 100) * FromUnit.UnitData.Attack);
                            }

                            break;
                        case BuffType.LastHurt:
                        case BuffType.CureValue:
                            Damage = Value.int_value;
                            break;
                        case BuffType.SecondLostFixLife:
                            Damage = Value.int_value;
                            break;
                        case BuffType.LastAtkPercent:
                            if (Other.QueryBoolean("IsFromUnit", false))
                            {
                                Damage = (FromUnit.UnitData.Attack * (DamagePercent / 100)).int_value;
                            }
                            else
                            {
                                Damage = (Unit.UnitData.Attack * (DamagePercent / 100)).int_value;
                            }

                            break;
                        default:
                            // Other last-type buffs get their tick damage from
                            // TargetUnit.GetDamage, with DamagePercent as a fraction.
                            Damage = TargetUnit.GetDamage(Unit.Id, DamagePercent / 100);
                            break;
                    }
                }
                else
                {
                    switch (Config.BuffType)
                    {
                        case BuffType.Barb: //荆棘
                        case BuffType.TwilightImprintBroken: //暮之印记爆炸
                        case BuffType.AttrChainTM: //终末连接伤害;
                        case BuffType.SummonResilient: //召唤物分担伤害;
                            Damage = TargetUnit.GetDamageEx(Unit.Id);
                            break;
                        case BuffType.TwilightImprintDamage: //暮之印记受伤计算
                            Damage = Unit.GetDamageEx(TargetUnit.Id);
                            break;
                        default:
                        {
                            // For non-last buffs an explicit damage wins. Otherwise Attack, Hit
                            // and Damage triggers take TargetUnit's last damage, and other
                            // triggers take the unit's own.
                            if (damage > 0)
                            {
                                Damage = damage;
                            }
                            else
                            {
                                if (triggerType == MethodTriggerType.Attack || triggerType == MethodTriggerType.Hit ||
                                    triggerType == MethodTriggerType.Damage)
                                {
                                    Damage = TargetUnit.LastDamage;
                                }
                                else
                                {
                                    Damage = Unit.LastDamage;
                                }
                            }
                        }
                            break;
                    }
                }
            }
            else
            {
                // Without a target, Damage is zero, which skips damage ticks in DoCheck.
                Damage = 0;
            }

            if (firstCheck)
            {
                // The first release raises the EffectType flag that OnDisposed clears.
                Unit?.UnitData?.SetEffectType(this.EffectType, true);
                if (IsLast)
                {
                    //第一次立即检查
                    if (Other.QueryBoolean("FirstWait", false))
                    {
                        // For heartbeat buffs, FirstWait's zeroing makes the first tick wait a
                        // full interval. Otherwise m_PassTime is preset to CheckTime, or 1 when
                        // that is zero, so the first update ticks at once.
                        m_PassTime = 0;
                        m_TaskTime = 0;
                    }
                    else
                    {
                        m_PassTime = CheckTime;
                        if (m_PassTime == Fix64.zero)
                        {
                            m_PassTime = 1;
                        }
                    }
                }

                // Custom timers from AutoDiscardTime are started by ActiveBuff, so only the normal
                // LastTime timer is started here.
                if (Other.QueryFix64("AutoDiscardTime") == Fix64.zero)
                {
                    RefreshTask();
                }

                // One-shot last-type buffs apply their single tick right now.
                if (LastTime <= Fix64.zero && IsLast && IsOnce) //瞬间持续类伤害直接触发
                {
                    DoCheck();
                }
            }

            if (Unit != null)
            {
                // Slow clears RB_Slow buffs, Dazy fires the Dazy trigger, and the control groups
                // publish events and clear RB_Control buffs. All of this runs on every successful
                // release, not only the first.
                if (Config.BuffType == BuffType.Slow)
                {
                    SingleComponent<BuffHelper>.Instance.ClearBuff(this.BattleField, Unit.Id, CommonConfig.RB_Slow);
                }

                if (Config.BuffType == BuffType.Dazy)
                {
                    SingleComponent<BuffHelper>.Instance.ReleaseBuff(this.BattleField, Unit.Id, target?.Id ?? 0,
                        MethodTriggerType.Dazy);
                }

                if (IsAllControl) //全控制;
                {
                    this.BattleField.MsgManager.Publish("UnitAllControled", target?.Id ?? 0, Unit.Id);
                }

                if (IsLimitControl) //硬控
                {
                    SingleComponent<BuffHelper>.Instance.ClearBuff(this.BattleField, Unit.Id, CommonConfig.RB_Control);
                    this.BattleField.MsgManager.Publish("UnitLimitControled", Unit.Id);
                }

                if (this.StrongControl)
                {
                    this.BattleField.MsgManager.Publish("UnitStrongControled", Unit.Id);
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the bind buff to Unit, with FromUnit as the source.
        /// </summary>
        public void ReleaseBindBuff(MethodTriggerType triggerType, BaseUnit target)
        {
            if (this.BindBuffData != null)
            {
                SingleComponent<BuffHelper>.Instance.AddBuff(BindBuffData, this.Unit, this.FromUnit);
            }
        }

        public void AddUseCount()
        {
            // With LowHpLine set to N, the N-th call disposes the buff, so 3 disposes it on the
            // third call; the count lives in LastIntValue.
            var val = Other.QueryFix64("LowHpLine").int_value; //血量检查
            if (val <= 0)
                return;
            LastIntValue++;
            if (this.LastIntValue >= val)
            {
                this.Dispose();
            }
        }

        public int GetSkillKind()
        {
            // Returns 0 when there is no source skill.
            if (FromSkillID == 0)
                return 0;
            return UnitSkillConfigCategory.Instance.GetSkillKind(FromSkillID);
        }

        public void PlayAudio()
        {
            if (Config.Audio != 0)
            {
                SingleComponent<AudioComponent>.Instance.PlaySound(Config.Audio, BattleField.BattleId);
            }
        }

        public bool AddCounter(int count = 0, bool isCheck = false)
        {
            // Returns false only when a limited buff is full, and isCheck only tests without
            // retaining. Handle buffs always retain one stack.
            if (IsHandleType) //句柄型buff 不受堆叠数限制
            {
                if (!isCheck)
                {
                    RefCounter.Retain(1);
                }

                return true;
            }

            // MaxCount 5, RefCount 3 and OnceCount 3 retain 2. Since remain (2) is not more than
            // the count (2), FullRefCountBuff adds the son now. MaxCount 0 has no limit.
            int max = MaxCount;
            int remain = max - RefCounter.RefCount;
            if (max > 0 && remain <= 0)
            {
                return false;
            }

            if (!isCheck)
            {
                if (count <= 0)
                    count = OnceCount;
                if (max >= 1)
                {
                    count = Mathf.Min(count, MaxCount - this.RefCounter.RefCount);
                }

                if (count != 0)
                {
                    this.RefCounter.Retain(count);
                    if (remain <= count && Other.QueryBoolean("FullRefCountBuff", false)) //添加了子Buff
                    {
                        SingleComponent<BuffHelper>.Instance.AddBuff(SonBuffData, Unit, FromUnit);
                    }
                }
            }

            return true;
        }

        public int GetOnceCount(bool isAdd)
        {
            // Positive results are for adding and negative ones for removing. OnlyOnce releases
            // one stack and returns -OnceCount only when the remaining count equals OnceCount,
            // else 0. Otherwise reusable buffs return minus their whole stack and other buffs
            // return minus OnceCount.
            int onceCount = 1;
            if (!isAdd) //释放次数;
            {
                if (Other.QueryBoolean("OnlyOnce", false))
                {
                    if (RefCounter.RefCount > 0)
                    {
                        RefCounter.Release();
                        onceCount = RefCounter.RefCount == OnceCount ? -OnceCount : 0;
                    }
                    else
                    {
                        onceCount = 0;
                    }
                }
                else
                {
                    onceCount = IsReuse ? -RefCounter.RefCount : -OnceCount;
                }
            }
            else
            {
                onceCount = OnceCount;
            }

            return onceCount;
        }

        public static BuffData Create(UnitBuffConfig config, Component parent = null, bool isPool = true)
        {
            var buffData = new BuffData();
            // The parent is set before Awake runs, and Awake then builds the son and bind buffs,
            // each with this buff as its parent.
            if (parent != null)
            {
                buffData.Parent = parent;
            }

            buffData.Awake(config, isPool);
            return buffData;
        }
    }
}
