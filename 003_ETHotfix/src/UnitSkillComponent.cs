/*
 * Builds and runs the skill list of one battle unit. On awake it binds to the parent's SubUnit,
 * then either waits for the StartBattle message or, when joining a battle already running in a
 * non-normal mode, turns the unit's configured skill IDs and behaviour IDs into SkillData entries
 * through AddSkillData at once. Each frame of a non-normal battle, OnBattleUpdate ticks cooldowns
 * and auto-releases passive skills, while the first qualifying active or main-passive skill
 * becomes MainSkill and drives the skill bar. Entries keep fixed indices in m_SkillDatas because
 * m_RefSkills stores those indices under keys that combine a trigger type with a referenced skill
 * ID, and OnTriggerSkill uses them to fire linked skills. Castle units also rotate through slots
 * of shape skills gated by one shared pass timer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 走当前游戏里的技能
    /// </summary>
    [HideInHierarchy]
    public class UnitSkillComponent : BattleComponent
    {
        /// <summary>
        /// 当前绑定的Unit
        /// </summary>
        private SubUnit m_Unit;

        /// <summary>
        /// Moved by SetInSkill, +1 on entering a skill and -1 on leaving. It is not clamped at
        /// zero, and OnDisposed resets it to 0.
        /// </summary>
        public int InSkillCount { get; set; }
        /// <summary>
        /// 是否已初始化技能
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// 是否有主动技能
        /// </summary>
        public bool ExistActive
        {
            // Both parts must hold. m_ExistActive is set once in AfterAddSkill and is not cleared
            // when the main skill's slot is removed, so the null check on MainSkill is what turns
            // this false after removal.
            get { return MainSkill != null && m_ExistActive; }
        }
        /// <summary>
        /// 是否是召唤师技能
        /// </summary>
        public bool ExistSummon
        {
            get { return MainSkill != null && MainSkill.Config != null && MainSkill.Config.SkillType == SkillType.Summon; }
        }
        /// <summary>
        /// 是否有主技能技能
        /// </summary>
        public bool ExistMain
        {
            // Unlike ExistActive, this also rejects a main skill that has been disposed but is
            // still referenced.
            get { return m_MainSkill != null && !m_MainSkill.IsDisposed; }
        }
        /// <summary>
        /// 是否有圣物技能且有CD (不是指已穿戴的圣物技能)
        /// </summary>
        public bool ExistHolyItemSkillCoolDown
        {
            // True only while the holy item skill exists, is not disposed, and had a positive
            // CoolTime when RefreshSkill picked it.
            get { return m_HolyItemSkill != null && !m_HolyItemSkill.IsDisposed && m_HasHolyItemSkillCoolDown; }
        }
        /// <summary>
        /// 是否拥有圣物技能
        /// </summary>
        public bool HasHolyItemSkill
        {
            get { return m_HolyItemSkill != null && !m_HolyItemSkill.IsDisposed; }
        }
        /// <summary>
        /// 是否展示技能bar
        /// </summary>
        private bool m_IsShow;
        /// <summary>
        /// 可以关联释放的其他技能
        /// 1. 技能ID -> 触发类型 只关联自己的
        /// 2. 技能ID -> 触发类型 -> 其他ID 可以关联已有的技能
        /// 3. 关联召唤物
        /// </summary>
        private Dictionary<long, IntArray> m_RefSkills;
        /// <summary>
        /// Set to true only when AfterAddSkill picks a skill with release type Active as the main
        /// skill. It decides whether the bar shows mana for manual release or plain cooldown
        /// progress.
        /// </summary>
        private bool m_ExistActive;
        /// <summary>
        /// Set in RefreshSkill when the chosen holy item skill has CoolTime above 0. Together with
        /// HasHolyItemSkill it gates the holy item progress refresh.
        /// </summary>
        private bool m_HasHolyItemSkillCoolDown;
        /// <summary>
        /// The first added skill whose release type is Active, MainPassive, or NormalAtk with an Id
        /// different from the unit's attack type. Later candidates are ignored while it is set, and
        /// RemoveSkillByIndex clears it when its slot goes.
        /// </summary>
        private SkillData m_MainSkill;
        /// <summary>
        /// 高级技能切换奥义技能
        /// </summary>
        public SkillData ThroneSkill { get; private set; }

        /// <summary>
        /// 获取主动技能数据
        /// </summary>
        public SkillData MainSkill
        {
            get { return m_MainSkill; }
        }

        /// <summary>
        /// Assigned in RefreshSkill from the behave list. When several behaves qualify, the last
        /// one processed wins.
        /// </summary>
        private SkillData m_HolyItemSkill;
        /// <summary>
        /// 获取圣物技能数据(不是指已穿戴的圣物技能)
        /// </summary>
        public SkillData HolyItemSkill
        {
            get { return m_HolyItemSkill; }
        }
        /// <summary>
        /// 莎普蕾菈带有冷却时间的技能初始时间
        /// </summary>
        public Fix64 ShapeInitTime { get; private set; }
        /// <summary>
        /// 莎普蕾菈技能冷却时间
        /// </summary>
        public Fix64 ShapePassTime { get; private set; }
        /// <summary>
        /// 当前可用的城堡技能
        /// </summary>
        public int ShapeSkillIndex { get; private set; }

        /// <summary>
        /// Set to true in InitShapeSkills once at least one ShapeSkill behave has been placed in a
        /// castle slot. Every castle-skill query and release below checks it first.
        /// </summary>
        public bool ExistShapeSkill { get; private set; }
        /// <summary>
        /// 城堡技能
        /// </summary>
        private List<SkillData> m_CastleSkill;
        /// <summary>
        /// One entry per factory slot, null where the slot has no skill. ShapeSkillIndex points
        /// into this list and walks it in order.
        /// </summary>
        public List<SkillData> CastleSkill { get { return m_CastleSkill; } }

        /// <summary>
        /// Pooled list, created on the first AddSkillData. Removed skills leave a null slot instead
        /// of shifting the list, so the indices stored in m_RefSkills stay valid.
        /// </summary>
        private List<SkillData> m_SkillDatas;
        /// <summary>
        /// Callers get the live list, including the null slots left by removals.
        /// </summary>
        public List<SkillData> SkillDatas { get { return m_SkillDatas; } }
        #region 初始化/释放
        protected override void OnAwake()
        {
            // The parent BasicUnit's Unit is cast to SubUnit, and the back-reference is set on the
            // next line so other code can reach this component through the unit. OnDisposed clears
            // both.
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.SkillComponent = this;
            m_IsInit = false;
            // The skill bar applies to heroes, to monsters that are not bosses, and to normal
            // castles. RefreshSkill later also requires a main skill.
            m_IsShow = m_Unit.RefData.IsHero || (m_Unit.UnitData.IsMonster && !m_Unit.IsBoss) || m_Unit.UnitData.IsNormalCastle;

            m_ExistActive = false;
            m_MainSkill = null;
            ThroneSkill = null;
            ShapePassTime = Fix64.zero;
            ShapeSkillIndex = 0;
            ExistShapeSkill = false;
            m_CastleSkill = null;

            // 在战斗开始之前初始化技能
            if (m_Unit.BattleType == Ability_BattleType.Normal || !m_Unit.BattleField.InBattle)
            {
                // Skill setup is deferred until the StartBattle message. This branch covers every
                // Normal battle and any other mode that has not started fighting yet.
                this.Subscribe("StartBattle", OnStartBattle, true);
            }
            else
            {
                // The unit was created while a non-normal battle is already running, so its skills
                // are built immediately.
                OnStartBattle();
            }

            // Only non-normal battles hook the per-frame update. OnDisposed unhooks under the same
            // condition, so the += and -= stay paired.
            if (m_Unit.BattleType != Ability_BattleType.Normal)
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate += this.OnBattleUpdate;
        }

        protected override void OnDisposed()
        {
            // Same condition as in OnAwake, so the handler is removed only when it was added.
            if (m_Unit.BattleType != Ability_BattleType.Normal)
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate -= this.OnBattleUpdate;
            base.OnDisposed();

            if (m_SkillDatas != null)
            {
                for (int i = 0; i < m_SkillDatas.Count; ++i)
                {
                    // Each remaining entry releases its counter first. Slots already nulled by
                    // RemoveSkillByIndex were released there and are skipped by the
                    // null-conditional call.
                    m_SkillDatas[i]?.ReleaseCounter();
                }
                // The list is returned to the pool only after its entries are released, and the
                // field is nulled so later calls see no list.
                Pools.Release(m_SkillDatas);
                m_SkillDatas = null;
            }

            if (m_RefSkills != null)
            {
                // Each index array is disposed before the dictionary is dropped.
                m_RefSkills.Foreach((key, value) => { value.Dispose(); });
                m_RefSkills = null;
            }

            // All per-battle state is reset here, so a reused component starts from the same state
            // that OnAwake sets.
            this.InSkillCount = 0;
            m_IsInit = false;
            m_MainSkill = null;
            ThroneSkill = null;

            m_CastleSkill = null;

            // Undoes the back-reference made in OnAwake before the unit reference itself is
            // dropped.
            m_Unit.SkillComponent = null;
            m_Unit = null;
        }

        /// <summary>
        /// UnitSkillComponent这里是离开让技能释放的，CheckSkills的时候不会再检查这些技能
        /// </summary>
        public void PreDispose()
        {
            if (m_SkillDatas != null)
            {
                for (int i = 0; i < m_SkillDatas.Count; i++)
                {
                    // Skills flagged IsDieTrigger are kept so they can still run while the unit
                    // leaves. Every other slot becomes null, and CheckSkills then skips it.
                    if (m_SkillDatas[i] != null && !m_SkillDatas[i].IsDieTrigger)
                    {
                        // 销毁其他的被动技能
                        this.RemoveSkillByIndex(i);
                    }
                }
                // Dropping the castle list makes GetCurShapeSkill return null and stops
                // RefreshShapeSkillTime from rotating.
                m_CastleSkill = null;
            }
        }
        #endregion

        #region 技能释放 技能数据
        /// <summary>
        /// 检查技能
        /// </summary>
        public void OnBattleUpdate()
        {
            // Four guards apply: outside of battle, before OnStartBattle has built the skills,
            // while a custom AI controls the unit, or while the unit is disabled.
            if (!m_Unit.BattleField.InBattle)
                return;
            // 主动控制的单位 由MainMoveComponent主动释放
            if (!m_IsInit || m_Unit.InCustomAI || !m_Unit.Enable)
                return;
            // Passing true advances every skill's timer before auto-release. The bar refresh with
            // isInit false may then auto-release an active main skill.
            this.CheckSkills(true);
            this.RefreshSkillFill(false);
        }

        /// <summary>
        /// Walks m_SkillDatas by index. When update is true it advances each skill's timer, then
        /// releases every skill whose release type is below Active and whose CheckSkill passes.
        /// </summary>
        public void CheckSkills(bool update)
        {
            // 【技能系数】技能CD系数控制
            bool canRelease = m_Unit.UnitData.BattleData.CantCooldown == 0 && (m_Unit.BuffComponent != null && !m_Unit.BuffComponent.UnableSkillPass);
            if (m_SkillDatas == null || !canRelease)
                return;
            // The count is captured once, so skills appended during a release in this pass are
            // first visited on the next call.
            int count = m_SkillDatas.Count;
            for (int i = 0; i < count; ++i)
            {
                SkillData skillData = m_SkillDatas[i];
                if (skillData == null || skillData.IsDisposed)
                {
                    continue;
                }
                // A skill whose level entry in BattleData.Skills is 0 or less keeps its data but
                // neither ticks nor releases. For example, Skills[id] = 0 skips it. Skills with no
                // level entry at all are not affected.
                if (this.m_Unit?.BattleData?.Skills?.ContainsKey(skillData.SkillID) == true && this.m_Unit.BattleData.Skills[skillData.SkillID] <= 0)
                {
                    continue;
                }
                if (update)
                {
                    skillData.RefreshTime();
                }
                bool isMain = skillData == m_MainSkill;
                // An active main skill is released through ReleaseSkill, either manually or by the
                // auto path in RefreshActiveSkillMana, so it is skipped here. This still runs
                // after RefreshTime, so its cooldown keeps advancing.
                if (ExistActive && isMain)
                    continue;
                // Relies on the enum order: Active and every value after it are excluded from
                // automatic release in this loop.
                if (skillData.Config.SkillReleaseType >= SkillReleaseType.Active)
                {
                    continue;
                }
                if (skillData.CheckSkill(true))
                {
                    skillData.ReleaseSkill();
                    if (isMain)
                    {
                        // A main skill meant to fire only once hides the skill bar after its
                        // release.
                        if (skillData.IsOnce || skillData.Config.SkillSubType == SkillSubType.Once)
                        {
                            this.ShowSkill(false);
                        }
                    }
                }
                // If a release led to this component being disposed, OnDisposed has already nulled
                // m_SkillDatas, so the loop has to stop.
                if (IsDisposed)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 开始战斗前初始化技能
        /// </summary>
        private void OnStartBattle()
        {
            // A dead unit never gets its skills built. m_IsInit stays false, so OnBattleUpdate and
            // ReleaseSkill do nothing for it.
            if (m_Unit.IsDie)
            {
                return;
            }
            this.RefreshSkill();
            m_IsInit = true;
        }

        /// <summary>
        /// Returns a start percentage, not a SkillData. It scans the unit's skill levels, ignores
        /// entries at level 0 or below, and uses the first one that has a config and passes
        /// CheckSkillRequire.
        /// </summary>
        public Fix64 GetMainSkill()
        {
            if (m_Unit.UnitData.BattleData.Skills != null)
            {
                foreach (KeyValuePair<int, int> keyValuePair in m_Unit.UnitData.BattleData.Skills)
                {
                    if (keyValuePair.Value <= 0)
                    {
                        continue;
                    }
                    UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.GetSkill(keyValuePair.Key);
                    if (skillConfig != null && this.CheckSkillRequire(skillConfig))
                    {
                        // Start progress of the first qualifying skill as a percentage. E.g.
                        // StartTime 3, CoolTime 10 gives 30. Dictionary order decides which skill
                        // is "first". A CoolTime of 0 gives 0.
                        if (skillConfig.CoolTime <= 0)
                        {
                            return 0;
                        }
                        return skillConfig.StartTime / skillConfig.CoolTime * 100;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the CoolTime of the behave whose ID equals the holy item skill for the team's
        /// current holy item level. Desc and Update-trigger configs are skipped, and 0 means no
        /// match. Unlike RefreshSkill, this does not apply CheckSkillRequire.
        /// </summary>
        public Fix64 GetHolyCoolTime()
        {
            if (this.m_Unit.UnitData.BattleData.Behaves != null)
            {
                foreach (string behaveId in m_Unit.UnitData.BattleData.Behaves)
                {
                    UnitSkillConfig skillConfig = BehaviourComponent.Instance.ExportSkillConfig(behaveId);
                    if (skillConfig != null)
                    {
                        if (skillConfig.SkillType == SkillType.Desc)
                        {
                            continue;
                        }
                        if (skillConfig.RefTriggerType == RefTriggerType.Update)
                        {
                            continue;
                        }
                        // The index falls back to -1 when the unit data, team data or unit is
                        // missing, and that value is passed to the lookup as is.
                        int index = this.m_Unit?.UnitData?.TeamData?.GetHolyItemLevel(this.m_Unit.UnitId) ?? -1;
                        string holyItemSkillId = HolyItemConfigCategory.Instance.GetSkillForLevel(this.m_Unit.UnitId, index);
                        if (behaveId.Equals(holyItemSkillId))
                        {
                            return skillConfig.CoolTime;
                        }
                    }
                }
            }

            return 0;
        }


        /// <summary>
        /// The order matters. Castle slots are built first, then the configured skill IDs are
        /// added, then the behave IDs. AfterAddSkill keeps the first main-skill candidate, so an
        /// earlier source wins the MainSkill and ThroneSkill roles.
        /// </summary>
        private void RefreshSkill()
        {
            // 根据Data添加技能和被动
            this.InitShapeSkills();
            if (m_Unit.BattleData.Skills != null)
            {
                m_Unit.BattleData.Skills.Foreach((key, value) =>
                {
                    // Skills configured at level 0 or below are not created at all.
                    if (value <= 0)
                    {
                        return false;
                    }
                    UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.GetSkill(key);
                    if (skillConfig == null)
                    {
                        Log.Error($"{SingleComponent<UnitHelper>.Instance.GetUnitFullName(this.m_Unit.UnitId)} 配置了不存在的技能ID: {key}");
                        return false;
                    }
                    // A Normal skill with no impact effects and no behaviour ID is not turned into
                    // SkillData, unless it is triggered by a buff or a summon skill.
                    if (skillConfig.SkillType == SkillType.Normal && skillConfig.ImpactEffects.Length == 0 && string.IsNullOrEmpty(skillConfig.BehaviorId)
                        && skillConfig.RefTriggerType != RefTriggerType.Buff && skillConfig.RefTriggerType != RefTriggerType.SummonSkill)
                    {
                        return false;
                    }
                    if (!this.CheckSkillRequire(skillConfig))
                    {
                        return false;
                    }
                    // AddSkillData returns null for a duplicate MainID or a battle kind mismatch,
                    // and AfterAddSkill ignores null.
                    var skillData = this.AddSkillData(skillConfig);
                    AfterAddSkill(skillData);
                    return false;
                });
            }
            // The holy item bar is hidden first. It is shown again below only for a holy skill
            // with a cooldown and a known holy item level (index not -1).
            this.ShowHolyItemSkill(false);
            if (m_Unit.UnitData.BattleData.Behaves != null)
            {
                int index = this.m_Unit?.UnitData?.TeamData?.GetHolyItemLevel(this.m_Unit.UnitId) ?? -1;
                string holyItemSkillId = HolyItemConfigCategory.Instance.GetSkillForLevel(this.m_Unit.UnitId, index);
                List<string> behaves = this.m_Unit.UnitData.BattleData.Behaves;
                for (int i = 0; i < behaves.Count; i++)
                {
                    var behaveId = behaves[i];
                    UnitSkillConfig skillConfig;
                    skillConfig = BehaviourComponent.Instance.ExportSkillConfig(behaveId);
                    if (skillConfig == null)
                        continue;
                    if (!this.CheckSkillRequire(skillConfig))
                        continue;
                    // ShapeSkill behaves are placed into castle slots by InitShapeSkills, which
                    // runs before this loop.
                    if (skillConfig.SkillReleaseType == SkillReleaseType.ShapeSkill)
                    {
                        continue;
                    }
                    var skillData = this.AddSkillData(skillConfig);

                    AfterAddSkill(skillData);

                    // A behave is the holy skill either by matching the level's holy skill ID or
                    // by the IsHolySkill flag. If AddSkillData returned null here, m_HolyItemSkill
                    // becomes null and HasHolyItemSkill turns false.
                    if (behaveId.Equals(holyItemSkillId) || skillConfig.Other.QueryBoolean("IsHolySkill"))
                    {
                        this.m_HolyItemSkill = skillData;
                        if (skillConfig.CoolTime > 0)
                        {
                            this.m_HasHolyItemSkillCoolDown = true;
                            if (index != -1)
                            {
                                this.ShowHolyItemSkill(true);
                            }
                        }
                    }

                }
            }

            // The bar stays enabled only if a main skill was found, and it is made visible only
            // while the battle is running.
            this.m_IsShow = this.m_IsShow && this.ExistMain;
            this.ShowSkill(this.m_IsShow && this.m_Unit.BattleField.InBattle);
            // isInit true means no auto-release on this first refresh, and the progress is set
            // without movement.
            this.RefreshSkillFill(true);
        }

        /// <summary>
        /// 检查技能条件
        /// </summary>
        private bool CheckSkillRequire(UnitSkillConfig config)
        {
            // Checks the rules in order and returns false on the first failure: skill unavailable,
            // a Desc type, an Update trigger, PvP-only outside PvP, the wrong army site, a physics
            // or magic restriction on the attack type, or a level gate. For example, AvailableLv
            // 10 rejects a level 8 unit, and an AvailableLv of 0 or less sets no gate.
            if (!m_Unit.BattleData.IsSkillAvailable(config.Id)) return false;
            if (config.SkillType == SkillType.Desc)
                return false;
            if (config.RefTriggerType == RefTriggerType.Update)
                return false;
            if (!BattleField.IsPvP && config.Other.QueryBoolean("IsPvP")) return false;
            if (config.SkillSite == SkillSite.MainArmy && m_Unit.UnitData.IsChildArmy)
                return false;
            if (config.SkillSite == SkillSite.ChildArmy && m_Unit.UnitData.IsMainArmy)
                return false;
            if (config.Other.QueryBoolean("OnlyMainArmy") && m_Unit.UnitData.IsChildArmy)
                return false;
            if (config.Other.QueryBoolean("IsPhysics") && m_Unit.UnitData.AtkType != AtkType.Physics) return false;
            if (config.Other.QueryBoolean("IsMagic") && m_Unit.UnitData.AtkType != AtkType.Magic) return false;
            int availableLv = config.Other.QueryInt("AvailableLv");
            if (availableLv > 0 && m_Unit.Level < availableLv) return false;
            return true;
        }

        private void AfterAddSkill(SkillData skillData)
        {
            if (skillData == null) return;
            // The main skill is chosen only once. Any later candidate, even an Active one, leaves
            // it unchanged.
            if (m_MainSkill == null)
            {
                // 有主动技能不要意义,但是还是找一下
                if (skillData.Config.SkillReleaseType == SkillReleaseType.Active)
                {
                    m_MainSkill = skillData;
                    m_ExistActive = true;
                }
                // 有主动技能不要意义,但是还是找一下
                else if (skillData.Config.SkillReleaseType == SkillReleaseType.MainPassive || (skillData.Config.SkillReleaseType == SkillReleaseType.NormalAtk && skillData.Config.Id != m_Unit.UnitData.UnitAtkType))
                {
                    m_MainSkill = skillData;
                }
            }
            // The first added skill whose MainID equals the skill in the unit's throne config
            // becomes ThroneSkill. It stays null when the unit has no throne or no throne config.
            if (ThroneSkill == null)
            {
                ThroneEns throne = m_Unit.UnitData.GetThrone();
                if (throne?.Config() != null && throne.Config().Skill == skillData.Config.MainID)
                {
                    ThroneSkill = skillData;
                }
            }
        }

        /// <summary>
        /// 通过外部传入的技能配置增加一条技能数据
        /// </summary>
        public SkillData AddSkillData(int skillId)
        {
            // IDs without a plain skill config are treated as behaviours: the ID is mapped to its
            // behave key and added through AddBehave.
            UnitSkillConfig skillConfig = UnitSkillConfigCategory.Instance.Get(skillId);
            if (skillConfig == null)
            {
                string key = UnitSkillConfigCategory.Instance.GetSkillKey(skillId);
                return this.AddBehave(key);
            }
            else
            {
                return this.AddSkillData(skillConfig);
            }
        }

        /// <summary>
        /// Adds the behave's exported config, then recursively adds each ID in the behave's
        /// ExtBehaveIds. The extra behaves are added even when the first add returned null, and
        /// only the first SkillData is returned.
        /// </summary>
        public SkillData AddBehave(string behaveId)
        {
            UnitSkillConfig skillConfig = BehaviourComponent.Instance?.ExportSkillConfig(behaveId);
            SkillData skillData = this.AddSkillData(skillConfig);
            NPBehaveData behaveData = BehaviourComponent.Instance?.GetBehaveData(behaveId);
            if (behaveData != null)
            {
                BehaveInfo info = behaveData.args as BehaveInfo;
                if (info?.ExtBehaveIds != null && info.ExtBehaveIds.Count > 0)
                {
                    for (int i = 0; i < info.ExtBehaveIds.Count; ++i)
                    {
                        this.AddBehave(info.ExtBehaveIds[i]);
                    }
                }
            }
            return skillData;
        }
        /// <summary>
        /// 通过外部传入的技能配置增加一条技能数据
        /// </summary>
        public SkillData AddSkillData(UnitSkillConfig config)
        {
            // A null config adds nothing, which is what lets AddBehave pass through a missing
            // export.
            if (config == null)
            {
                return null;
            }
            // BattleKindLimit 0 means no limit. A negative value is treated as battle kind 0, and
            // a positive value must equal the field's BattleKind. For example, 3 allows only kind
            // 3, and -1 allows only kind 0.
            int bqType = config.Other.QueryInt("BattleKindLimit");
            if (bqType != 0)
            {
                if (bqType < 0)
                {
                    bqType = 0;
                }
                if ((int)m_Unit.BattleField.BattleKind != bqType)
                {
                    return null;
                }
            }
            // The pooled list is created on the first add, so the duplicate check only runs once a
            // list already exists.
            if (m_SkillDatas == null)
            {
                m_SkillDatas = Pools.GetList<SkillData>();
            }
            else
            {
                if (this.GetSkillData(config.MainID) != null)
                {
                    return null;
                }
            }

            SkillData skillData = SkillData.Create(m_Unit, this);
            // The stored config is the one SkillHelper derives for this unit's data, not the one
            // passed in. Callers who need the final values should read them from the returned
            // SkillData.
            config = SingleComponent<SkillHelper>.Instance.GetSkillConfig(m_Unit.UnitData, config);
            skillData.RefreshData(config);
            if (skillData.IsMainSkill)
            {
                // The message is published before the skill is appended, so a subscriber calling
                // GetSkillData at this point will not find it.
                BattleField.MsgManager.Publish("AfterAddSkill", skillData);
            }
            // After this Add, the new skill's index is Count - 1, which AddRefTrigger records.
            m_SkillDatas.Add(skillData);
            int refTriggerType = (int)config.RefTriggerType;
            // A positive trigger type registers the skill under config.RefSkill and again under
            // each ID listed in Other's RefSkill array. All of them share the same trigger type.
            if (refTriggerType > 0)
            {
                this.AddRefTrigger(skillData, config.RefSkill, refTriggerType);
                int[] refSkills = config.Other.QueryIntArray("RefSkill");
                if (refSkills != null && refSkills.Length > 0)
                {
                    for (int i = 0; i < refSkills.Length; i++)
                    {
                        this.AddRefTrigger(skillData, refSkills[i], refTriggerType);
                    }
                }
            }
            return skillData;
        }


        /// <summary>
        /// 缓存引用数据
        /// </summary>
        private void AddRefTrigger(SkillData skillData, int refSkill, int refTrigger)
        {
            // The key packs the trigger and the referenced skill as trigger + refSkill * 10000.
            // For example, trigger 3 with refSkill 2001 gives 20010003, which the second
            // OnTriggerSkill overload rebuilds from the releasing skill's MainID. refSkill 0
            // leaves the key at 3, which only the first overload reads. Keys stay distinct while
            // trigger values are below 10000.
            if (refTrigger > 0)
            {
                if (m_RefSkills == null)
                {
                    m_RefSkills = new Dictionary<long, IntArray>();
                }
                long key = refTrigger;
                if (refSkill > 0)
                {
                    key += refSkill * 10000L;
                }
                else if (refSkill == -1) // 召唤物
                {
                    // For summons, the unit ID stands in for the referenced skill. For example,
                    // UnitId 12 with trigger 3 gives (1201) * 10000 + 3 = 12010003.
                    key += (m_Unit.UnitId * 100 + 1) * 10000L;
                }
                if (!m_RefSkills.ContainsKey(key))
                {
                    m_RefSkills[key] = IntArray.Create(16, true, true);
                }
                // Records the index of the skill just appended, so this must run right after
                // m_SkillDatas.Add. The index stays valid because removals null slots instead of
                // shifting them.
                m_RefSkills[key].Add(m_SkillDatas.Count - 1);
            }
        }

        /// <summary>
        /// 移除技能判定
        /// </summary>
        public void RemoveSkill(int skillID)
        {
            // Nothing happens when there is no list, the list is empty, or no live entry has that
            // MainID.
            if (m_SkillDatas == null || m_SkillDatas.Count <= 0) return;
            for (int i = 0; i < m_SkillDatas.Count; i++)
            {
                // This loop skips null slots. The first match wins, and
                // AddSkillData keeps MainIDs unique.
                if (m_SkillDatas[i] != null && m_SkillDatas[i].Config.MainID == skillID)
                {
                    this.RemoveSkillByIndex(i);
                    break;
                }
            }
        }

        private void RemoveSkillByIndex(int index)
        {
            // Only the upper bound is checked. Both callers pass a non-null slot in range, and
            // ReleaseCounter on the next line needs that.
            if (m_SkillDatas == null || m_SkillDatas.Count <= index)
            {
                return;
            }
            m_SkillDatas[index].ReleaseCounter();
            // The skill's roles (main, throne, castle) are cleared before its slot is nulled, so
            // no field keeps pointing at a released skill.
            if (m_MainSkill == m_SkillDatas[index])
            {
                m_MainSkill = null;
            }
            if (ThroneSkill == m_SkillDatas[index])
            {
                ThroneSkill = null;
            }
            if (this.m_CastleSkill?.Contains(this.m_SkillDatas[index]) == true)
            {
                this.m_CastleSkill.Remove(this.m_SkillDatas[index]);
            }
            // The slot is nulled rather than removed, so the indices stored in m_RefSkills for
            // other skills remain correct. OnTriggerSkill skips the null slot.
            m_SkillDatas[index] = null;
        }

        /// <summary>
        /// 刷新时间
        /// </summary>
        private void RefreshSkillFill(bool isInit)
        {
            // Nothing is shown or auto-released when the bar is disabled or there is no live main
            // skill.
            if (!m_IsShow || !this.ExistMain)
            {
                return;
            }

            // An active main skill goes through the mana path, which can also auto-release it.
            // Other main skills only report their cooldown percent, moving the bar except on the
            // first refresh.
            if (m_ExistActive)
            {
                this.RefreshActiveSkillMana(isInit);
            }
            else
            {
                // 普通
                this.RefreshProgress(this.MainSkill.CDPercent, !isInit);
            }
            // Holy item progress is refreshed on its own, after the main bar, whenever a holy
            // skill with a cooldown exists.
            if (this.ExistHolyItemSkillCoolDown)
            {
                this.RefreshHolyItemSkillProgress(this.HolyItemSkill.CDPercent);
            }
        }
        /// <summary>
        /// 刷新魔法值
        /// </summary>
        private void RefreshActiveSkillMana(bool isInit)
        {
            // When the main skill is full (CDPercent of 1 or more) outside the first refresh, it
            // fires automatically for enemies, for right-side units, or when the UnitSkill tactic
            // is on. Otherwise it waits for player input.
            if (!isInit && m_MainSkill.CDPercent >= Fix64.one)
            {
                if (m_Unit.IsEnemy || m_Unit.IsRight || m_Unit.BattleField.BattleInfo.GetTacticsSet(TacticsSet.UnitSkill))
                {
                    // 自动放
                    this.ReleaseSkill(true);
                }
            }
            // The auto-release can remove the main skill or dispose this component, so both are
            // checked again before the bar update.
            if (m_MainSkill == null || this.IsDisposed)
            {
                return;
            }
            this.RefreshProgress(m_MainSkill.CDPercent, !isInit);
        }

        #endregion
        #region 主技能释放

        /// <summary>
        /// 释放主动技能
        /// </summary>
        public bool ReleaseSkill(bool isAuto, bool isInvoke = true)
        {
            // Fails before the battle starts, before the skills are built, or when there is no
            // active main skill.
            if (!m_Unit.BattleField.InBattle || !m_IsInit)
            {
                return false;
            }
            // 没有主动技能
            if (!this.ExistActive)
            {
                return false;
            }
            // A unit whose battle camp differs from its real camp cannot release its main skill.
            if (m_Unit.BattleCamp != m_Unit.RealCamp)
            {
                return false;
            }
            // Heroes are gated by a battle-wide time in milliseconds. For example, HeroCDTime 5000
            // at FixedMSTime 3000 returns false, and from 5000 on, release is allowed.
            if (m_Unit.RefData.IsHero && this.BattleField.BattleInfo.Other.QueryLong("HeroCDTime") > this.BattleField.FrameTimer.FixedMSTime)
            {
                return false;
            }


            // 玩家直接释放技能
            if (!isAuto && !isInvoke)
            {
                // Direct player input does not release anything here. A handle skill only runs its
                // base check, and other skills queue an InputReleaseSkill operation in BattleInfo.
                // The true result means the input was accepted, not that the skill fired.
                if (MainSkill.Config.IsHandle)
                {
                    // 如果是触摸技能，先判断前置条件，放不了技能就真的放不了了
                    if (!MainSkill.Deployer.IsBaseCheck(isAuto))
                        return false;
                }
                else
                {
                    m_Unit.BattleField.BattleInfo.AddOperate(new InputReleaseSkill(m_Unit.UnitId));
                }
                return true;
            }
            // 检查技能释放条件
            if (!MainSkill.CheckSkill(isAuto))
            {
                return false;
            }
            // The real release passes AfterRelease as the callback, which refreshes the bar and
            // notifies guards.
            return m_MainSkill.TryReleaseSkill(isAuto, this.AfterRelease, true);
        }

        /// <summary>
        /// 技能释放后的操作
        /// </summary>
        private void AfterRelease()
        {
            // Refreshes the bar first, then returns early if the unit or its data is gone.
            this.RefreshSkillFill(false);
            if (m_Unit?.UnitData == null)
            {
                return;
            }
            if (m_Unit.UnitType == UnitType.Guard)
            {
                // The event ID is offset by the unit's job. For example, job 1 gives 101 and job 3
                // gives 103. A second event with the fixed ID 106 follows, and both carry the real
                // camp.
                int eventId = (int)m_Unit.UnitData.UnitJob - 1 + 101;
                BattleField.MsgManager.Publish("ReleaseSkill", eventId, (int)m_Unit.UnitData.RealCamp);
                BattleField.MsgManager.Publish("ReleaseSkill", 106, (int)m_Unit.UnitData.RealCamp);
            }
        }

        public void SetInSkill(bool inSkill)
        {
            InSkillCount += inSkill ? 1 : -1;
        }
        #endregion


        #region
        /// <summary>
        /// 获取技能数据
        /// </summary>
        public SkillData GetSkillData(int id)
        {
            // A linear search that returns the first live entry whose MainID equals id. It skips
            // null slots and returns null when there is no list.
            var skills = this.SkillDatas;
            if (skills == null)
            {
                return null;
            }
            for (int i = 0; i < skills.Count; i++)
            {
                if (skills[i] != null && skills[i].Config != null && skills[i].Config.MainID == id)
                {
                    return skills[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 播放技能
        /// </summary>
        public void ReleaseSkill(int skillID, Fix3 pos)
        {
            // Only positive IDs are searched. The first match is released at pos and the search
            // stops, and an unknown ID does nothing.
            if (skillID > 0)
            {
                var skills = this.SkillDatas;
                if (skills != null)
                {
                    for (int i = 0; i < skills.Count; i++)
                    {
                        // Like GetSkillData, this loop skips slots nulled by
                        // RemoveSkillByIndex.
                        if (skills[i] != null && skills[i].Config != null && skills[i].Config.MainID == skillID)
                        {
                            skills[i]?.ReleaseSkill(pos, false);
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region 城堡技能相关
        /// <summary>
        /// 初始化城堡技能
        /// </summary>
        private void InitShapeSkills()
        {
            // Only castles have shape skill slots, so every other unit returns without creating
            // m_CastleSkill.
            if (!m_Unit.IsCastle)
            {
                return;
            }
            ShapesConfigCategory.Instance.Get(m_Unit.BattleTeamData.Shape);
            var shapeSkills = m_Unit.BattleTeamData.ShapeSkills;
            if (shapeSkills == null)
            {
                return;
            }
            if (m_CastleSkill == null)
            {
                m_CastleSkill = new List<SkillData>();
            }
            // 技能CD * (1-技能CD比例)
            int level = m_Unit.BattleTeamData.GetShapeLevel();
            var factoryConfig = ShapeFactoryConfigCategory.Instance.Get(level);
            // The level's ShapeCd is a percentage cut from each skill's CoolTime. For example,
            // ShapeCd 20 gives 0.2, so a CoolTime of 30 becomes 30 * (1 - 0.2) = 24. A missing
            // level config gives no cut.
            Fix64 cdPercent = (factoryConfig?.ShapeCd ?? Fix64.zero) / Fix64.hundred;
            var skillDict = new Dictionary<int, int>();
            // One null slot is appended per factory slot, so castle slots line up with the shape
            // skill list by position. A position whose skill is missing stays null.
            int count = ShapeFactoryConfigCategory.Instance.GetSlotCount();
            for (int i = 0; i < count; i++)
            {
                UnitSkillConfig skillConfig = null;

                // 每个位置至少有一个空位
                this.m_CastleSkill.Add(null);
                // A slot gets a config only when the team's shape list has an entry at that
                // position with a positive base ID. Item2 is the level that is combined with the
                // base ID into the skill ID.
                if (shapeSkills.Count > i && shapeSkills[i].Item1 > 0)
                {
                    int skillLevel = shapeSkills[i].Item2;
                    int skillId = SkillHelper.GetSkillId(shapeSkills[i].Item1, skillLevel);
                    skillConfig = UnitSkillConfigCategory.Instance.GetSkill(skillId);
                }
                if (skillConfig != null)
                {
                    Fix64 cd = skillConfig.CoolTime * (1 - cdPercent);
                    // Only the first filled slot sets the initial time, as a percentage of its
                    // reduced cooldown. For example, cd 24 with InitCd 50 gives ShapeInitTime 12.
                    if (skillDict.Count == 0 && factoryConfig != null && factoryConfig.InitCd > Fix64.zero)
                    {
                        ShapeInitTime = cd * factoryConfig.InitCd / Fix64.hundred;
                    }
                    // Maps each slot's base ID (Item1) to its slot index, and the skill ID is
                    // registered on the unit data. The behave loop below uses this map to place
                    // each skill.
                    skillDict.Add(shapeSkills[i].Item1, i);
                    m_Unit.UnitData.AddSkill(skillConfig.Id);
                }
            }
            var behaves = m_Unit.UnitData.BattleData.Behaves;
            if (behaves != null)
            {
                for (int i = 0; i < behaves.Count; i++)
                {
                    var behaveId = behaves[i];
                    UnitSkillConfig skillConfig = BehaviourComponent.Instance.ExportSkillConfig(behaveId);
                    if (skillConfig == null || !this.CheckSkillRequire(skillConfig) || skillConfig.SkillReleaseType != SkillReleaseType.ShapeSkill)
                        continue;
                    var skillData = this.AddSkillData(skillConfig);
                    // The behave's MainID is looked up among the slot base IDs. On a miss,
                    // TryGetValue leaves index at 0.
                    skillDict.TryGetValue(skillConfig.MainID, out var index);
                    Fix64 cd = skillConfig.CoolTime * (1 - cdPercent);
                    m_CastleSkill[index] = skillData;
                    skillData.BaseSkillCD = Fix64._one;
                    // The reduced cooldown is stored on the skill, and ReleaseShapeSkill compares
                    // ShapePassTime against it.
                    skillData.ShapeCd = cd;
                    this.ExistShapeSkill = true;
                }
            }
        }

        /// <summary>
        /// 刷新城堡技能冷却时间
        /// </summary>
        public void RefreshShapeSkillTime()
        {
            // Each call advances the shared timer by 0.2. An empty current slot accumulates time
            // until CommonConfig.ShapePunishTime, then gives that amount back and moves on to the
            // next slot with no further time added in this call.
            if (m_CastleSkill == null || m_CastleSkill.Count <= 0 || !ExistShapeSkill)
            {
                return;
            }
            Fix64 time = 0.2f;
            SkillData skillCache;
            while (true)
            {
                // Wraps the index back to slot 0 after the last slot, including after
                // AfterShapeRelease has advanced past the end.
                if (this.ShapeSkillIndex >= this.m_CastleSkill.Count)
                {
                    this.ShapeSkillIndex = 0;
                }
                skillCache = this.m_CastleSkill[this.ShapeSkillIndex];
                if (skillCache != null)
                {
                    break;
                }
                else
                {
                    this.ShapePassTime += time;
                    time = Fix64.zero;
                    // For example, with a punish time of 1 and an empty slot, five calls bring the
                    // pass time from 0 to 1. It drops back to 0 and the index moves on, and if the
                    // next slot is empty too, this call ends there.
                    if (this.ShapePassTime >= CommonConfig.ShapePunishTime)
                    {
                        this.ShapePassTime -= CommonConfig.ShapePunishTime;
                        ++this.ShapeSkillIndex;
                    }
                    else
                    {
                        return;
                    }
                    continue;
                }
            }
            // A pending initial time shorter than this skill's cooldown is added to the pass time
            // once and then cleared. For example, init 12 with cd 24 gives a pass time of 12.2 on
            // this call.
            if (this.ShapeInitTime < skillCache.ShapeCd && this.ShapeInitTime > Fix64.zero)
            {
                this.ShapePassTime += this.ShapeInitTime;
                this.ShapeInitTime = Fix64.zero;
            }
            this.ShapePassTime += time;
            time = Fix64.zero;
            // A pending initial time not below the cooldown is capped at the cooldown and stays
            // pending.
            if (this.ShapeInitTime >= skillCache.ShapeCd)
            {
                this.ShapeInitTime = skillCache.ShapeCd;
            }
        }

        /// <summary>
        /// 获取当前可用的技能
        /// </summary>
        public SkillData GetCurShapeSkill()
        {
            // Returns null when there is no castle list, no shape skill, or the index is beyond
            // the list. It can also return a null slot.
            if (m_CastleSkill == null || !ExistShapeSkill || m_CastleSkill.Count <= this.ShapeSkillIndex)
            {
                return null;
            }
            return m_CastleSkill[this.ShapeSkillIndex];
        }

        /// <summary>
        /// 释放当前可用的技能
        /// </summary>
        /// <returns></returns>
        public bool CheckShapeSkill(bool isInvoke = true)
        {
            // The automatic path: it tries to release whatever skill is in the current slot.
            var skillData = this.GetCurShapeSkill();
            if (skillData == null)
            {
                return false;
            }
            return ReleaseShapeSkill(skillData, true, isInvoke);
        }

        /// <summary>
        /// 释放城堡技能
        /// </summary>
        public bool ReleaseShapeSkill(SkillData skillData, bool isAuto, bool isInvoke = true)
        {
            if (!m_Unit.BattleField.InBattle || !m_IsInit || skillData == null)
            {
                return false;
            }
            // The shared pass time must reach this skill's reduced cooldown. For example, a pass
            // time of 23.8 against cd 24 fails.
            if (ShapePassTime < skillData.ShapeCd)
            {
                return false;
            }
            // 手动释放
            if (!isAuto && !isInvoke)
            {
                m_Unit.BattleField.BattleInfo.AddOperate(new InputReleaseCastleSkill(m_Unit.UnitId, skillData.Config.MainID));
                return true;
            }
            if (!skillData.CheckSkill(isAuto))
            {
                return false;
            }
            // The skill is marked as releasing until AfterShapeRelease clears the flag in the
            // release callback.
            skillData.IsReleasing = true;
            bool result = skillData.TryReleaseSkill(isAuto, () => AfterShapeRelease(skillData), isInvoke);
            // Only a successful release that was actually invoked counts toward CastleSkillCount.
            if (result && isInvoke)
            {
                m_Unit.UnitData.BattleData.CastleSkillCount++;
            }
            return result;
        }

        /// <summary>
        /// Clears the releasing flag and, for units not on the right side, announces the skill. It
        /// then restarts the shared timer and moves on to the next slot.
        /// </summary>
        private void AfterShapeRelease(SkillData skillData)
        {
            skillData.IsReleasing = false;
            if (!skillData.Unit.IsRight)
            {
                BattleField.MsgManager.Publish("AfterReleasePlayerShapeSkill", skillData.SkillID);
            }
            ShapePassTime = Fix64.zero;
            ++ShapeSkillIndex;
        }

        /// <summary>
        /// 保存城堡技能cd缓存信息
        /// </summary>
        public DData GetShapeSkillCache()
        {
            // Empty data when there are no shape skills. The init time is saved only while it is
            // still positive, and the pass time and slot index are always saved.
            DData data = new DData();
            if (ExistShapeSkill)
            {
                if (ShapeInitTime > Fix64.zero)
                {
                    data.SetFix64("init", ShapeInitTime);
                }
                data.SetFix64("pass", ShapePassTime);
                data.SetInt("index", ShapeSkillIndex);
            }
            return data;
        }

        /// <summary>
        /// 加载城堡技能cd缓存信息
        /// </summary>
        public void SetShapeSkillCache(DData data)
        {
            // Null or empty data leaves the current castle timer state unchanged.
            if (data == null || data.Count <= 0)
            {
                return;
            }
            this.ShapeInitTime = data.QueryFix64("init");
            this.ShapePassTime = data.QueryFix64("pass");
            this.ShapeSkillIndex = data.QueryInt("index");
        }
        #endregion


        #region 关联技能监听
        /// <summary>
        /// The key is the bare trigger value, so only skills registered with refSkill 0 react here.
        /// These are skills triggered by their own unit's events.
        /// </summary>
        public void OnTriggerSkill(RefTriggerType type, SubUnit target = null, DData data = null)
        {
            if (this.SkillDatas == null || this.m_RefSkills == null)
            {
                return;
            }
            long key = (int)type;
            if (!m_RefSkills.ContainsKey(key))
            {
                return;
            }
            IntArray intArray = m_RefSkills[key];
            for (int i = 0; i < intArray.Length; i++)
            {
                int skillIndex = intArray[i];
                // The stored index must still be in range, and removed or disposed skills are
                // skipped.
                if (this.SkillDatas.Count > skillIndex)
                {
                    SkillData refSkill = this.SkillDatas[skillIndex];
                    if (refSkill != null && !refSkill.IsDisposed)
                    {
                        // A skill fires only if it is a proxy or its deployer reports that it is
                        // ref-triggered.
                        if (refSkill.Config.IsProxy || refSkill.Deployer.IsRefTrigger())
                        {
                            switch (type)
                            {
                                case RefTriggerType.BeforeDead:
                                case RefTriggerType.Hit:
                                case RefTriggerType.Hited:
                                case RefTriggerType.Damage:
                                case RefTriggerType.AfterSummon:
                                    // These events restart the skill's timer, create a fresh
                                    // release under a new ID with no parent release, aim it at
                                    // target, and deploy it.
                                    refSkill.ResetTime(0);
                                    long tempReleaseId = BattleField.IDGenerater.Get();
                                    refSkill.Deployer.CreateReleaseData(tempReleaseId, 0L, target);
                                    refSkill.Deployer.DeploySkill(tempReleaseId);
                                    break;
                                case RefTriggerType.ShieldChange:
                                    // A shield change needs the event data. Without it, the
                                    // continue moves on to the next linked skill, and with it, the
                                    // data is copied into the new release.
                                    if (data == null)
                                        continue;
                                    if ((Define.IsEditorMode && GlobalConstant.PrintBattleLog) && BattleField.EnableLog)
                                    {
                                        Log.Info($"[{SingleComponent<UnitHelper>.Instance.GetName(m_Unit.UnitId)}] 触发护盾变化: 剩余值|{data.QueryInt("RemainShield")}， 吸收值|{data.QueryInt("CostShield")}");
                                    }
                                    refSkill.ResetTime(0);
                                    long shieldReleaseId = BattleField.IDGenerater.Get();
                                    refSkill.Deployer.CreateReleaseData(shieldReleaseId, 0L, target).Copy(data);
                                    refSkill.Deployer.DeploySkill(shieldReleaseId);
                                    break;
                                default:
                                    // Any other trigger type uses the skill's normal release.
                                    refSkill.ReleaseSkill();
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles triggers raised during a release. The key is built from the releasing skill's
        /// MainID and the trigger, matching AddRefTrigger. Every new release is created with
        /// releaseID as its parent, and action can add fields before deployment.
        /// </summary>
        public void OnTriggerSkill(RefTriggerType type, long releaseID, SubUnit target = null, Action<DData> action = null)
        {
            // Nothing happens when this unit has no skills or the release is no longer available.
            if (this.SkillDatas == null || BattleField.UnAvailableSkill(releaseID))
            {
                return;
            }
            // The SkilledTarget notification runs before the linked-skill lookup, so it is
            // published even when no skill is linked.
            this.OnPreTrigger(type, releaseID, target);
            if (this.m_RefSkills == null)
            {
                return;
            }
            var releaseData = BattleField.SkillRelease.Get(releaseID);
            var mainSkill = releaseData.Query<SkillData>("SkillData");
            // For example, MainID 2001 with trigger 3 gives key 20010003.
            long key = mainSkill.Config.MainID * 10000L + (int)type;
            if (!this.m_RefSkills.ContainsKey(key))
            {
                return;
            }
            Fix3 pos = releaseData.Query<Fix3>("Position");
            IntArray intArray = this.m_RefSkills[key];
            for (int i = 0; i < intArray.Length; i++)
            {
                int skillIndex = intArray[i];
                if (this.SkillDatas.Count > skillIndex)
                {
                    SkillData refSkill = this.SkillDatas[skillIndex];
                    if (refSkill != null && !refSkill.IsDisposed)
                    {
                        if (refSkill.Config.IsProxy || refSkill.Deployer.IsRefTrigger())
                        {
                            // The SubTriggerType is read from the linked skill, and it selects
                            // extra behaviour in TargetNoLock and OnTriggerLast.
                            RefSubTriggerType subTriggerType = (RefSubTriggerType)refSkill.Other.QueryInt("SubTriggerType");
                            switch (type)
                            {
                                case RefTriggerType.Init:
                                    // Points the linked skill's own current release at the
                                    // triggering release and starts its target impact as a
                                    // coroutine without waiting for it.
                                    refSkill.GetReleaseData()
                                        .SetLong("TargetReleaseID", releaseID);

                                    refSkill.Deployer.ImpactTargetsArray(refSkill.ReleaseID).Coroutine();
                                    break;
                                case RefTriggerType.ShootTarget:
                                case RefTriggerType.UpdateTarget:
                                case RefTriggerType.Target:
                                case RefTriggerType.HitTarget:
                                case RefTriggerType.SkillTarget:
                                    // Target events need a target that meets the linked skill's
                                    // requirements. The new release is placed at the triggering
                                    // release's position.
                                    if (target == null || !SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(refSkill, target))
                                    {
                                        continue;
                                    }
                                    long tempReleaseId = BattleField.IDGenerater.Get();
                                    var sub = refSkill.Deployer.CreateReleaseData(tempReleaseId, releaseID, target)
                                        .Set("Position", pos);
                                    action?.Invoke(sub);
                                    refSkill.Deployer.DeploySkill(tempReleaseId);
                                    break;
                                case RefTriggerType.AfterMutiny:
                                    // Same requirement check, but the new release is placed at the
                                    // target's own position.
                                    if (target == null || !SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(refSkill, target))
                                    {
                                        continue;
                                    }
                                    long mutinyReleaseId = BattleField.IDGenerater.Get();
                                    var mutinyNew = refSkill.Deployer.CreateReleaseData(mutinyReleaseId, releaseID, target)
                                        .Set("Position", target.Position);
                                    action?.Invoke(mutinyNew);
                                    refSkill.Deployer.DeploySkill(mutinyReleaseId);
                                    break;
                                case RefTriggerType.TargetNoLock:
                                    long tempReleaseId1 = BattleField.IDGenerater.Get();
                                    var sub1 = refSkill.Deployer.CreateReleaseData(tempReleaseId1, releaseID)
                                        .Set("Position", pos);
                                    // With the CureDamage sub-trigger, the damage caused by the
                                    // triggering release is carried into the new release.
                                    if (subTriggerType == RefSubTriggerType.CureDamage)
                                    {
                                        sub1.SetInt("CauseSkillDamage", releaseData.QueryInt("CauseSkillDamage"));
                                    }
                                    action?.Invoke(sub1);
                                    refSkill.Deployer.DeploySkill(tempReleaseId1);
                                    break;
                                case RefTriggerType.SkillDamage:
                                    long skillDamageReleaseId = BattleField.IDGenerater.Get();
                                    var skillDamageNew = refSkill.Deployer.CreateReleaseData(skillDamageReleaseId, releaseID)
                                        .Set("Position", pos);
                                    action?.Invoke(skillDamageNew);
                                    refSkill.Deployer.DeploySkill(skillDamageReleaseId);
                                    break;
                                case RefTriggerType.SummonSkill:
                                    DData newData = new DData();
                                    refSkill.Config.CopyDB(newData);
                                    // The summon gets a copy of this skill's config. Its link
                                    // fields are rewritten from NewRefSkill and NewRefSkillTrigger
                                    // when that trigger is positive, and stripped otherwise, so
                                    // the copy does not link back to this skill.
                                    if (refSkill.Other.QueryInt("NewRefSkillTrigger") > 0)
                                    {
                                        newData.SetInt("RefSkill", refSkill.Other.QueryInt("NewRefSkill"));
                                        newData.Set("RefTriggerType", (RefTriggerType)refSkill.Other.QueryInt("NewRefSkillTrigger"));
                                    }
                                    else
                                    {
                                        newData.Remove("RefSkill");
                                        newData.Remove("RefTriggerType");
                                    }
                                    var data = UnitSkillConfigCategory.Instance.Create(newData);
                                    data.SetExtra(refSkill.Config.MainID);
                                    // The copy, tagged with this skill's MainID, is added to the
                                    // summoned target's own component, followed by every ID listed
                                    // in AddSummonSkill.
                                    target.SkillComponent.AddSkillData(data);
                                    int[] addSkills = refSkill.Other.QueryIntArray("AddSummonSkill");
                                    if (addSkills == null || addSkills.Length == 0)
                                        continue;
                                    for (int id = 0; id < addSkills.Length; ++id)
                                    {
                                        target.SkillComponent.AddSkillData(UnitSkillConfigCategory.Instance.GetSkill(addSkills[id]));
                                    }
                                    break;
                                case RefTriggerType.LastAfter:
                                case RefTriggerType.Final:
                                    // Final and LastAfter releases are shifted by the linked
                                    // skill's wave offset.
                                    this.OnTriggerLast(pos + refSkill.WaveOffset, refSkill, subTriggerType, releaseID);
                                    break;
                                case RefTriggerType.TargetPos:
                                    // Only a target is needed here, with no requirement check, and
                                    // the release is placed at the target's position.
                                    if (target == null)
                                    {
                                        continue;
                                    }
                                    long targetPosReleaseId = BattleField.IDGenerater.Get();
                                    var targetPosNew = refSkill.Deployer.CreateReleaseData(targetPosReleaseId, releaseID)
                                        .Set("Position", target.Position);
                                    action?.Invoke(targetPosNew);
                                    refSkill.Deployer.DeploySkill(targetPosReleaseId);
                                    break;
                                case RefTriggerType.Buff:
                                    if (target == null)
                                    {
                                        continue;
                                    }
                                    if (string.IsNullOrEmpty(refSkill.Config.BehaviorId))
                                    {
                                        // Without a behaviour ID, the buff helper receives the
                                        // negation of the release's IsAdd flag. With a behaviour,
                                        // the flag is copied unchanged into a new release.
                                        bool isAdd = !releaseData.QueryBoolean("IsAdd");
                                        SingleComponent<SkillHelper>.Instance.AddBuff(refSkill, target, isAdd, releaseID);
                                    }
                                    else
                                    {
                                        long releaseId = BattleField.IDGenerater.Get();
                                        refSkill.Deployer.CreateReleaseData(releaseId, releaseID, target)
                                            .Set("Position", pos)
                                            .SetBoolean("IsAdd", releaseData.QueryBoolean("IsAdd"));
                                        refSkill.Deployer.DeploySkill(releaseId);
                                    }
                                    break;
                                default:
                                    // Other trigger types release at the triggering position
                                    // without an offset.
                                    this.OnTriggerLast(pos, refSkill, subTriggerType, releaseID);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes SkilledTarget when a target was hit by targeting. For Shoot skills only the
        /// ShootTarget event counts, and for other skills the Target, UpdateTarget, HitTarget and
        /// SkillTarget events count. A null target publishes nothing.
        /// </summary>
        private void OnPreTrigger(RefTriggerType type, long releaseID, SubUnit target = null)
        {
            var releaseData = BattleField.SkillRelease.Get(releaseID);
            var mainSkill = releaseData.Query<SkillData>("SkillData");
            if (target != null)
            {
                bool isChange = false;
                if (mainSkill.Config.SkillType == SkillType.Shoot)
                {
                    isChange = type == RefTriggerType.ShootTarget;
                }
                else
                {
                    switch (type)
                    {
                        case RefTriggerType.Target:
                        case RefTriggerType.UpdateTarget:
                        case RefTriggerType.HitTarget:
                        case RefTriggerType.SkillTarget:
                            isChange = true;
                            break;
                    }
                }
                if (isChange)
                {
                    BattleField.MsgManager.Publish("SkilledTarget", releaseID, target);
                }
            }
        }

        /// <summary>
        /// Creates a sub-release only when it is needed. tempId 0 means none has been created yet,
        /// and InitTempData builds it once at the current skillPos. If any step needs one, the
        /// sub-release is deployed; otherwise the skill is simply released at skillPos.
        /// </summary>
        private void OnTriggerLast(Fix3 position, SkillData refSkill, RefSubTriggerType subTriggerType, long releaseID)
        {
            var releaseData = BattleField.SkillRelease.Get(releaseID);
            if (releaseData == null)
            {
                return;
            }
            Fix3 skillPos = position;
            long tempId = 0;
            DData tempData = null;
            void InitTempData()
            {
                if (tempId == 0)
                {
                    tempId = BattleField.IDGenerater.Get();
                    tempData = refSkill.Deployer.CreateReleaseData(tempId, releaseID);
                    tempData.Set("Position", skillPos);
                }
            }
            // ExtendDamage is a fraction of the accumulated damage. For example, 1000 * 0.5 gives
            // a ReleaseDamage of 500.
            Fix64 extendDamage = refSkill.GetOtherValue("ExtendDamage");
            if (extendDamage > Fix64.zero)
            {
                InitTempData();
                // 技能总伤害 * 继承比例
                extendDamage = releaseData.QueryFix64("AccumulateDamage") * extendDamage;
                if (GlobalConstant.PrintBattleLog)
                {
                    this.m_Unit.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(m_Unit.UnitId)}-{refSkill.SkillID}]继承伤害比例: {extendDamage.Format()}, {skillPos}", m_Unit.IsEnemy);
                }
                tempData.SetFix64("ReleaseDamage", extendDamage);
            }
            // ExtendCauseDamage is a percentage of the damage caused. For example, 800 * 25 / 100
            // gives 200.
            Fix64 causeDamage = refSkill.GetOtherValue("ExtendCauseDamage");
            if (causeDamage > Fix64.zero)
            {
                InitTempData();
                // 技能造成伤害 * 继承比例
                causeDamage = releaseData.QueryInt("CauseSkillDamage") * causeDamage / Fix64.hundred;
                if (GlobalConstant.PrintBattleLog)
                {
                    this.m_Unit.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(m_Unit.UnitId)}-{refSkill.SkillID}]继承造成伤害比例: {causeDamage.Format()}, {skillPos}", m_Unit.IsEnemy);
                }
                tempData.SetFix64("CauseSkillDamage", causeDamage);
            }
            switch (subTriggerType)
            {
                case RefSubTriggerType.LockTargetHitedPos:
                    // Moves the position to the locked target's hit position. This only affects a
                    // release built after this point, or the plain ReleaseSkill below.
                    SubUnit unit1 = BattleField.GetUnit(releaseData.QueryLong("SkillTarget"), true);
                    if (unit1 != null)
                    {
                        skillPos = unit1.HitedPos;
                    }
                    break;
                case RefSubTriggerType.LockTargets:
                    InitTempData();
                    // The new release gets its own copy of the locked target list.
                    LongArray skillTargets = releaseData.Query<LongArray>("SkillTargets");
                    tempData.Set("SkillTargets", skillTargets.Copy());
                    break;
            }
            // An IsSubSkill skill always goes through a sub-release, even when no damage or target
            // data was added.
            if (tempId == 0 && refSkill.Other.QueryBoolean("IsSubSkill"))
            {
                InitTempData();
            }
            if (tempId != 0)
            {
                refSkill.Deployer.DeploySkill(tempId);
            }
            else
            {
                refSkill.ReleaseSkill(skillPos);
            }
        }
        #endregion

        #region
        /// <summary>
        /// 是否有关联技能
        /// </summary>
        public bool ExistTriggerSkill(RefTriggerType type, long releaseID)
        {
            // Uses the same key as the second OnTriggerSkill overload. True means some skill was
            // registered for the key, even if its slot has since been removed.
            if (this.m_RefSkills == null || this.SkillDatas == null || BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            var mainSkill = BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            long key = mainSkill.Config.MainID * 10000L + (int)type;
            if (!this.m_RefSkills.ContainsKey(key))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 技能展示
        public void ShowSkill(bool isShow)
        {
        }

        private void RefreshProgress(Fix64 percent, bool isMove)
        {
        }

        #endregion

        #region 圣物技能展示
        public void ShowHolyItemSkill(bool isShow)
        {
        }

        public void RefreshHolyItemSkillProgress(Fix64 percent)
        {
        }
        #endregion
    }
}
