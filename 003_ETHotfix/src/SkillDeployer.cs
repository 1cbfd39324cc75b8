using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Releases one skill: its trigger (SkillTriggerType) says when it may fire, its selector
    /// (SelectorType) picks targets, and a release runs either the skill's behaviour tree
    /// (BehaviorId) or its impacts (ImpactEffects) in order. The class is
    /// {SkillDeployerType}Deployer; subclasses change how a release reaches its targets.
    /// Triggers may lock a target, a target list or a position; the next release of the skill
    /// takes them over.
    /// </summary>
    public class SkillDeployer
    {
        public SkillData SkillData { get; private set; }

        public BaseBattleField BattleField => SkillData?.BattleField;

        protected UnitSkillConfig Config => SkillData.Config;

        protected SubUnit m_Target;
        protected LongArray m_Targets;
        private Fix3 m_SkillPos;
        private bool m_IsLockPos;
        private bool m_InRelease;

        private ATrigger m_Trigger;
        private ASelector m_Selector;
        private AImpactEffect[] m_Impacts;

        /// <summary>
        /// The deployer class is named by the config (Lock gives LockDeployer); an empty or
        /// unknown name gives the plain deployer.
        /// </summary>
        public static SkillDeployer Create(SkillData skillData)
        {
            string name = skillData.Config?.SkillDeployerType;
            Type type = string.IsNullOrEmpty(name) ? null : Type.GetType($"ETHotfix.{name}Deployer");
            if (type == null && !string.IsNullOrEmpty(name))
            {
                Log.Error($"存在错误的释放器配置: {name}");
            }
            SkillDeployer deployer = type == null ? new SkillDeployer() : (SkillDeployer)Activator.CreateInstance(type);
            deployer.SkillData = skillData;
            return deployer;
        }

        /// <summary>
        /// A deployer starts with nothing locked.
        /// </summary>
        public void Awake()
        {
            m_Target = null;
            m_Targets = null;
            m_IsLockPos = false;
        }

        /// <summary>
        /// Builds trigger, selector and impacts from the skill's current config; runs again on
        /// every refresh of the skill, letting the previous trigger go first.
        /// </summary>
        public void Init()
        {
            m_Trigger?.Dispose(SkillData);
            m_Trigger = SkillDeployerFactory.CreateTrigger(Config.SkillTriggerType ?? string.Empty);
            m_Trigger?.Init(SkillData);
            m_Selector = string.IsNullOrEmpty(Config.SelectorType) ? null : SkillDeployerFactory.CreateSelector(Config.SelectorType);
            string[] impacts = Config.ImpactEffects ?? Array.Empty<string>();
            m_Impacts = new AImpactEffect[impacts.Length];
            for (int i = 0; i < impacts.Length; i++)
            {
                m_Impacts[i] = SkillDeployerFactory.CreateImpact(impacts[i]);
            }
        }

        public void Dispose()
        {
            m_Trigger?.Dispose(SkillData);
            m_Trigger = null;
            m_Selector = null;
            m_Impacts = null;
            m_Target = null;
            m_Targets?.Dispose();
            m_Targets = null;
            SkillData = null;
        }

        #region 触发
        public bool IsTrigger(bool isAuto)
        {
            return m_Trigger != null && m_Trigger.Trigger(SkillData, isAuto);
        }

        public bool IsBaseCheck(bool isAuto)
        {
            return m_Trigger != null && m_Trigger.BaseCheck(SkillData, isAuto);
        }

        public bool IsBaseTrigger()
        {
            return m_Trigger != null && m_Trigger.BaseTrigger(SkillData);
        }

        /// <summary>
        /// Whether a linked skill may answer the event that fired it now: the base trigger checks
        /// without the auto-cast range check.
        /// </summary>
        public bool IsRefTrigger()
        {
            return m_Trigger != null && m_Trigger.BaseTrigger(SkillData, false);
        }
        #endregion

        #region 锁定
        public LongArray GetSelectTargets(long releaseID)
        {
            if (m_Selector == null || UnAvailable(releaseID))
            {
                return null;
            }
            return m_Selector.SelectTargets(SkillData, releaseID);
        }

        public void LockTarget(SubUnit target)
        {
            m_Target = target;
        }

        /// <summary>
        /// The deployer owns the list from here on.
        /// </summary>
        public void LockTargets(LongArray targets)
        {
            if (m_Targets != null && m_Targets != targets)
            {
                m_Targets.Dispose();
            }
            m_Targets = targets;
        }

        public void LockSkillPos(Fix3 pos)
        {
            m_SkillPos = pos;
            m_IsLockPos = true;
        }
        #endregion

        #region 释放
        /// <summary>
        /// Releases the skill at releasePos. The deployer first gets its say in OnReleaseSkill
        /// (which may pick and lock targets, or decline); calling ReleaseSkill from there makes the
        /// release: a new release record with the locks taken over, deployed as the skill's own.
        /// mainID links it to the release it follows from (0 for none).
        /// </summary>
        public void ReleaseSkill(Fix3 releasePos, bool inSelf, bool isNormal, long mainID)
        {
            if (BattleField == null)
            {
                return;
            }
            if (!m_InRelease)
            {
                m_InRelease = true;
                try
                {
                    OnReleaseSkill(releasePos, inSelf, isNormal, mainID);
                }
                finally
                {
                    m_InRelease = false;
                }
                return;
            }

            long releaseID = BattleField.IDGenerater.Get();
            LongArray targets = m_Targets;
            m_Targets = null;
            DData releaseData = CreateReleaseData(releaseID, mainID, m_Target, targets);
            m_Target = null;
            if (m_IsLockPos)
            {
                releasePos = m_SkillPos;
                m_IsLockPos = false;
            }
            releaseData.Set("Position", releasePos);
            releaseData.SetBoolean("InSelf", inSelf);
            SkillData.IsNormal = isNormal;
            DeploySkill(releaseID, false);
        }

        public virtual void OnReleaseSkill(Fix3 releasePos, bool inSelf, bool isNormal, long mainID)
        {
            ReleaseSkill(releasePos, inSelf, isNormal, mainID);
        }

        /// <summary>
        /// A release record of this skill under releaseID, filled like the skill's own: linked to
        /// mainID (itself when 0), at the skill's position, locked on target and targets (the
        /// record owns the list). Every record but the skill's own holds the skill until it is
        /// removed.
        /// </summary>
        public DData CreateReleaseData(long releaseID, long mainID, SubUnit target = null, LongArray targets = null)
        {
            DData releaseData = BattleField.SkillRelease.CreateOrGet(releaseID);
            releaseData.SetLong("MainIID", mainID != 0 ? mainID : releaseID);
            releaseData.Set("SkillData", SkillData);
            releaseData.SetLong("SkillDataID", SkillData.InstanceId);
            releaseData.SetInt("BattleType", (int)BattleField.BattleType);
            releaseData.Set("Config", Config);
            releaseData.Set("Position", SkillData.GetPosition());
            releaseData.SetInt("Wave", 1);
            releaseData.SetInt("MaxWave", SkillData.Wave);
            releaseData.SetInt("AtkIndex", 0);
            releaseData.SetInt("MaxAtkIndex", 1);
            releaseData.SetFix64("ReleaseDamage", SkillData.DamagePercent);
            releaseData.SetFix64("SkillDamage", Fix64.one);
            if (target != null)
            {
                releaseData.SetLong("SkillTarget", target.Id);
            }
            if (targets != null)
            {
                releaseData.Set("SkillTargets", targets);
            }
            if (releaseID != SkillData.ReleaseID)
            {
                SkillData.RetainCounter();
            }
            return releaseData;
        }

        /// <summary>
        /// Runs the release recorded under releaseID. A deploy from ReleaseSkill (isCustom false)
        /// marks the skill as releasing, so its AfterRelease restarts the cooldown; a deploy made
        /// by someone else for the skill leaves that state alone.
        /// </summary>
        public virtual void DeploySkill(long releaseID, bool isCustom = true)
        {
            if (UnAvailable(releaseID))
            {
                return;
            }
            if (!isCustom)
            {
                SkillData.IsRelease = true;
            }
            Invoke(releaseID).Coroutine();
        }

        private async ETVoid Invoke(long releaseID)
        {
            await OnInvoke(releaseID);
        }

        protected virtual async ETTask<bool> OnInvoke(long releaseID)
        {
            return await DoInvoke(releaseID);
        }

        protected async ETTask<bool> DoInvoke(long releaseID)
        {
            if (UnAvailable(releaseID))
            {
                return false;
            }
            DData releaseData = BattleField.SkillRelease.Get(releaseID);
            SubUnit lockTarget = BattleField.GetUnit(releaseData.QueryLong("SkillTarget"), false);
            LongArray lockTargets = releaseData.Query<LongArray>("SkillTargets");
            return await DoInvoke(releaseID, lockTarget, lockTargets);
        }

        /// <summary>
        /// A behaviour skill runs its tree on the locks; otherwise the impacts hit the locked
        /// targets, else the locked target, else what the selector picks.
        /// </summary>
        protected virtual async ETTask<bool> DoInvoke(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            if (!string.IsNullOrEmpty(Config.BehaviorId))
            {
                return await RunBehaviour(releaseID, lockTarget, lockTargets);
            }
            if (lockTargets != null)
            {
                return await ImpactTargetsArray(releaseID, lockTargets);
            }
            if (lockTarget != null)
            {
                return await ImpactTarget(releaseID, lockTarget);
            }
            return await ImpactTargetsArray(releaseID, null);
        }

        /// <summary>
        /// Starts the skill's behaviour tree for the release and waits until the tree ends the
        /// release (its ReleaseTask). The tree is then given back, unless it asked to go by itself
        /// once its children are done (AutoDispose); giving it back waits for the next frame,
        /// since the tree is still inside its own step when it ends the release.
        /// </summary>
        private async ETTask<bool> RunBehaviour(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            ETRuntimeTree tree = ETRuntimeTree.CreateSkill(SkillData.Unit, Config.BehaviorId, releaseID);
            if (tree == null)
            {
                return false;
            }
            tree.Init(Config);
            if (lockTargets != null)
            {
                tree.DData.Set("Targets", lockTargets.Copy());
            }
            if (lockTarget != null)
            {
                tree.DData.SetLong("Target", lockTarget.Id);
                tree.DData.SetBoolean("ImpactTarget", true);
            }
            ETTask releaseTask = ETTask.Create();
            tree.DData.Set("ReleaseTask", releaseTask);
            long treeId = tree.Id;
            tree.StartRoot();
            await releaseTask;
            if (tree.Id == treeId && !tree.DData.QueryBoolean("AutoDispose"))
            {
                BattleField?.FrameTimer.Delay(0, () =>
                {
                    if (tree.Id == treeId)
                    {
                        tree.Dispose();
                    }
                });
            }
            return !UnAvailable(releaseID);
        }

        /// <summary>
        /// Every impact in turn on one target; the first that fails ends the run. Impacts that
        /// only work on lists get a one-item list.
        /// </summary>
        public async ETTask<bool> ImpactTarget(long releaseID, SubUnit target)
        {
            for (int i = 0; i < m_Impacts.Length; i++)
            {
                if (UnAvailable(releaseID))
                {
                    return false;
                }
                AImpactEffect impact = m_Impacts[i];
                bool result;
                if (impact.OnlyArray)
                {
                    LongArray one = LongArray.Create(1, true);
                    if (target != null)
                    {
                        one.Add(target.Id);
                    }
                    result = await impact.DoArray(BattleField, releaseID, one);
                    one.Dispose();
                }
                else
                {
                    result = await impact.DoTarget(BattleField, releaseID, target);
                }
                if (!result)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every impact in turn on the targets; with none given the selector picks them (and the
        /// list is let go afterwards). After an impact that rebuilds the release's targets, the
        /// impacts after it work on the release's list.
        /// </summary>
        public async ETTask<bool> ImpactTargetsArray(long releaseID, LongArray targets = null)
        {
            LongArray owned = null;
            if (targets == null)
            {
                owned = targets = GetSelectTargets(releaseID);
            }
            try
            {
                for (int i = 0; i < m_Impacts.Length; i++)
                {
                    if (UnAvailable(releaseID))
                    {
                        return false;
                    }
                    AImpactEffect impact = m_Impacts[i];
                    if (!await impact.DoArray(BattleField, releaseID, targets))
                    {
                        return false;
                    }
                    if (impact.ResetTargets && !UnAvailable(releaseID))
                    {
                        targets = BattleField.SkillRelease.Get(releaseID).Query<LongArray>("SkillTargets");
                    }
                }
                return true;
            }
            finally
            {
                owned?.Dispose();
            }
        }
        #endregion

        protected bool UnAvailable(long releaseID)
        {
            return BattleField == null || BattleField.UnAvailableSkill(releaseID);
        }
    }
}
