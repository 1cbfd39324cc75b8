/*
 * Holds the runtime state of one skill owned by a SubUnit in battle: its config, cooldown
 * progress, derived combat numbers, attached buffs and up to two chained relative skills. Create
 * calls Awake, which primes cached unit values and draws a ReleaseID; RefreshData then loads a
 * UnitSkillConfig, builds buffs and relative skills, and finishes with Init, which builds the
 * SkillDeployer and seeds the shared release record. RefreshTime advances m_PassTime toward
 * CoolTime, and CheckSkill, CheckAutoTrigger and CheckTriggerArea decide whether the skill may
 * fire. TryReleaseSkill or ReleaseSkill then picks a point through GetPosition and hands off to
 * the Deployer, and AfterRelease resets the timer and drops references held in
 * BattleField.SkillRelease. Unit-derived properties copy live values into backing fields only
 * while the unit is available, so after it dies they keep returning the last values seen.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using CommonHelper = ETHotfix.CommonHelper;

namespace ETHotfix {
    [HideInHierarchy]
    public class SkillData : BattleComponent {
        #region Cache

        /// <summary>
        /// When positive, DamagePercent and GetDamage return this value outright and skip the
        /// config percent, ExtDamagePercent and every damage buff.
        /// </summary>
        public Fix64 SpecailDamage;

        /// <summary>
        /// Override for BaseSkillCD. Zero means the value is derived from the config, so an
        /// override of exactly zero cannot be stored. Awake resets it to zero.
        /// </summary>
        private Fix64 baseSkillCD;
        /// <summary>
        /// Override for Wave, used only when positive. OnDisposed resets it to 0.
        /// </summary>
        private int m_Wave;
        /// <summary>
        /// Extra damage percent added by DamagePercent and GetDamage only when it is positive.
        /// Awake resets it to zero.
        /// </summary>
        public Fix64 ExtDamagePercent;
        /// <summary>
        /// Stored without mirroring; the WaveOffset getter multiplies it by Forward on every read.
        /// </summary>
        private Fix3 m_WaveOffset;

        #endregion

        #region SubUnit

        /// <summary>
        /// Null from Awake until RefreshData runs. Most getters read it without a null check, so
        /// RefreshData must come before them; only Other tolerates a null Config.
        /// </summary>
        public UnitSkillConfig Config { get; private set; }
        public SubUnit Unit { get; private set; }

        /// <summary>
        /// Built once in Init and reused by later RefreshData calls; OnDisposed disposes it.
        /// </summary>
        public SkillDeployer Deployer { get; private set; }
        public BattleType BattleType { get; private set; }

        /// <summary>
        /// The m_ fields below back the unit-derived properties further down. Each getter
        /// overwrites its field only while UnitAvailable, so a dead or cleared unit leaves the last
        /// copied value in place.
        /// </summary>
        private long m_UnitIID;

        private int m_Hp;

        private int m_Attack;

        private Fix64 m_Promotion;

        private Fix3 m_Position;

        /// <summary>
        /// Public, but the BattleCamp getter overwrites it whenever the unit is available. Awake
        /// starts it at Player.
        /// </summary>
        public BattleCamp m_BattleCamp;

        /// <summary>
        /// Overwritten by the RealCamp getter from UnitData.RealCamp while the unit is available.
        /// </summary>
        public BattleCamp m_RealCamp;

        /// <summary>
        /// Awake starts it at 1 before the ExtAtkCount getter copies the unit's AtkCount into it.
        /// </summary>
        public int m_ExtAtkCount;

        /// <summary>
        /// Used as a multiplier on x offsets in WaveOffset, MagicPos and GetPosition, and passed on
        /// to the forward-area checks.
        /// </summary>
        public int m_Forward;

        /// <summary>
        /// Filled by UnitAttr: the config's own Attr wins when it is nonzero, otherwise the unit's
        /// AtkAttr is copied while the unit is available.
        /// </summary>
        private int m_UnitAttr;

        #endregion

        #region BuffData

        /// <summary>
        /// Pooled list, taken from Pools on the first add and given back by ClearBuffData. It holds
        /// the chain of skill buffs plus any buff added through AddBuff.
        /// </summary>
        public List<BuffData> BuffDatas {
            get;
            private set;
        }

        /// <summary>
        /// Main buff built from Config.Buffs in RefreshData and filled in by RefreshMainBuff. It is
        /// disposed and rebuilt on every refresh.
        /// </summary>
        public BuffData BuffData { get; private set; }
        /// <summary>
        /// Built from Config.EndBuff. Its LastTime is copied from a buff whose LastTime comes from
        /// an attribute.
        /// </summary>
        public BuffData EndBuffData { get; set; }

        #endregion

        #region SkillData

        /// <summary>
        /// Child SkillData owned by this one and created with IsRelative true. It is disposed when
        /// replaced and when this skill is disposed.
        /// </summary>
        public SkillData RelativeSkill { get; private set; }
        public SkillData RelativeSkill2 { get; private set; }
        /// <summary>
        /// True for child skills. They skip the unit's summon bonuses in SummonNum, and RefreshTime
        /// does not advance their timer.
        /// </summary>
        public bool IsRelative { get; private set; }
        /// <summary>
        /// In AfterRelease, main skills clear their cooldown progress and count a normal release
        /// only when this is true.
        /// </summary>
        public bool IsNormal { get; set; }
        /// <summary>
        /// Counts finished releases. Init resets it to 0, and SetNormalCount can overwrite it.
        /// </summary>
        public int NormalCount { get; private set; }

        #endregion

        /// <summary>
        /// Copied from Config.Id in RefreshData, including for proxy configs.
        /// </summary>
        public int SkillID { get; private set; }

        /// <summary>
        /// Summon id fixed by Init; the SummonId getter returns it unless the config asks for a
        /// roll on every read.
        /// </summary>
        private int m_SummonId;
        /// <summary>
        /// Ids of units this skill has summoned. RefreshSummon filters it, and CheckSummon compares
        /// its Length with SummonUpper.
        /// </summary>
        public LongArray SummonUnit;
        /// <summary>
        /// Ids that RefreshSummon keeps in SummonUnit even after their unit has died.
        /// </summary>
        public LongArray InSummonUnit;
        public bool IsReleasing;
        /// <summary> 所有卡牌共有的冷却 </summary>
        public Fix64 ShapeCd;

        /// <summary>
        /// FixedTime before which CheckSkill refuses to fire. It is set by the Drone feature or by
        /// the StartDelay key in Other; zero disables the gate.
        /// </summary>
        private Fix64 m_StartTime;
        /// <summary>
        /// Cooldown progress, measured in the same units as CoolTime. RefreshTime and ResetTime
        /// clamp it at CoolTime, and CDPercent is its ratio to CoolTime.
        /// </summary>
        private Fix64 m_PassTime;
        public Action OnReleaseAction;

        /// <summary> 全局 </summary>
        public bool IsRelease;

        /// <summary>
        /// Copied from the unit in Awake. Used to look up sibling skills and to fire ref-trigger
        /// events after a main skill.
        /// </summary>
        public UnitSkillComponent SkillComponent;

        #region 引用计数器
        /// <summary>
        /// Taken from a pool in InitRefCounter with one reference already held; Dispose runs when
        /// the count reaches zero.
        /// </summary>
        private RefCounter m_RefCounter;
        #endregion

        /// <summary>
        /// Never returns null: a missing Config or a missing Config.Other both fall back to
        /// DData.Empty.
        /// </summary>
        public DData Other {
            get {
                DData other = null;
                if (Config != null) {
                    other = Config.Other;
                }
                other ??= DData.Empty;
                return other;
            }
        }

        public string FeatureType => Other.QueryString("FeatureType");

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as (no positive CoolTime and no ref
        /// trigger) or the OnceSkill flag. It reads Config.Other directly rather than through
        /// Other. When true, AfterRelease returns before clearing IsRelease.
        /// </summary>
        public bool IsOnce => Config.CoolTime <= 0 && Config.RefTriggerType == RefTriggerType.None || Config.Other.QueryBoolean("OnceSkill");

        /// <summary>
        /// Derived value is CoolTime − Promotion × GrowCoolTime, raised to LimitCoolTime when a
        /// positive limit is set. For example, CoolTime 10, Promotion 2 and Grow 1.5 give 7; with a
        /// limit of 8 the result is 8. A nonzero override in baseSkillCD replaces the whole
        /// calculation.
        /// </summary>
        public Fix64 BaseSkillCD {
            get {
                if (baseSkillCD != Fix64.zero) {
                    return baseSkillCD;
                }
                Fix64 time = Config.CoolTime - Promotion * Config.GrowCoolTime;
                if (Config.LimitCoolTime > 0 && time < Config.LimitCoolTime) {
                    time = Config.LimitCoolTime;
                }
                return time;
            }
            set => baseSkillCD = value;
        }

        /// <summary>
        /// Release types numbered 100 or more use the base value unchanged. For other skills, only
        /// heroes get modifiers, and the result is time × (1 − reducePercent) × (1 + incPercent). A
        /// non-positive base returns zero before any unit data is read.
        /// </summary>
        public Fix64 CoolTime {
            get {
                if ((int)Config.SkillReleaseType >= 100) {
                    return BaseSkillCD;
                }
                Fix64 time = BaseSkillCD;
                if (time <= 0) {
                    return Fix64.zero;
                }
                Fix64 reducePercent = Fix64.zero;
                Fix64 incPercent = Fix64.zero;
                // A missing unit or RefData only logs an error; the base time is still returned
                // with both percents left at zero.
                if (Unit?.RefData == null) {
                    if (BattleField != null) {
                        Log.Error($"[{BattleType}-{BattleField.FrameTimer?.FrameCount ?? 0}帧]: 技能为空 {BattleField.State}  {BattleField.BattleInfo?.ExportAnalyzeLog() ?? DData.Empty}");
                    }
                } else if (Unit.RefData.IsHero) {
                    // Here reducePercent first holds a divisor of 1 plus buff 319, then is
                    // replaced by the ability value. For example, base 10, buff 0.25 and ability
                    // 0.1 give 10 / 1.25 = 8, then 8 × 0.9 = 7.2.
                    if (Config.SkillReleaseType == SkillReleaseType.MainPassive) {
                        reducePercent = 1 + Unit.UnitData.GetBuffValue(319);
                        if (reducePercent > 0) {
                            time /= reducePercent;
                        }
                        reducePercent = Unit.UnitData.Ability.GetAbilityValue(AbilityTag.Major_Cmd_9_2);
                    } else if (Config.SkillReleaseType == SkillReleaseType.Active && Config.CoolTime > 0) {
                        time += Unit.UnitData.SkillCDAdd;
                        time -= Unit.UnitData.SkillFixCD;
                        reducePercent = Unit.UnitData.SkillCD;
                        if (reducePercent < 0) {
                            reducePercent = Fix64.zero;
                        } else if (reducePercent.flt_value > 0.45f) {
                            reducePercent = Fix64.New(0.45f);
                        }
                        incPercent += Unit.UnitData.SkillCDDec;
                        incPercent += Unit.UnitData.GetBuffValue(459);
                    }
                }
                return time * (1 - reducePercent) * (1 + incPercent);
            }
        }

        public Fix64 LastTime {
            get {
                Fix64 lastTime = Config.LastTime;
                return GetLastTime(lastTime);
            }
        }

        /// <summary>
        /// A positive m_Wave wins. Otherwise a SkillWave of 0 means a single wave, and any other
        /// count gains buff 452's integer value, so SkillWave 3 with buff 2 gives 5.
        /// </summary>
        public int Wave {
            get {
                if (m_Wave > 0) {
                    return m_Wave;
                }
                if (Config.SkillWave == 0) {
                    return 1;
                }
                var extWave = 0;
                if (Unit != null && Unit.UnitData != null) {
                    // 蛇魔之体
                    extWave = Unit.UnitData.GetBuffIntValue(452);
                }
                return Config.SkillWave + extWave;
            }
            set => m_Wave = value;
        }

        /// <summary>
        /// Order matters: SpecailDamage short-circuits everything. Otherwise the config percent
        /// gets ExtDamagePercent and each buff listed under DamageBuffs, and damage skills then
        /// pass through SkillHelper. For example, 1.2 + 0.3 + buffs 0.1 and 0.2 give 1.8 before the
        /// helper. UnitData is read only when DamageBuffs is present.
        /// </summary>
        public Fix64 DamagePercent {
            get {
                if (SpecailDamage > 0) {
                    return SpecailDamage;
                }
                Fix64 percent = Config.DamagePercent;
                if (ExtDamagePercent > 0) {
                    percent += ExtDamagePercent;
                }
                int[] damageBuffs = Other.QueryIntArray("DamageBuffs", false);
                if (damageBuffs != null) {
                    for (var i = 0; i < damageBuffs.Length; i++) {
                        Fix64 value = Unit.UnitData.GetBuffValue(damageBuffs[i]);
                        percent += value;
                    }
                }
                return IsDamageSkill ? GetDamagePercent(percent) : percent;
            }
        }

        /// <summary>
        /// Sends the config CheckDamge value through the same helper, whether or not this is a
        /// damage skill.
        /// </summary>
        public Fix64 CheckDamagePercent => GetDamagePercent(Config.CheckDamge);

        public Fix64 HitBackDist => //击飞距离
            GetHitBack(Config.HitBackDist);

        /// <summary>
        /// Needs at least two offset entries; otherwise the offset is zero. The x value is mirrored
        /// by Forward.
        /// </summary>
        public Vector3 MagicPos {
            get {
                Vector3 pos;
                if (Config.MagicOffset.Length > 1) {
                    pos = FixHelper.Array2Vector(Config.MagicOffset).Vector3;
                    pos.x *= Forward;
                } else {
                    pos = Vector3.zero;
                }
                return pos;
            }
        }

        /// <summary>
        /// A single named prefab wins. Otherwise one entry of the list is picked with DisplayRandom
        /// rather than the FightRandom used for summon rolls. An empty list yields an empty string.
        /// </summary>
        public string MagicPrefab {
            get {
                if (!String.IsNullOrEmpty(Config.MagicPrefab)) {
                    return Config.MagicPrefab;
                }
                if (Config.MagicPrefabs.Length > 0) {
                    return Config.MagicPrefabs[BattleField.BattleInfo.DisplayRandom.Next(Config.MagicPrefabs.Length)];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// A non-positive configured scale falls back to 1.
        /// </summary>
        public Fix64 MagicScale {
            get {
                if (Config.MagicScale <= 0) {
                    return Fix64.one;
                }
                return Config.MagicScale;
            }
        }

        public Fix64 Area {
            get {
                Fix64 atkArea = Config.Area;
                return GetArea(atkArea);
            }
        }

        /// <summary>
        /// Depends on the camp, not on Forward: Player gives 1 and every other camp gives −1.
        /// </summary>
        public int Direction => //方向  
            BattleCamp == BattleCamp.Player ? 1 : -1;

        public Fix3 WaveOffset {
            get => m_WaveOffset * Forward;
            private set => m_WaveOffset = value;
        }

        /// <summary>
        /// Both values are written only by RefreshSkillAnim.
        /// </summary>
        public bool CanPlaySkillAnim { get; private set; }
        public Fix64 SkillAnimTime { get; private set; }
        public bool IsSingleSkill => Config.SkillType == SkillType.Shoot || Config.SkillType == SkillType.Link;
        public bool IsDamageSkill => Config.IsDamageSkill;
        public bool IsCureSkill => Config.IsCureSkill;
        /// <summary>
        /// These three trigger types are evaluated by CheckAutoTrigger even when the check is not
        /// automatic; all other types pass on manual checks.
        /// </summary>
        public bool IsNecessaryTrigger {
            get {
                switch (Config.SkillTriggerType) {
                case "SkillTarget":
                case "ExistLeader":
                case "ExistSummoner":
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Set in RefreshData for Active and MainPassive skills. It gates the Chaos, interrupt and
        /// hero-CD handling in ReleaseSkill and the after-release effects in AfterRelease.
        /// </summary>
        public bool IsMainSkill { get; private set; }
        public bool IsMainRefSkill { get; set; }

        /// <summary>
        /// Adds buff 453's integer value when UnitData exists.
        /// </summary>
        public int SkillCount {
            get {
                int skillCount = Config.SkillCount;
                if (Unit != null && Unit.UnitData != null) {
                    skillCount += Unit.UnitData.GetBuffIntValue(453);
                }
                return skillCount;
            }
        }

        /// <summary>
        /// Returns false when the skill is disposed or has no unit. A dead unit still counts as
        /// available for a die-trigger skill, unless the battle is Explore.
        /// </summary>
        public bool UnitAvailable {
            get {
                if (IsDisposed) {
                    return false;
                }
                if (Unit == null) {
                    return false;
                }
                if (!IsDieTrigger || BattleType == BattleType.Explore) {
                    if (Unit.IsDie) {
                        return false;
                    }
                }
                return true;
            }
        }

        public long UnitIID {
            get {
                if (UnitAvailable) {
                    m_UnitIID = Unit.Id;
                }
                return m_UnitIID;
            }
        }

        public int Hp {
            get {
                if (UnitAvailable) {
                    m_Hp = Unit.UnitData.Hp;
                }
                return m_Hp;
            }
        }

        /// <summary>
        /// Units with a positive ConfigChild read the total Atk attribute as a long truncated to
        /// int; others read UnitData.Attack.
        /// </summary>
        public int Attack {
            get {
                if (UnitAvailable) {
                    if (Unit.UnitData.ConfigChild > 0) {
                        m_Attack = (int)Unit.UnitData.GetTotalLong(UnitAttribute.Atk);
                    } else {
                        m_Attack = Unit.UnitData.Attack;
                    }
                }
                return m_Attack;
            }
        }

        /// <summary>
        /// Copied from UnitData.SkillUp. It drives the growth term in BaseSkillCD and the
        /// SkillHelper attribute values.
        /// </summary>
        public Fix64 Promotion {
            get {
                if (UnitAvailable) {
                    m_Promotion = Unit.UnitData.SkillUp;
                }
                return m_Promotion;
            }
        }

        public Fix3 Position {
            get {
                if (UnitAvailable) {
                    m_Position = Unit.Position;
                }
                return m_Position;
            }
        }

        public BattleCamp BattleCamp {
            get {
                if (UnitAvailable) {
                    m_BattleCamp = Unit.BattleCamp;
                }
                return m_BattleCamp;
            }
        }

        public BattleCamp RealCamp {
            get {
                if (UnitAvailable) {
                    m_RealCamp = Unit.UnitData.RealCamp;
                }
                return m_RealCamp;
            }
        }

        /// <summary>
        /// Any camp other than Player maps to Player, so only Player maps to Enemy.
        /// </summary>
        public BattleCamp EnemyCamp => //敌方阵营
            BattleCamp == BattleCamp.Player ? BattleCamp.Enemy : BattleCamp.Player;

        public BattleCamp RealEnemyCamp => RealCamp == BattleCamp.Player ? BattleCamp.Enemy : BattleCamp.Player;

        public int ExtAtkCount {
            get {
                if (UnitAvailable) {
                    m_ExtAtkCount = Unit.UnitData.AtkCount;
                }
                return m_ExtAtkCount;
            }
        }

        public int Forward {
            get {
                if (UnitAvailable) {
                    m_Forward = Unit.Forward;
                }
                return m_Forward;
            }
        }

        /// <summary>
        /// A nonzero config Attr overrides the unit and is stored even when the unit is
        /// unavailable.
        /// </summary>
        public int UnitAttr {
            get {
                if (Config.Attr == 0) {
                    if (UnitAvailable) {
                        m_UnitAttr = Unit.UnitData.AtkAttr;
                    }
                } else {
                    m_UnitAttr = Config.Attr;
                }
                return m_UnitAttr;
            }
        }

        /// <summary>
        /// Set in Init from the DieTrigger key in Other, or through SetDieTrigger. It widens
        /// UnitAvailable to dead units.
        /// </summary>
        public bool IsDieTrigger { get; private set; }

        /// <summary>
        /// Key of this skill's record in BattleField.SkillRelease. It is drawn in Awake, redrawn by
        /// GetReleaseData when zero, and removed and zeroed in OnDisposed.
        /// </summary>
        public long ReleaseID { get; private set; }

        /// <summary>
        /// A random config with ids rolls FightRandom on every read, so each read advances the
        /// fight random stream. Otherwise the value Init fixed is returned.
        /// </summary>
        public int SummonId {
            get {
                if (Config.IsRandom && Config.SummonIds.Length > 0) {
                    return Config.SummonIds[BattleField.BattleInfo.FightRandom.Next(Config.SummonIds.Length)];
                }
                return m_SummonId;
            }
        }

        /// <summary>
        /// Relative skills use the config count alone. Others add the unit's SummonNum, then
        /// multiply by SummonMultiple, plus SummonHumanMultiple when the summon's race is Human,
        /// but only if that sum is positive. For example, 2 + 1 = 3, and 3 × 1.5 = 4.5, truncated
        /// to 4. Any exception returns 0 before the floor of 1 applies.
        /// </summary>
        public int SummonNum {
            get {
                int summonNum = Config.SummonNum;
                if (!IsRelative) {
                    try {
                        Fix64 ext = Fix64.zero;
                        summonNum += Unit.UnitData.SummonNum;
                        ext = (Fix64)Unit.UnitData.SummonMultiple;
                        UnitConfig unit = UnitConfigCategory.Instance.Get(SummonId);
                        if (unit != null && unit.UnitRace == UnitRace.Human) { //人类
                            ext += Unit.UnitData.SummonHumanMultiple;
                        }
                        if (ext > 0) {
                            summonNum = (int)(summonNum * ext.flt_value);
                        }
                    } catch (Exception) {
                        return 0;
                    }
                }
                return summonNum <= 0 ? 1 : summonNum;
            }
        }

        public int SummonUpper => Config.SummonUpper;

        /// <summary>
        /// The unit's bonus is added only when the configured time is positive, so zero or negative
        /// times pass through unchanged.
        /// </summary>
        public Fix64 SummonTime {
            get {
                Fix64 time = Config.SummonTime;
                if (time > 0) {
                    time += Unit.UnitData.SummonTime;
                }
                return time;
            }
        }

        public Fix64 OtherValue => Config.OtherValue;

        /// <summary>
        /// Capped at 1, and a non-positive CoolTime counts as fully charged.
        /// </summary>
        public Fix64 CDPercent {
            get {
                var time = CoolTime;
                return time > Fix64.zero ? Fix64.Min(Fix64.one, m_PassTime / time) : Fix64.one;
            }
        }

        /// <summary>
        /// Returns 0 while the skill is releasing or the unit has no RefData. The cooldown is
        /// truncated to an integer first. Below 1 it falls back to CDPercent; otherwise progress is
        /// divided by the truncated value, so CoolTime 7.8 with progress 3.9 uses 7 and yields 55.
        /// </summary>
        public int GetPercent() {
            if (IsRelease || Unit == null || Unit.RefData == null) {
                return 0;
            }
            var cd = CoolTime.int_value;
            if (cd <= 0) {
                return (CDPercent * 100).int_value;
            }
            Fix64 percent = m_PassTime / cd * 100;
            return percent.int_value;
        }
        

        public Fix64 PassTime => m_PassTime;

        /// <summary>
        /// Resets the cached state and takes the first counter reference. Config is still null
        /// here, so nothing in this method may read it, and m_UnitAttr is left unprimed.
        /// </summary>
        public void Awake(SubUnit unit) {
            Unit = unit;
            Config = null;
            m_Attack = 0;
            baseSkillCD = Fix64.zero;
            ShapeCd = Fix64.zero;
            m_Promotion = Fix64.zero;
            m_Position = Fix3.zero;
            // BattleField must be set before ReleaseID is drawn from its IDGenerater at the end.
            BattleField = unit.BattleField;
            BattleType = Unit.BattleType;
            m_BattleCamp = BattleCamp.Player;
            m_RealCamp = BattleCamp.Player;
            m_ExtAtkCount = 1;
            SpecailDamage = Fix64.zero;
            IsMainSkill = false;
            SkillComponent = Unit.SkillComponent;
            InitRefCounter();


            // Reading each property copies the live unit value into its backing field, so the
            // caches hold real values even if the unit dies before the first use.
            m_UnitIID = UnitIID;
            m_Hp = Hp;
            m_Attack = Attack;
            m_Promotion = Promotion;
            m_Position = Position;
            m_BattleCamp = BattleCamp;
            m_RealCamp = RealCamp;
            m_ExtAtkCount = ExtAtkCount;
            m_Forward = Forward;
            ExtDamagePercent = Fix64.zero;
            ReleaseID = BattleField.IDGenerater.Get();
        }

        /// <summary>
        /// Releases everything the skill owns: the pooled id arrays, the buff list, the counter,
        /// the main and end buffs, both relative skills (recursively) and the Deployer. The release
        /// record is removed while ReleaseID still holds its key, and the key is zeroed afterwards.
        /// </summary>
        protected override void OnDisposed() {
            if (SummonUnit != null) {
                SummonUnit.Dispose();
                SummonUnit = null;
            }
            if (InSummonUnit != null) {
                InSummonUnit.Dispose();
                InSummonUnit = null;
            }
            ClearBuffData();
            m_RefCounter?.Dispose();
            m_RefCounter = null;

            if (BuffData != null) {
                BuffData.Dispose();
                BuffData = null;
            }
            if (EndBuffData != null) {
                EndBuffData.Dispose();
                EndBuffData = null;
            }
            if (RelativeSkill != null) {
                RelativeSkill.Dispose();
                RelativeSkill = null;
            }
            if (RelativeSkill2 != null) {
                RelativeSkill2.Dispose();
                RelativeSkill2 = null;
            }
            Unit = null;
            IsRelative = false;
            m_StartTime = Fix64.zero;
            m_PassTime = Fix64.zero;
            m_Wave = 0;
            OnReleaseAction = null;
            Deployer?.Dispose();
            Deployer = null;
            BattleField.SkillRelease.Remove(ReleaseID);
            ReleaseID = 0;
            CanPlaySkillAnim = false;
            SkillAnimTime = Fix64.zero;
        }

        /// <summary>
        /// The message carries a unit id for any unit, so only ids matching this skill's unit
        /// restart its cooldown at zero.
        /// </summary>
        private void OnUnitLimitControled(long id) {
            if (Unit != null && id == Unit.Id) { //控制解除
                if (CommonHelper.Instance.IsControlRestartCD(Config.Id)) { //重新计时
                    ResetTime(0);
                    if (GlobalConstant.PrintBattleLog) {
                        BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(Unit.UnitData.UnitId)}]受到控制，技能[{Config.Id}]重新计时", Unit.IsEnemy);
                    }
                }
            }
        }

        /// <summary>
        /// Called at the end of RefreshData. With ids listed and IsRandom off, one id is rolled
        /// here and kept; otherwise the single configured SummonId is used.
        /// </summary>
        private void Init() {
            if (Config.SummonIds.Length > 0 && !Config.IsRandom) {
                m_SummonId = Config.SummonIds[BattleField.BattleInfo.FightRandom.Next(Config.SummonIds.Length)];
            } else {
                m_SummonId = Config.SummonId;
            }

            // Messages registered under this InstanceId are cleared before a new subscription may
            // be added.
            BattleField?.MsgManager.Clear(InstanceId);

            if (CommonHelper.Instance.IsControlRestartCD(Config.Id)) {
                BattleMsgExtend.Subscribe<long>(this, "UnitLimitControled", OnUnitLimitControled);
            }

            IsRelease = false;
            NormalCount = 0;

            // Created only on the first Init; later refreshes only re-run Deployer.Init.
            if (Deployer == null) {
                Deployer = SkillDeployer.Create(this);
                Deployer.Awake();
            }

            // IsDieTrigger is set before Deployer.Init and the release record are rebuilt.
            SetDieTrigger(Other.QueryBoolean("DieTrigger", false));

            Deployer.Init();
            // Forces the release record to be rewritten with the new Config and Wave.
            GetReleaseData(true);
        }

        public void SetDieTrigger(bool containDie) {
            IsDieTrigger = containDie;
        }

        /// <summary>
        /// Loads a config and rebuilds the derived state. Proxy configs stop right after setting
        /// Config and SkillID, with no buffs, relative skills or Init.
        /// </summary>
        public void RefreshData(UnitSkillConfig skillConfig, bool isRelative = false) {
            Config = skillConfig;
            SkillID = Config.Id;
            if (Config.IsProxy) {
                return;
            }

            // SkillCDZero clears progress. Otherwise positive progress carries over from a
            // previous config, and a fresh skill starts at the config's StartTime.
            m_PassTime = Unit.UnitData.SkillCDZero ? 0 : m_PassTime > 0 ? m_PassTime : Config.StartTime;
            // Staggers Drone skills across the team through a counter kept per CoolTime value in
            // TeamData. For CoolTime 5, the first skill starts at 5 and stores 6.6, and the next
            // starts at 6.6 and stores 8.2.
            if ("Drone" == FeatureType) { //蜂后
                string key = "DroneIndex";
                if (Config.CoolTime > 0) {
                    key += Config.CoolTime.ToString();
                }
                Fix64 time = Unit.TeamData.OtherData.QueryFix64(key);
                if (time < Config.CoolTime) {
                    time = Config.CoolTime;
                }
                m_StartTime = time;
                time += 1.6f; //延迟攻击时间
                Unit.TeamData.OtherData.SetFix64(key, time);
            }

            // A positive StartDelay overrides any start time set by the Drone block.
            Fix64 value = Other.QueryFix64("StartDelay");
            if (value > Fix64.zero) {
                m_StartTime = value;
            }

            // Rebuilds progress from the elapsed time since the release time stored in BattleData,
            // floored at zero, so progress survives a rebuild of the skill.
            if (Other.QueryBoolean("IsForeverCD") && Unit.BattleData != null) {
                string from = $"SkillReleaseTime_{SkillID}";
                if (Unit.BattleData.ExistKey(from)) {
                    m_PassTime = Fix64.Max(Fix64.zero, BattleField.FrameTimer.FixedTime - Unit.BattleData.QueryFix64(from));
                }
            }

            WaveOffset = FixHelper.Array2Vector(skillConfig.SkillWaveOffset);
            IsRelative = isRelative;
            m_UnitAttr = UnitAttr;
            IsMainSkill = (Config.SkillReleaseType == SkillReleaseType.Active || Config.SkillReleaseType == SkillReleaseType.MainPassive);
            // The buff list is emptied before the skill-buff chains of Buffs and EndBuff are
            // appended.
            ClearBuffData();

            RefreshBuffData(Config.Buffs);
            RefreshBuffData(Config.EndBuff);
            if (BuffData != null) {
                BuffData.Dispose();
                BuffData = null;
            }
            // The same Config.Buffs id is looked up in the skill-buff table for BuffDatas and in
            // the buff table here for the main BuffData.
            if (Config.Buffs > 0) {
                UnitBuffConfig buffConfig = UnitBuffConfigCategory.Instance.Get(Config.Buffs);
                if (buffConfig != null) {
                    BuffData = BuffData.Create(buffConfig);
                    BuffData.Parent = this;
                    BuffData.FromSkillRelease = ReleaseID;
                    RefreshMainBuff();
                }
            }
            if (EndBuffData != null) {
                EndBuffData.Dispose();
                EndBuffData = null;
            }
            if (Config.EndBuff > 0) {
                UnitBuffConfig buffConfig = UnitBuffConfigCategory.Instance.Get(Config.EndBuff);
                if (buffConfig != null) {
                    EndBuffData = BuffData.Create(buffConfig);
                    EndBuffData.Parent = this;
                }
            }
            if (RelativeSkill != null) {
                RelativeSkill.Dispose();
                RelativeSkill = null;
            }
            // The child is parented to this skill and refreshed with isRelative true, so its own
            // RelativeSkill ids are built recursively.
            if (Config.RelativeSkill > 0) {
                UnitSkillConfig relativeConfig = UnitSkillConfigCategory.Instance.GetSkill(Config.RelativeSkill);
                RelativeSkill = Create(Unit, this);
                RelativeSkill.RefreshData(relativeConfig, true);
            }

            if (RelativeSkill2 != null) {
                RelativeSkill2.Dispose();
                RelativeSkill2 = null;
            }
            if (Config.RelativeSkill2 > 0) {
                UnitSkillConfig relativeConfig = UnitSkillConfigCategory.Instance.GetSkill(Config.RelativeSkill2);
                RelativeSkill2 = Create(Unit, this);
                RelativeSkill2.RefreshData(relativeConfig, true);
            }

            Init();
        }

        /// <summary>
        /// Replaces RelativeSkill outright; a null config just removes the current one.
        /// </summary>
        public void AddRelativeSkill(UnitSkillConfig config) {
            if (RelativeSkill != null) {
                RelativeSkill.Dispose();
                RelativeSkill = null;
            }
            if (config != null) {
                RelativeSkill = Create(Unit, this);
                RelativeSkill.RefreshData(config, true);
            }
        }

        /// <summary>
        /// Disposes each buff before the list goes back to the pool, then nulls the field so the
        /// next add takes a new list.
        /// </summary>
        private void ClearBuffData() {
            if (BuffDatas != null) {
                for (var i = 0; i < BuffDatas.Count; i++) {
                    BuffDatas[i].Dispose();
                }
                Pools.Release(BuffDatas);
                BuffDatas = null;
            }
        }

        /// <summary>
        /// Follows the SonBuff chain recursively until an id is non-positive or has no row,
        /// appending each buff after its parent.
        /// </summary>
        private void RefreshBuffData(int buffId) {
            if (buffId <= 0) {
                return;
            }
            UnitSkillBuffConfig skillBuff = UnitSkillBuffConfigCategory.Instance.Get(buffId);
            if (skillBuff == null) {
                return;
            }
            UnitBuffConfig buffConfig = UnitBuffConfigCategory.Instance.Get(skillBuff.BuffId);

            BuffData buffData = BuffData.Create(buffConfig);
            buffData.Parent = this;
            buffData.FromSkillRelease = ReleaseID;
            // An attribute-backed value wins; a literal Value is used only when it is nonzero and
            // no attribute is set. The other fields are set only when their attribute id is
            // positive.
            if (skillBuff.ValueAttr > 0) {
                buffData.Value = GetAttrValue(skillBuff.ValueAttr);
            } else if (skillBuff.Value != 0 && skillBuff.ValueAttr == 0) {
                buffData.Value = skillBuff.Value;
            }
            if (skillBuff.PropAttr > 0) {
                buffData.Prob = GetAttrValue(skillBuff.PropAttr);
            }
            if (skillBuff.AreaAttr > 0) {
                buffData.Area = GetAttrValue(skillBuff.AreaAttr);
            }
            if (skillBuff.DamagePercentAttr > 0) {
                buffData.DamagePercent = GetAttrValue(skillBuff.DamagePercentAttr);
            }
            if (skillBuff.LastTimeAttr > 0) {
                buffData.LastTime = GetAttrValue(skillBuff.LastTimeAttr);
                // Keeps the end buff's duration equal to this buff's attribute-derived duration.
                if (EndBuffData != null) {
                    EndBuffData.LastTime = buffData.LastTime;
                }
            }
            if (skillBuff.MaxCountAttr > 0) {
                buffData.MaxCount = GetAttrValue(skillBuff.MaxCountAttr).int_value;
            }
            if (skillBuff.BuffOther is { Count: > 0 }) {
                RefreshBuffOther(skillBuff.BuffOther, buffData);
            }

            if (BuffDatas == null) {
                BuffDatas = Pools.GetList<BuffData>();
            }
            BuffDatas.Add(buffData);

            RefreshBuffData(skillBuff.SonBuff);
        }

        /// <summary>
        /// Adds a buff outside the config flow, tagged with this ReleaseID and parented to this
        /// skill, so OnDisposed disposes it too.
        /// </summary>
        public BuffData AddBuff(int buffId) {
            BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId));
            buffData.Parent = this;
            buffData.FromSkillRelease = ReleaseID;
            if (BuffDatas == null) {
                BuffDatas = Pools.GetList<BuffData>();
            }
            BuffDatas.Add(buffData);
            return buffData;
        }

        /// <summary>
        /// Fills the main buff from the attributes named in the skill config. It does nothing when
        /// no main buff was built.
        /// </summary>
        public void RefreshMainBuff() {
            if (BuffData == null) {
                return;
            }

            if (Config.PropAttr > 0) {
                BuffData.Prob = GetAttrValue(Config.PropAttr);
            }
            if (Config.AreaAttr > 0) {
                BuffData.Area = GetAttrValue(Config.AreaAttr);
            }
            if (Config.DamagePercentAttr > 0) {
                BuffData.DamagePercent = GetAttrValue(Config.DamagePercentAttr);
            }
            if (Config.ValueAttr > 0) {
                // ValueAttr bands: 200 and above go through GetAttrValue, 50 to 199 read a double
                // attribute, and 1 to 49 read a long attribute truncated to int.
                if (Config.ValueAttr >= 200) { //外部属性
                    BuffData.Value = GetAttrValue(Config.ValueAttr);
                } else if (Config.ValueAttr >= 50) { //fix
                    BuffData.Value = Unit.UnitData.GetDouble((UnitAttribute)Config.ValueAttr);
                } else {
                    BuffData.Value = (int)Unit.UnitData.GetLong((UnitAttribute)Config.ValueAttr);
                }
            } else if (Config.ValueAttr == Fix64.zero && Config.Value != Fix64.zero) {
                BuffData.Value = Config.Value;
            }
            if (Config.LastTimeAttr > 0) {
                BuffData.LastTime = GetAttrValue(Config.LastTimeAttr);
                // Buff 509 extends the duration by its value × 100, so a base of 5 with 0.02
                // becomes 7.
                Fix64 percent = Unit.UnitData.GetBuffValue(509);
                if (percent > 0) {
                    BuffData.LastTime += percent * 100f;
                }
                if (EndBuffData != null) {
                    EndBuffData.LastTime = BuffData.LastTime;
                }
            }
            if (Config.MaxCountAttr > 0) {
                BuffData.MaxCount = GetAttrValue(Config.MaxCountAttr).int_value;
            }

            if (Config.BuffOther is { Count: > 0 }) {
                RefreshBuffOther(Config.BuffOther, BuffData);
            }
        }

        /// <summary>
        /// Starts from a deep copy of the buff config's Other and overlays the given keys. Bools,
        /// strings and arrays are copied as they are. Other values are read as Fix64 and scaled by
        /// UnitHelper.GetRealValue.
        /// </summary>
        public void RefreshBuffOther(DData other, BuffData buffData) {
            var newDb = new DData();
            if (buffData.Config.Other.Count > 0) {
                newDb.CopyDeeply(buffData.Config.Other);
            }
            if (other.Count > 0) {
                ModelUtil.Foreach(other, key => {
                    object value = other.Query(key);
                    if (value != null) {
                        if (value is bool || value is string || value is int[] || value is float[] || value is Fix64[]) {
                            newDb.Set(key, value);
                        } else {
                            Fix64 fix64Value = other.QueryFix64(key);
                            // Numbers that read as zero are skipped, so the copied config value
                            // under that key survives.
                            if (fix64Value != Fix64.zero) {
                                // The percent flag passed to GetRealValue is false for
                                // AccumulateCount and for attributes GlobalAttrHelper marks as
                                // values.
                                bool attrIsValue = key == "AccumulateCount" || SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsValue(key);
                                newDb.SetFix64(key, SingleComponent<UnitHelper>.Instance.GetRealValue(Unit.UnitData, fix64Value, Config, !attrIsValue));
                            }
                        }
                    }
                });
            }

            // A positive Id key in the merged data replaces the buff's id.
            var newId = newDb.QueryFix64("Id").int_value;
            if (newId > 0) {
                buffData.Id = newId;
            }
            buffData.Other = newDb;
        }

        //生成外部属性
        public Fix64 GetAttrValue(int unitAttribute) {
            // Codes above 99000 name a unit attribute offset by 99000: attribute codes below 50
            // are read as longs, and higher ones return the code number itself. Codes from 200 map
            // to skill values, and anything unmatched returns its own number. An unavailable unit
            // also returns the raw code.
            Fix64 value = Fix64.zero;
            if (UnitAvailable) {
                if (unitAttribute > 99000) {
                    var attr = (UnitAttribute)(unitAttribute - 99000);
                    if ((int)attr < 50) {
                        value = (int)Unit.UnitData.GetLong(attr);
                    } else {
                        value = unitAttribute;
                    }
                } else {
                    switch (unitAttribute) {
                        case 200:
                           value = Config.Value;
                           break;
                        case 201:
                           value = DamagePercent;
                           break;
                        case 202:
                           value = SummonNum;
                           break;
                        case 203:
                           value = SummonTime;
                           break;
                        case 204:
                           value = LastTime;
                           break;
                        case 206:
                           value = Wave;
                           break;
                        case 207:
                           value = HitBackDist;
                           break;
                        case 208:
                           value = CoolTime;
                           break;
                        case 209:
                           value = SkillCount;
                           break;
                        case 210:
                           value = OtherValue;
                           break;
                        case 217:
                           // Damage per check times the number of whole checks, so LastTime 6 and
                           // CheckTime 1.5 give DamagePercent × 4.
                           value = DamagePercent * Fix64.Floor(Config.LastTime / Config.CheckTime).int_value;
                           break;
                        default:
                            // Codes 200 to 226 without a case above are resolved by SkillHelper
                            // using Promotion.
                            if (unitAttribute >= 200 && unitAttribute < 227) {
                                value = SingleComponent<SkillHelper>.Instance.GetSkillAttrValue(Config, (UnitAttribute)unitAttribute, Promotion);
                            } else {
                                value = unitAttribute;
                            }
                            break;
                    }
                }
            } else {
                value = unitAttribute;
            }

            // Ladder battles scale every result, raw codes included, by a positive LadderDamage.
            if (BattleType == BattleType.Ladder && Config.LadderDamage > 0) {
                value *= Config.LadderDamage;
            }
            return value;
        }

        /// <summary>
        /// Reads a number from Other and scales it through UnitHelper.GetRealValue; the percent
        /// flag defaults to true.
        /// </summary>
        public Fix64 GetOtherValue(string key, bool percent = true) {
            return SingleComponent<UnitHelper>.Instance.GetRealValue(Unit.UnitData, Other.QueryFix64(key), Config, percent);
        }
        public int GetSkillKind() {
            return UnitSkillConfigCategory.Instance.GetSkillKind(SkillID);
        }

        //加成伤害
        public Fix64 GetDamage(Fix64 value) {
            // Applies the same add-ons as DamagePercent to a caller's value, but skips the
            // SkillHelper step. Non-positive input is returned unchanged, and SpecailDamage still
            // short-circuits a positive value.
            if (value > Fix64.zero) {
                if (SpecailDamage > 0) {
                    return SpecailDamage;
                }
                if (ExtDamagePercent > 0) {
                    value += ExtDamagePercent;
                }
                int[] damageBuffs = Other.QueryIntArray("DamageBuffs", false);
                if (damageBuffs != null) {
                    for (var i = 0; i < damageBuffs.Length; i++) {
                        Fix64 buffValue = Unit.UnitData.GetBuffValue(damageBuffs[i]);
                        value += buffValue;
                    }
                }
            }
            return value;
        }

        //增加击飞距离
        public Fix64 GetHitBack(Fix64 value) {
            // A positive distance gains buff 456 × 100, so 2 with a buff of 0.05 gives 7. Zero or
            // negative input is returned unchanged.
            if (value > Fix64.zero) {
                if (Unit?.UnitData != null) {
                    value += Unit.UnitData.GetBuffValue(456) * 100f;
                }
            }
            return value;
        }

        //增加攻击距离
        public Fix64 GetArea(Fix64 value) {
            // A missing or dead unit returns the value unchanged. Buff 463 is added unscaled, and
            // only to a positive range when the buff itself is positive.
            if (Unit == null || Unit.IsDie) {
                return value;
            }
            if (value > Fix64.zero) {
                Fix64 add = Unit.UnitData.GetBuffValue(463);
                if (add > 0) {
                    value += add;
                }
            }
            return value;
        }

        //增加持续时间
        public Fix64 GetLastTime(Fix64 value) {
            // A positive duration gains buff 454 × 100 when the buff is positive.
            if (value > Fix64.zero) {
                Fix64 add = Unit.UnitData.GetBuffValue(454);
                if (add > 0) {
                    value += add * 100f;
                }
            }
            return value;
        }

        public void ResetTime(Fix64 passTime) {
            // Negative input becomes zero. CoolTime is computed only for positive values, which
            // are clamped to it.
            if (passTime < Fix64.zero) {
                passTime = Fix64.zero;
            }
            m_PassTime = passTime;
            if (passTime > 0) {
                var time = CoolTime;
                if (m_PassTime > time) {
                    m_PassTime = time;
                }
            }
        }

        public void ResetTimePercent(int per) {
            // −1 leaves progress as it is. Otherwise the percent is turned into time, so 50 with
            // CoolTime 8 gives 4; values over 100 are clamped by ResetTime.
            if (per == -1) {
                return;
            }
            Fix64 time = Fix64.New(per / 100f) * CoolTime;
            ResetTime(time);
        }

        public void RefreshTime() {
            // Nothing advances while IsRelease is set or for child skills.
            if (IsRelease || IsRelative) {
                return;
            }
            // Each call adds 0.2, multiplied by 1 + SkillCDSpeed and then divided by 1 +
            // SkillCDSpeedDec; 0.5 and 0.25 give 0.2 × 1.5 / 1.25 = 0.24.
            Fix64 addTime = (Fix64)0.2f;
            Fix64 rate = Unit.UnitData.UnitAttr.Get("SkillCDSpeed");
            if (rate > Fix64.zero) {
                addTime *= Fix64.one + rate;
            }
            rate = Unit.UnitData.UnitAttr.Get("SkillCDSpeedDec");
            if (rate > Fix64.zero) {
                addTime /= Fix64.one + rate;
            }

            m_PassTime += addTime;
            var time = CoolTime;
            // The clamp keeps progress from going past the cooldown, so CDPercent never exceeds 1.
            if (m_PassTime > time) {
                m_PassTime = time;
            }

        }

        //动画时间
        public void RefreshSkillAnim() {
            // Playing requires an available unit, a positive AttackAnim, and a type other than
            // Custom or Link.
            var canPlay = UnitAvailable && Config.AttackAnim > 0 && Config.SkillType != SkillType.Custom && Config.SkillType != SkillType.Link;

            Fix64 animTime = Fix64.zero;
            if (canPlay) {
                // A single-target enemy skill needs a target: non-castle units without one search
                // once more, and the animation is dropped if the search still finds none.
                if (Config.SkillScope == SkillScope.Single && Config.IsEnemy) {
                    if (!Unit.IsCastle && BattleField.FightComponent.GetEnemyUnit(Unit.Id, true) == null) {
                        BattleField.FightComponent.FindEnemy(Unit); //释放时再次寻找目标
                        if (BattleField.FightComponent.GetEnemyUnit(Unit.Id, true) == null) {
                            canPlay = false;
                        }
                    } else {
                        canPlay = true;
                    }
                }
            }

            if (canPlay) {
                // A configured AtkAnimTime wins; otherwise the unit reports the length of the
                // animation named by the AttackAnim state.
                if (Config.AtkAnimTime > 0) {
                    animTime = Config.AtkAnimTime;
                } else {
                    animTime = (Fix64)Unit.GetAnimTime(((UnitState)Config.AttackAnim).ToString());
                }
            }
            CanPlaySkillAnim = canPlay;
            SkillAnimTime = animTime;
            // When no animation time results, a positive DelayTime stands in, even if canPlay is
            // false.
            if (SkillAnimTime <= 0 && Config.DelayTime > 0) {
                SkillAnimTime = Config.DelayTime;
            }
        }

        /// <summary>
        /// Ref-trigger skills pass only when IncludeSelfTrigger is set and the release record has
        /// not self-triggered yet. A successful check marks SelfIsTrigger, so the self trigger
        /// fires at most once per record. The start-time gate applies to all skills, and the
        /// Deployer makes the final decision.
        /// </summary>
        public bool CheckSkill(bool isAuto) {
            var include = false;
            if (Config.RefTriggerType > RefTriggerType.None) {
                include = Other.QueryBoolean("IncludeSelfTrigger") && !GetReleaseData().QueryBoolean("SelfIsTrigger");
                if (!include) {
                    return false;
                }
            }
            if (m_StartTime > Fix64.zero && BattleField.FrameTimer.FixedTime < m_StartTime) {
                return false;
            }
            bool result = Deployer?.IsTrigger(isAuto) ?? false;
            if (result && include) {
                GetReleaseData().SetBoolean("SelfIsTrigger", true);
            }
            return result;
        }

        /// <summary>
        /// Missing TeamData yields false.
        /// </summary>
        public bool CheckCamp(TeamData teamData) {
            var isEnemy = Config.IsEnemy;
            return Unit.TeamData?.CheckCamp(teamData, isEnemy) ?? false;
        }

        public Fix64 GetDamagePercent(Fix64 value) {
            return SingleComponent<SkillHelper>.Instance.GetDamagePercent(Config, Unit.UnitData, value);
        }

        /// <summary>
        /// Uses the SkillPosOffset array as the base offset. Custom release positions also add
        /// MagicPos, whose x is multiplied by Forward once more here.
        /// </summary>
        public Fix3 GetPosition() {
            Fix3 initPos = FixHelper.Array2Vector(Other.QueryFix64Array("SkillPosOffset", false));
            if (Config.SkillReleasePos == SkillReleasePos.Custom) {
                Fix3 wavePos = FixHelper.ToFix3(MagicPos);
                wavePos.x *= Forward;
                initPos += wavePos;
            }
            return GetPosition(Config.SkillReleasePos, initPos);
        }

        /// <summary>
        /// Self releases and Halo skills stay at the unit's position. Every other type replaces
        /// some coordinates, and the offset, with its x mirrored by Forward, is added last.
        /// </summary>
        public Fix3 GetPosition(SkillReleasePos releasePosType, Fix3 offset) {
            var targetPosition = Position;
            if (releasePosType != SkillReleasePos.Self && Config.SkillType != SkillType.Halo) {
                    switch (releasePosType) {
                        case SkillReleasePos.Center:
                            // Takes the own castle's position when there is one, but always moves
                            // x to the battle's MoveX.
                            SubUnit castle1 = Unit.Castle;
                            if (castle1 != null) {
                                targetPosition = castle1.Position;
                            }
                            targetPosition.x = BattleField.MoveX;
                            break;
                        case SkillReleasePos.WorldCenter:
                            targetPosition.x = BattleField.MoveX;
                            targetPosition.y = BattleField.BattleInfo.MapStartY;
                            targetPosition.z = SingleComponent<MapComponent>.Instance.GetWorldZ(targetPosition.y, (int)BattleField.BattleType);
                            break;
                        case SkillReleasePos.Castle:
                            SubUnit castle = Unit.Castle;
                            if (castle != null) {
                                targetPosition = castle.Position;
                            }
                            break;
                        case SkillReleasePos.EnemyCastle:
                            SubUnit enemyCastle = Unit.EnemyCastle;
                            if (enemyCastle != null) {
                                targetPosition = enemyCastle.Position;
                            }
                            break;
                        case SkillReleasePos.SiteMore:
                            // The flag is true when an enemy-targeting skill sits on a unit that
                            // is currently not an enemy, and likewise the other way round, so it
                            // names the side to inspect.
                            bool enemy1 = Config.IsEnemy == !Unit.IsEnemyNow;
                            int site = BattleField.BattleInfo.GetMaxUnitFloor(enemy1);
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightLimit : BattleField.BattleInfo.LeftLimit;
                            targetPosition.y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType);
                            // The floor reported for that side picks the height band: 1 uses
                            // LandStart, 2 uses MiddleStart, and anything else uses AirStart, each
                            // plus half a block of rows.
                            if (site == 1) {
                                targetPosition.y += GlobalConstant.LandStart + GlobalConstant.RowInteval * 8 / 2;
                            } else if (site == 2) {
                                targetPosition.y += GlobalConstant.MiddleStart + GlobalConstant.RowInteval * 10 / 2;
                            } else {
                                targetPosition.y += GlobalConstant.AirStart + GlobalConstant.RowInteval * 10 / 2;
                            }
                            targetPosition.z = SingleComponent<MapComponent>.Instance.GetWorldZ(targetPosition.y, (int)BattleType);
                            break;
                        case SkillReleasePos.LandMore:
                            bool enemy = Config.IsEnemy == !Unit.IsEnemyNow;
                            bool findLandUnit = BattleField.BattleInfo.GetAllNum(enemy, true) > 0;
                            // x follows the land front when land units exist. The castle replaces
                            // the target when there are none, or when that x lies beyond the
                            // castle on the inspected side; with neither, x falls back to MoveX.
                            if (findLandUnit) {
                                targetPosition.x = BattleField.BattleInfo.GetLandMoreX(enemy);
                            }
                            SubUnit targetCastle = BattleField.GetCastle(enemy);
                            if (targetCastle != null && (!findLandUnit || (enemy ? targetPosition.x > targetCastle.Position.x : targetPosition.x < targetCastle.Position.x))) {
                                targetPosition = targetCastle.Position;
                            } else if (!findLandUnit) {
                                targetPosition.x = BattleField.MoveX;
                            }
                            targetPosition.y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType) + GlobalConstant.LandStart + GlobalConstant.RowInteval * 10 / 2;
                            break;
                        case SkillReleasePos.AireMore:
                            bool airEnemy = Config.IsEnemy == !Unit.IsEnemyNow;
                            // Unlike LandMore, no castle clamp is applied. Player battles use the
                            // MiddleStart band, others AirStart.
                            if (BattleField.BattleInfo.GetAllNum(airEnemy) > 0) {
                                targetPosition.x = BattleField.BattleInfo.GetLandMoreX(airEnemy);
                            } else {
                                SubUnit airCastle = BattleField.GetCastle(airEnemy);
                                if (airCastle != null) {
                                    targetPosition = airCastle.Position;
                                } else {
                                    targetPosition.x = BattleField.MoveX;
                                }
                            }
                            targetPosition.y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType);
                            if (MapComponent.IsPlayerBattle(BattleType)) {
                                targetPosition.y += GlobalConstant.MiddleStart + GlobalConstant.RowInteval * 8 / 2;
                            } else {
                                targetPosition.y += GlobalConstant.AirStart + GlobalConstant.RowInteval * 8 / 2;
                            }
                            break;
                        case SkillReleasePos.UnitMore:
                        case SkillReleasePos.UnitMoreLand:
                        {
                            bool unitEnemy = Config.IsEnemy == !Unit.IsEnemyNow;
                            targetPosition.x = BattleField.BattleInfo.GetAllMoreX(unitEnemy, out var isLand);
                            targetPosition.y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType);
                            // The land band applies when the front unit is on land or the type
                            // forces land, and then x is clamped to the castle's x.
                            if (isLand || releasePosType == SkillReleasePos.UnitMoreLand) {
                                targetPosition.y += GlobalConstant.LandStart + GlobalConstant.RowInteval * 10 / 2;
                                SubUnit unitCastle = BattleField.GetCastle(unitEnemy);
                                if (unitCastle != null && (unitEnemy ? targetPosition.x > unitCastle.Position.x : targetPosition.x < unitCastle.Position.x)) {
                                    targetPosition.x = unitCastle.Position.x;
                                }
                            } else {
                                if (MapComponent.IsPlayerBattle(BattleType)) {
                                    targetPosition.y += GlobalConstant.MiddleStart + GlobalConstant.RowInteval * 8 / 2;
                                } else {
                                    targetPosition.y += GlobalConstant.AirStart + GlobalConstant.RowInteval * 8 / 2;
                                }
                            }
                            break;
                        }
                        // These nearest and farthest cases take the found unit's position. Without
                        // one, x goes to the field limit on the side the unit faces, with a fixed
                        // row for y.
                        case SkillReleasePos.Near:
                            SubUnit nearUnit = BattleField.BattleInfo.GetNearUnit(Unit.UnitData.IsEnemyNow);
                            if (nearUnit != null) {
                                targetPosition = nearUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.MapStartY;
                            break;
                        case SkillReleasePos.NearLand:
                        {
                            // The side flag picks only the castle used for clamping; the unit
                            // search itself uses IsEnemyNow.
                            bool nearLandEnemy = Config.IsEnemy == !Unit.IsEnemyNow;
                            SubUnit nearLandUnit = BattleField.BattleInfo.GetNearUnit(Unit.UnitData.IsEnemyNow);
                            if (nearLandUnit != null) {
                                targetPosition = nearLandUnit.Position;
                                targetPosition.y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType);
                                targetPosition.y += GlobalConstant.LandStart + GlobalConstant.RowInteval * 10 / 2;
                                SubUnit nearLandCastle = BattleField.GetCastle(nearLandEnemy);
                                if (nearLandCastle != null && (nearLandEnemy ? targetPosition.x > nearLandCastle.Position.x : targetPosition.x < nearLandCastle.Position.x)) {
                                    targetPosition.x = nearLandCastle.Position.x;
                                }
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.LandCenterY;
                            break;
                        }
                        case SkillReleasePos.Far:
                            SubUnit farUnit = BattleField.BattleInfo.GetFarUnit(Unit.UnitData.IsEnemyNow);
                            if (farUnit != null) {
                                targetPosition = farUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.LandCenterY;
                            break;
                        case SkillReleasePos.AirNear:
                            SubUnit airNearUnit = BattleField.BattleInfo.GetNearAirUnit(Unit.UnitData.IsEnemyNow);
                            if (airNearUnit != null) {
                                targetPosition = airNearUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.HighStartY;
                            break;
                        case SkillReleasePos.AirFar:
                            SubUnit airFarUnit = BattleField.BattleInfo.GetFarAirUnit(Unit.UnitData.IsEnemyNow);
                            if (airFarUnit != null) {
                                targetPosition = airFarUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.HighStartY;
                            break;
                        case SkillReleasePos.LandNear:
                            SubUnit landNearUnit = BattleField.BattleInfo.GetNearLandUnit(Unit.UnitData.IsEnemyNow);
                            if (landNearUnit != null) {
                                targetPosition = landNearUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.LandCenterY;
                            break;
                        case SkillReleasePos.LandFar:
                            SubUnit landFarUnit = BattleField.BattleInfo.GetFarLandUnit(Unit.UnitData.IsEnemyNow);
                            if (landFarUnit != null) {
                                targetPosition = landFarUnit.Position;
                                break;
                            }
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightFieldLimit : BattleField.BattleInfo.LeftFieldLimit;
                            targetPosition.y = BattleField.BattleInfo.LandCenterY;
                            break;
                        case SkillReleasePos.FightEdge:
                            targetPosition.x = Unit.IsRight ? BattleField.BattleInfo.RightLimit : BattleField.BattleInfo.LeftLimit;
                            targetPosition.y = BattleField.BattleInfo.LandCenterY;
                            targetPosition.z = SingleComponent<MapComponent>.Instance.GetWorldZ(targetPosition.y, (int)BattleField.BattleType);
                            break;
                        case SkillReleasePos.Target:
                        {
                            // Prefers the current attack target, then the nearest land unit found
                            // through Unit.IsEnemy. If neither exists, the unit's own position is
                            // kept.
                            SubUnit targetUnit = BattleField.FightComponent.GetEnemyUnit(Unit.Id, true);
                            if (targetUnit != null) {
                                targetPosition = targetUnit.Position;
                                break;
                            }
                            SubUnit nearUnit2 = BattleField.BattleInfo.GetNearLandUnit(Unit.IsEnemy);
                            if (nearUnit2 != null) {
                                targetPosition = nearUnit2.Position;
                            }
                            break;
                        }
                        default:
                            {
                                // Unlisted types stay on the unit unless the skill covers All, in
                                // which case the own castle's position is used.
                                if (Config.SkillScope == SkillScope.All) {
                                    SubUnit allCastle = Unit.Castle;
                                    if (allCastle != null) {
                                        targetPosition = allCastle.Position;
                                    }
                                }
                                break;
                            }
                    }
            }
            offset.x *= Forward;
            targetPosition += offset;
            return targetPosition;
        }

        /// <summary>
        /// Draws a ReleaseID if it is zero, then gets or creates the shared record. The record is
        /// filled on init, or while it holds fewer than two entries; refilling overwrites Wave to 1
        /// and snapshots MaxWave and ReleaseDamage from the current values.
        /// </summary>
        public DData GetReleaseData(bool isInit = false) {
            if (ReleaseID == 0) {
                ReleaseID = BattleField.IDGenerater.Get();
            }
            DData releaseData = BattleField.SkillRelease.CreateOrGet(ReleaseID);

            if (isInit || releaseData.Count < 2) {
                releaseData.SetLong("MainIID", ReleaseID);
                releaseData.Set("SkillData", this);
                releaseData.SetInt("BattleType", (int)BattleType);
                releaseData.Set("Config", Config);
                releaseData.SetLong("SkillDataID", base.InstanceId);
                releaseData.SetBoolean("InSelf", true);
                releaseData.SetInt("Wave", 1);
                releaseData.SetInt("MaxWave", Wave);
                releaseData.SetInt("AtkIndex", 0);
                releaseData.SetInt("MaxAtkIndex", 1);
                releaseData.SetFix64("ReleaseDamage", DamagePercent);
                releaseData.SetFix64("SkillDamage", Fix64.one);
                // Holds 9999 references on the record, so the single RefRelease calls in
                // AfterRelease do not drain it.
                BattleField.SkillRelease.RefRetain(ReleaseID, 9999);
            }
            return releaseData;
        }

        /// <summary>
        /// Active skills always pass. Enemy skills without a castle target ask the Deployer for
        /// targets at the current release point. Otherwise the current target must be alive, and
        /// unless it is a castle, closer than value.
        /// </summary>
        public bool CheckTriggerArea(Fix64 value) {
            if (Unit == null || Unit.IsDie) {
                return false;
            }
            if (Config.SkillReleaseType == SkillReleaseType.Active) {
                return true;
            }
            var result = false;
            Fix64 unitPosition = Unit.Position.x;
            var castleNumber = 0;
            SubUnit enemyUnit = BattleField.FightComponent.GetEnemyUnit(Unit.Id, true);
            bool isCastle = enemyUnit != null && (enemyUnit.IsCastleTarget || enemyUnit.IsCastle);
            if (!isCastle && Config.IsEnemy) {
                // The release point is stored in the record before target selection, since the
                // Deployer reads that record by ReleaseID.
                GetReleaseData().Set("Position", GetPosition());
                LongArray unitIds = Deployer.GetSelectTargets(ReleaseID);
                if (unitIds != null) {
                    for (var i = 0; i < unitIds.Length; i++) {
                        SubUnit unit = BattleField.GetUnit(unitIds[i], true);
                        if (unit == null) {
                            continue;
                        }
                        if (unit.IsDie) {
                            continue;
                        }
                        // For ranged units, castle targets are counted instead of range-checked.
                        // The first non-castle unit sets the count to −9999, so castles alone
                        // cannot make the check pass after that.
                        if (!Unit.UnitData.IsClose) {
                            if (unit.IsCastleTarget || unit.IsCastle) {
                                castleNumber += 1;
                                continue;
                            }
                        }
                        castleNumber = -9999;
                        Fix64 distance = Fix64.Abs(unit.Position.x - unitPosition);
                        // A non-positive range accepts any live target; otherwise the target must
                        // be within range, so value 5 from x 10 accepts a target at 14.
                        if (value <= 0 || distance <= value) {
                            result = true;
                            break;
                        }
                    }
                    // Reaching here with a positive count means only castles were found, and that
                    // passes.
                    if (castleNumber > 0) {
                        result = true;
                    }
                    unitIds.Dispose();
                    unitIds = null;
                }
            } else {
                SubUnit subUnit = enemyUnit;
                if (subUnit == null || subUnit.IsDie) {
                    return false;
                }
                if (!isCastle && Fix64.Abs(subUnit.Position.x - unitPosition) >= value) {
                    return false;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Manual checks pass unless the trigger type is necessary, and a null type always passes.
        /// Any other type needs an available unit, and unknown types pass.
        /// </summary>
        public bool CheckAutoTrigger(bool isAuto) {
            bool result = true;
            if (!isAuto && !IsNecessaryTrigger) {
                return true;
            }
            switch (Config.SkillTriggerType) {
                case null:
                   break;
                default:
                {
                    if (!UnitAvailable) {
                        return false;
                    }
                    result = false;
                    switch (Config.SkillTriggerType) {
                        case "LowHp":
                           if (Unit.LifeComponent != null) {
                               // TriggerValue is a percent, so 30 fires while HP is below 0.3.
                               result = Unit.HpPercent < Config.TriggerValue / 100f;
                           }
                           break;
                        case "HighHp":
                           if (Unit.LifeComponent != null) {
                               result = Unit.HpPercent >= Config.TriggerValue / 100f;
                           }
                           break;
                        case "CastleLowHp":
                        {
                            SubUnit castle = Unit.Castle;
                            result = castle != null && !castle.IsDie && castle.HpPercent < Config.TriggerValue / 100f;
                            break;
                        }
                        case "CastleHighHp":
                        {
                            SubUnit castle = Unit.Castle;
                            result = castle != null && !castle.IsDie && castle.HpPercent >= Config.TriggerValue / 100f;
                            break;
                        }
                        case "LandEnemyDist":
                        {
                            SubUnit enemyUnit = BattleField.BattleInfo.GetNearLandUnit(Unit.UnitData.IsEnemyNow);
                            if (enemyUnit != null && !enemyUnit.IsDie) {
                                Fix64 unitX = Unit.Position.x;
                                // Uses TriggerValue as the range when positive, otherwise the
                                // unit's attack range.
                                Fix64 area = Config.TriggerValue > 0 ? Config.TriggerValue : Unit.UnitData.AtkArea;
                                result = Fix64.Abs(unitX - enemyUnit.Position.x) <= area; //攻击范围
                            }
                            break;
                        }
                        case "UnitDie":
                        case "Dead":
                        case "HeroDie":
                           // True only when the unit is dead; that branch is reachable only for
                           // die-trigger skills outside Explore, because UnitAvailable must hold
                           // first.
                           result = Unit.IsDie;
                           break;
                        case "IronWall": // 有铁壁PUMPKIN前方
                        {
                            long id = BattleField.FightComponent.GetEnemyUnitId(Unit.Id, false);
                            SubUnit enemy = BattleField.GetUnit(id, true);
                            Fix64 area = Config.TriggerValue > 0 ? Config.TriggerValue : Unit.UnitData.AtkArea;
                            if (enemy != null && !enemy.IsDie && SingleComponent<SkillHelper>.Instance.CheckInUnitArea(SkillScope.ForwardCol, area, Unit.Position, enemy, Forward)) {
                                // Fires when the target stands in the forward column within range
                                // and buff 431 is positive.
                                result = Unit.UnitData.GetBuffValue(431) > 0;
                            }
                            break;
                        } // 有铁壁

                        case "ExistSummoner": {
                            // TriggerValue 0 scans the own camp's invalid units, and any other
                            // value scans the enemy camp's, looking for a Guard whose job is
                            // Summoner.
                            LongArray showUnits = BattleField.BattleUnit.GetInvalidUnitsByCamp(Config.TriggerValue == 0 ? BattleCamp : EnemyCamp);
                            for (var i = 0; i < showUnits.Length; i++) {
                                SubUnit unit = BattleField.GetUnit(showUnits[i], true);
                                if(unit == null) {
                                    continue;
                                }
                                if (unit.UnitType == UnitType.Guard && unit.RefData.UnitJob == UnitJob.Summoner) {
                                    result = true;
                                    break;
                                }
                            }
                            break;} // 死亡召唤单位触发

                        case "Forward": { //前方有此类型的卡
                            // Uses TriggerValue as the range when positive, otherwise the skill
                            // Area.
                            Fix64 triggerArea = Config.TriggerValue <= 0 ? Area : Config.TriggerValue;
                            if (Config.SkillSite == SkillSite.Castle) {
                                var enemy = Config.IsEnemy == !Unit.IsEnemyNow;
                                SubUnit castle = BattleField.GetCastle(enemy);
                                if (castle != null && castle.CheckForward(Position, triggerArea, Forward)) {
                                    result = true;
                                    break;
                                }
                            }
                            // Castle units test only the nearest unit; other units scan every site
                            // of the enemy camp, and the first hit ends both loops.
                            if (Unit.IsCastleUnit) {
                                SubUnit enemyUnit = BattleField.BattleInfo.GetNearUnit(Unit.IsEnemy);
                                result = enemyUnit != null && enemyUnit.CheckForward(Position, triggerArea, Forward);
                            } else {
                                Dictionary<int, LongArray> unitsByCamp = BattleField.BattleUnit.GetUnitsByCamp(EnemyCamp);
                                for (var i = 0; i < BattleUnitComponent.UnitSites.Length; i++) {
                                    LongArray unitIds = unitsByCamp[BattleUnitComponent.UnitSites[i]];
                                    for (var j = 0; j < unitIds.Length; j++) {
                                        SubUnit unit = BattleField.GetUnit(unitIds[j], true);
                                        if (unit != null && unit.CheckForward(Position, triggerArea, Forward)) {
                                            result = true;
                                            break;
                                        }
                                    }
                                    if (result) {
                                        break;
                                    }
                                }
                            }
                            break;
                       } // 有此类型的卡
                        case "ExistLeader": {
                           // Passes when any battle leader of the team is alive. The id array is
                           // disposed after the scan.
                           LongArray leaderIds = Unit.UnitData.TeamData.GetBattleLeaders();
                           if (leaderIds != null) {
                               for (var i = 0; i < leaderIds.Length; i++) {
                                   SubUnit unit = BattleField.GetUnit(leaderIds[i], true);
                                   if (unit != null && !unit.IsDie) {
                                       result = true;
                                       break;
                                   }
                               }
                               leaderIds.Dispose();
                           }
                           break;
                       }
                       default:
                           result = true;
                           break;
                    }
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds a target, falling back to the nearest unit when the current one is missing or
        /// unselectable, and checks range. It then predicts where the target will be when the
        /// animation ends. Returns false with a zero point when no selectable target exists or it
        /// is out of range.
        /// </summary>
        private bool CheckSkill(out Fix3 shootPos) {
            shootPos = Fix3.zero;

            SubUnit enemyUnit = BattleField.FightComponent.GetEnemyUnit(Unit.Id, true);
            if (enemyUnit == null || enemyUnit.CantSelected) {
                enemyUnit = BattleField.BattleInfo.GetNearUnit(Unit.UnitData.IsEnemyNow);
            }
            if (enemyUnit == null || enemyUnit.CantSelected) {
                return false;
            }

            Fix64 unitX = Unit.Position.x;
            // Range is TriggerArea when set, otherwise the attack range plus 3; castle against
            // castle adds CastleAtkArea.
            Fix64 area = Config.TriggerArea > 0 ? Config.TriggerArea : Unit.UnitData.AtkArea + 3;
            if (Unit.IsCastleUnit && enemyUnit.IsCastleUnit) {
                area += GlobalConstant.CastleAtkArea;
            }
            //新手引导布阵阶段都在中间释放，没有此判断
            if (!Unit.BattleField.IgnoreDistance || !Unit.UnitData.IsCastleUnit) {
                if (Fix64.Abs(enemyUnit.Position.x - unitX) >= area) { //攻击范围
                    return false;
                }
            }

            Fix64 enemyX = enemyUnit.Position.x;
            if (enemyUnit.UnitState == UnitState.Run) {
                RefreshSkillAnim();
                Fix64 animTime = SkillAnimTime;
                if (animTime > 0) {
                    // A running target is led by speed × animation time × its Forward; speed 2
                    // over 0.5 s facing −1 moves x by −1.
                    enemyX += enemyUnit.MoveComponent.MoveSpeed * animTime * enemyUnit.Forward;
                }
            }
            Fix64 posY = GlobalConstant.LandSkillY + SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleType);
            shootPos = Fix3.New(enemyX, posY, SingleComponent<MapComponent>.Instance.GetWorldZ(posY, (int)BattleType));
            return true;
        }

        //自动技能
        public bool TryReleaseSkill(bool isAuto, Action afterRelease, bool isInvoke) {
            // With isInvoke false this only tests whether a release would happen. Amplifier and
            // castle units treat the skill as non-enemy, so they skip the target and range check.
            var isHandle = Config.IsHandle;
            var isEnemy = Config.IsEnemy;
            if (Unit.UnitData.IsAmplifier || Unit.IsCastle) {
                isEnemy = false;
            }

            if (isAuto && isEnemy) {
                Fix3 shootPos = Fix3.zero;
                if (!CheckSkill(out shootPos)) {
                    return false;
                }
                if (!isInvoke) {
                    return true;
                }

                // Non-handle skills fire at GetPosition in the unit's own release. Handle skills
                // fire at the predicted point unless the config names a release position past
                // Self.
                if (!isHandle) {
                    ReleaseSkill(GetPosition(), true);
                } else {
                    if (Config.SkillReleasePos > SkillReleasePos.Self) {
                        shootPos = GetPosition();
                    }
                    ReleaseSkill(shootPos);
                }
                if (afterRelease != null) {
                    afterRelease();
                }
            } else if (!isHandle || isAuto) {
                if (!isInvoke) {
                    return true;
                }
                ReleaseSkill(GetPosition(), true);
                if (afterRelease != null) {
                    afterRelease();
                }
            } else {
                return false;
            }
            return true;
        }

        public void ReleaseSkill() {
            // Does nothing when the skill's release record is unavailable. Otherwise it tries the
            // automatic path, and if that declines, it still fires at GetPosition.
            if (BattleField.UnAvailableSkill(ReleaseID)) {
                return;
            }
            if (TryReleaseSkill(true, null, true)) {
                return;
            }
            ReleaseSkill(GetPosition(), true);
        }

        #region 释放技能
        /// <summary>
        /// Main skills run extra gates before the Deployer fires; relative and other skills go
        /// straight to the Deployer.
        /// </summary>
        public void ReleaseSkill(Fix3 releasePos, bool inSelf = false, bool isNormal = true, long mainID = 0L) {
            if (IsMainSkill) {
                if (Unit?.BuffComponent != null) {
                    BuffData data = Unit.BuffComponent.GetBuff(BuffType.Chaos);
                    // A Chaos buff blocks the release, refreshes the attack timer and, when its
                    // Value is positive, sets progress to that percent of CoolTime; 50 with
                    // CoolTime 8 gives 4.
                    if (data != null) {
                        Unit.AtkComponent?.RefreshPassTime();
                        if (data.Value > Fix64.zero) {
                            Fix64 time = data.Value / Fix64.hundred * CoolTime;
                            ResetTime(time);
                        }
                        return;
                    }
                }
                
                // BeforeInterrupt is cleared before the BeforeReleaseSkill message is published,
                // so only a handler of this message can set it and cancel the release.
                DData rd = GetReleaseData();
                rd.SetBoolean("BeforeInterrupt", false);
                BattleField.MsgManager.Publish("BeforeReleaseSkill", this);
                if (rd.QueryBoolean("BeforeInterrupt")) {
                    return;
                }

                if (Unit.RefData.IsHero) {
                    // A positive HeroCD stores an absolute end time in milliseconds in the battle
                    // data.
                    var heroCD = BattleField.BattleInfo.Other.QueryLong("HeroCD");
                    if (heroCD > 0) {
                        BattleField.BattleInfo.Other.SetLong("HeroCDTime", BattleField.FrameTimer.FixedMSTime + heroCD);
                    }
                }
                
                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, Unit.Id, Unit.Id, MethodTriggerType.BeforeMainSkill);
                // UnableSkill is read after the BeforeMainSkill buffs run, and a missing
                // BuffComponent also stops the release.
                if (Unit?.BuffComponent == null || Unit.BuffComponent.UnableSkill) {
                    return;
                }
            }
            Deployer.ReleaseSkill(releasePos, inSelf, isNormal, mainID);
        }

        /// <summary>
        /// Skips when there is no child skill or the record is unavailable. A nonzero RelativeProp
        /// cancels when the FightRandom roll is at or above it. The child fires with the parent
        /// record's MainIID, so it is linked to the parent's main release.
        /// </summary>
        public void ReleaseRelativSkill(long releaseID, Fix3 releasePos, bool inSelf = false) {
            if (RelativeSkill == null) {
                return;
            }
            if (BattleField.UnAvailableSkill(releaseID)) {
                return;
            }
            var mainID = 0L;
            Fix64 prob = Other.QueryFix64("RelativeProp");

            if (prob != Fix64.zero) {
                RandomX random = BattleField.BattleInfo.FightRandom;
                if (random != null && Fix64.New(random.Next(100f, 10000)) >= prob) {
                    return;
                }
            }
            mainID = BattleField.SkillRelease.Get(releaseID).QueryLong("MainIID");
            RelativeSkill.ReleaseSkill(releasePos, inSelf, true, mainID);
        }

        /// <summary>
        /// Same flow as ReleaseRelativSkill, for the second child and its RelativeProp2 chance.
        /// </summary>
        public void ReleaseRelativSkill2(long releaseID, Fix3 releasePos, bool inSelf = false) {
            if (RelativeSkill2 == null) {
                return;
            }
            if (BattleField.UnAvailableSkill(releaseID)) {
                return;
            }
            var mainID = 0L;
            Fix64 prob = Other.QueryFix64("RelativeProp2");

            if (prob != Fix64.zero) {
                RandomX random = BattleField.BattleInfo.FightRandom;
                if (random != null && Fix64.New(random.Next(100f, 10000)) >= prob) {
                    return;
                }
            }
            mainID = BattleField.SkillRelease.Get(releaseID).QueryLong("MainIID");
            RelativeSkill2.ReleaseSkill(releasePos, inSelf, true, mainID);
        }

        #endregion

        #region 技能释放后事件处理
        public void AfterRelease(long releaseID) {
            AfterRelease(true, releaseID);
        }

        /// <summary>
        /// When disposed or not releasing, it only drops one reference, and non-main skills reset
        /// their timer and count. The full path resets timers, fires main-skill effects, clears
        /// InSkill on the main record, releases one reference, then applies any InitPassTime stored
        /// in the record.
        /// </summary>
        public void AfterRelease(bool isRelease, long releaseID) {
            if (IsDisposed || !IsRelease) {
                if (BattleField.UnAvailableSkill(releaseID)) {
                    Log.Warning($"日志：技能[{SkillID}] 在释放前不可用了!");
                } else {
                    BattleField.SkillRelease.RefRelease(releaseID);
                }
                if (!IsMainSkill) {
                    if (BaseSkillCD > 0) {
                        m_PassTime = Fix64.zero;
                    }
                    NormalCount++;
                }
                return;
            }
            // Main skills restart their cooldown only on normal releases; non-main skills always
            // do.
            if (IsNormal || !IsMainSkill) {
                m_PassTime = Fix64.zero;
                NormalCount++;
            }
            if (IsMainSkill) {
                SingleComponent<SkillHelper>.Instance.GetEffectValue(BattleField, releaseID);
                Unit.BuffComponent?.ReleaseBuff(MethodTriggerType.AfterSkillRelease);
                SkillComponent?.OnTriggerSkill(RefTriggerType.AfterMainSkill, Unit);
            }
            if (UnitAvailable && IsMainSkill) {
                BattleField.MsgManager.Publish("AfterReleaseSkill", releaseID);
            }
            if (BattleField.UnAvailableSkill(releaseID)) {
                Log.Warning($"日志：技能[{Config.Id}] 在释放前不可用了!");
            } else {
                DData data = BattleField.SkillRelease.Get(releaseID);
                var mainID = data.QueryLong("MainIID");
                if (!BattleField.UnAvailableSkill(mainID)) {
                    // Only a main record marked InSkill clears the component's in-skill state, and
                    // only when isRelease is true are the attack timers cleared as well.
                    if (BattleField.SkillRelease.Get(mainID)?.QueryBoolean("InSkill") ?? false) {
                        SkillComponent?.SetInSkill(false);
                        if (isRelease) {
                            ClearAtkTime(releaseID);
                        }
                        BattleField.SkillRelease.Get(mainID).SetBoolean("InSkill", false);
                    }
                }
                BattleField.SkillRelease.RefRelease(releaseID);
            }
            if (IsDisposed) {
                return;
            }
            // A stored InitPassTime becomes the new progress once, then is zeroed so later
            // releases start from zero.
            DData reader = GetReleaseData();
            ResetTime(reader.QueryFix64("InitPassTime"));
            reader.SetFix64("InitPassTime", Fix64.zero);

            // Once skills return here with IsRelease still set, so RefreshTime stops advancing and
            // GetPercent keeps returning 0.
            if (IsOnce) {
                return;
            }
            if (IsDisposed) {
                return;
            }
            if (IsNormal && Config.SkillReleaseType == SkillReleaseType.Active && UnitAvailable && Unit.UnitData.SkillRefreshCD > 0) {
                // A successful SkillRefreshCD roll on a normal active release fills progress to
                // CoolTime right away.
                if (BattleField.BattleInfo.FightRandom.Next(1f, 10000) < Unit.UnitData.SkillRefreshCD.flt_value) {
                    m_PassTime = CoolTime;
                }
            }
            IsRelease = false;
        }

        /// <summary>
        /// Zeros the unit's attack timer and clears WaitAttack, unless the record is unavailable.
        /// </summary>
        public void ClearAtkTime(long releaseID) {
            if (BattleField.UnAvailableSkill(releaseID)) {
                return;
            }
            AttackComponent attackComponent = Unit.AtkComponent;
            if (attackComponent != null) {
                attackComponent.PassTime = Fix64.zero;
                attackComponent.WaitAttack = false;
            }
        }
        #endregion
        /// <summary> 召唤型技能检测 </summary>
        public bool CheckSummon(bool isMain) {
            // Non-summon skills pass. With a positive cap and an existing list, the count is
            // limited by the room left: cap 5 with 4 summoned and SummonNum 3 gives 1. A main
            // check also requires each skill listed under CheckSummonSkill to pass a non-main
            // check, which stops the recursion there.
            if (Config.SkillType != SkillType.Summon) {
                return true;
            }
            var num = SummonNum;
            if (SummonUpper > 0) {
                if (SummonUnit != null) {
                    num = Mathf.Min(SummonNum, SummonUpper - SummonUnit.Length);
                }
            }
            if (num <= 0) {
                return false;
            }
            if (isMain) {
                //检测触发技能是否能触发  
                int[] toActiveSkillIds = Other.QueryIntArray("CheckSummonSkill", false);
                if (toActiveSkillIds != null && toActiveSkillIds.Length > 0) {
                    for (var j = 0; j < toActiveSkillIds.Length; j++) {
                        SkillData skillData = SkillComponent?.GetSkillData(toActiveSkillIds[j]);
                        if (skillData != null && !skillData.CheckSummon(false)) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary> 召回单位 </summary>
        public void RefreshSummon() {
            // Keeps nonzero ids whose unit still exists and is alive, or is dead but listed in
            // InSummonUnit.
            if (SummonUnit != null) {
                SummonUnit.Filter((id) => {
                    if (id == 0){
                        return false;
                    }
                    SubUnit unit = BattleField.GetUnit(id, true);
                    return unit != null && (!unit.IsDie || (InSummonUnit != null && InSummonUnit.Contains(id)));
                });
            }
        }

        public void SetNormalCount(int count) {
            NormalCount = count;
        }

        #region 引用计数器
        /// <summary>
        /// The reference taken here belongs to Awake, and Dispose runs when the count reaches zero.
        /// After disposal the counter is null, so later Retain and Release calls do nothing.
        /// </summary>
        private void InitRefCounter() {
            m_RefCounter = Pool<RefCounter>.Take();
            m_RefCounter.Retain();
            m_RefCounter.SetZeroAction(Dispose);
        }
        public void RetainCounter() {
            if (m_RefCounter == null) {
                return;
            }
            m_RefCounter.Retain();
        }
        public void ReleaseCounter() {
            if (m_RefCounter == null) {
                return;
            }
            m_RefCounter.Release();
        }
        #endregion

        /// <summary>
        /// Creates the component on the unit's battlefield under the given parent and runs Awake.
        /// RefreshData must still be called before any getter that reads Config.
        /// </summary>
        public static SkillData Create(SubUnit subUnit, ETModel.Component parent = null) {
            var skillData = Create<SkillData>(subUnit.BattleField, parent);
            skillData.Awake(subUnit);
            return skillData;
        }
    }
}
