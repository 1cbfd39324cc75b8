/*
 * Defines the string keys for the per-release DData property bag, and a battle component that
 * keeps one pooled DData per release id in a dictionary. Create or CreateOrGet takes a DData and a
 * RefCounter from the pools, stamps IID with the id and retains the counter once; the counter's
 * zero action calls Remove(id). RefRetain and RefRelease move that counter. On the last release
 * they fire the Final trigger first, and they drop the entry early whenever its SkillData no
 * longer matches. Remove unlinks the entry, settles the SkillData's release counter, runs the
 * accumulated ReleaseAction delegates and disposes the SkillTargets array.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    using static SkillReleaseField;

    /// <summary>
    /// 释放技能相关参数
    /// </summary>
    public class SkillReleaseField
    {
        //释放数据
        public const string IID = nameof(IID);
        /// <summary>
        /// Each key is built with nameof, so its stored string equals the constant's own name.
        /// MainIID is compared with the release id in the debug logging to tell a main release from
        /// the others.
        /// </summary>
        public const string MainIID = nameof(MainIID);
        public const string SkillData = nameof(SkillData);
        public const string SkillDataID = nameof(SkillDataID);
        public const string BattleType = nameof(BattleType);
        public const string Config = nameof(Config);
        public const string Position = nameof(Position);
        public const string InSelf = nameof(InSelf);
        public const string SkillDamage = nameof(SkillDamage);
        public const string Wave = nameof(Wave);
        public const string MaxWave = nameof(MaxWave);
        public const string AtkIndex = nameof(AtkIndex);
        public const string MaxAtkIndex = nameof(MaxAtkIndex);
        public const string InSkill = nameof(InSkill);
        public const string SkillReleaseCount = nameof(SkillReleaseCount);
        public const string InvokeIndex = nameof(InvokeIndex);
        public const string RefCount = nameof(RefCount);
        public const string ReleaseAction = nameof(ReleaseAction);
        public const string MoveEffectDist = nameof(MoveEffectDist);
        public const string HadAtkTarget = nameof(HadAtkTarget);
        public const string ReleaseDamage = nameof(ReleaseDamage);
        public const string AccumulateDamage = nameof(AccumulateDamage);
        public const string SkillTarget = nameof(SkillTarget);
        public const string SkillTargets = nameof(SkillTargets);
        public const string IsUpdateTargets = nameof(IsUpdateTargets);
        public const string KillTarget = nameof(KillTarget);
        public const string CheckTriggerId = nameof(CheckTriggerId);
        public const string CheckTargetId = nameof(CheckTargetId);
        public const string CauseSkillDamage = nameof(CauseSkillDamage);
        public const string LockOnce = nameof(LockOnce);
        public const string MainSkillCount = nameof(MainSkillCount);
        public const string IsInit = nameof(IsInit);
        public const string IsEnd = nameof(IsEnd);
        public const string IsFinalRelease = nameof(IsFinalRelease);
        public const string LastSameTargetCrit = nameof(LastSameTargetCrit);
        public const string NoSameTarget = nameof(NoSameTarget);
        public const string MoveDown = nameof(MoveDown);
        public const string MoveAction = nameof(MoveAction);
        public const string MovePos = nameof(MovePos);
        public const string LastMovePos = nameof(LastMovePos);
        public const string MoveBack = nameof(MoveBack);
        public const string MoveDamage = nameof(MoveDamage);
        public const string ShieldDamage = nameof(ShieldDamage);
        public const string IsRemove = "IsAdd";
        public const string UpdateHp = nameof(UpdateHp);
        public const string IsInterrupt = nameof(IsInterrupt);
        public const string LandUnitIndex = nameof(LandUnitIndex);
        public const string AirUnitIndex = nameof(AirUnitIndex);
        public const string RecordEffectId = nameof(RecordEffectId);
        public const string CustomEffectTime = nameof(CustomEffectTime);
        public const string DisplayFlag = nameof(DisplayFlag);
        public const string DisplayId = nameof(DisplayId);
        public const string Upper = nameof(Upper);
        public const string TempPrefab = nameof(TempPrefab);
        public const string TempSpeed = nameof(TempSpeed);
        public const string ShootStartOffset = nameof(ShootStartOffset);
        public const string BehaveTree = nameof(BehaveTree);
        public const string InitPassTime = nameof(InitPassTime);
        public const string ActionDataExcuteCount = nameof(ActionDataExcuteCount);
        public const string RemoveShieldBuffId = nameof(RemoveShieldBuffId);
        public const string RemainShield = nameof(RemainShield);
        public const string CostShield = nameof(CostShield);
        public const string Flag = nameof(Flag);
        public const string NoCheckAtkIndex = nameof(NoCheckAtkIndex);
        public const string IsCrit = nameof(IsCrit);
        public const string BuffTriggerUpper = nameof(BuffTriggerUpper);
        public const string TargetReleaseID = nameof(TargetReleaseID);
        public const string HitNumAttrCount = nameof(HitNumAttrCount);
        public const string BeforeInterrupt = nameof(BeforeInterrupt);
        public const string NextBuffTime    = nameof(NextBuffTime);
        public const string NormalAtkAnims = nameof(NormalAtkAnims);
        public const string InReleaseId = nameof(InReleaseId);
        public const string OnNewReleseAction = nameof(OnNewReleseAction);

        /// <summary>
        /// The keys below are declared only; the Init listing further down does not read them.
        /// </summary>
        public const string FromUnitId = nameof(FromUnitId);
        public const string ReleaseTime = nameof(ReleaseTime);
        public const string DisableCount = nameof(DisableCount);
        public const string AvailableCount = nameof(AvailableCount);
        public const string Disable = nameof(Disable);

        public const string SelfIsTrigger = nameof(SelfIsTrigger);

        public const string NarcissusBless = nameof(NarcissusBless);
        public const string ElectricReturn = nameof(ElectricReturn);

        public const string _SummonTime = nameof(_SummonTime);
        public const string _MainSkillEffect = nameof(_MainSkillEffect);
        public const string _MainSkillEffectEmblem = nameof(_MainSkillEffectEmblem);

        /// <summary>
        /// Lists the value type read for each key, for example long for IID, SkillData for
        /// SkillData, Fix3 for Position, RefCounter for RefCount, Action for ReleaseAction and
        /// LongArray for SkillTargets, along with the default passed for each.
        /// </summary>
        private void Init(ETModel.DData releaseData) {
            releaseData.QueryLong(IID, 0);
            releaseData.QueryLong(MainIID, 0);
            releaseData.Query<SkillData>(SkillReleaseField.SkillData);
            releaseData.QueryLong(SkillDataID, 0);
            releaseData.Query<UnitSkillConfig>(Config);
            releaseData.Query<Fix3>(Position);
            releaseData.QueryBoolean(InSelf, false);
            releaseData.QueryFix64(SkillDamage);
            releaseData.QueryInt(Wave, 0);
            releaseData.QueryInt(MaxWave, 0);
            releaseData.QueryInt(AtkIndex, 0);
            releaseData.QueryInt(MaxAtkIndex, 0);
            releaseData.QueryBoolean(InSkill, false);
            releaseData.QueryInt(SkillReleaseCount, 0);
            releaseData.QueryInt(InvokeIndex, 0);
            releaseData.Query<ETModel.RefCounter>(RefCount);
            releaseData.Query<Action>(ReleaseAction);
            releaseData.QueryFix64(MoveEffectDist);
            releaseData.QueryBoolean(HadAtkTarget, false);
            releaseData.QueryFix64(ReleaseDamage);
            releaseData.QueryLong(SkillTarget, 0);
            releaseData.Query<ETModel.LongArray>(SkillTargets);
            releaseData.QueryBoolean(KillTarget, false);
            releaseData.QueryInt(CauseSkillDamage, 0);
            releaseData.QueryBoolean(LockOnce, false);
            releaseData.QueryInt(MainSkillCount, 0);
            releaseData.QueryBoolean(IsEnd, false);
            releaseData.QueryBoolean(IsFinalRelease, false);
            releaseData.QueryFix3(MovePos);
            releaseData.QueryBoolean(MoveBack, false);
            releaseData.QueryFix64(MoveDamage);
            releaseData.QueryBoolean(IsRemove, false);
            releaseData.QueryBoolean(IsInterrupt, false);
            releaseData.QueryInt(LandUnitIndex, 0);
            releaseData.QueryInt(AirUnitIndex, 0);
            releaseData.QueryLong(RecordEffectId, 0);
            releaseData.QueryFix64(CustomEffectTime);
            releaseData.QueryBoolean(DisplayFlag, false);
            releaseData.QueryLong(DisplayId, 0);
            releaseData.QueryInt(Upper, 0);
            releaseData.QueryString(TempPrefab, null);
            releaseData.QueryFix64(TempSpeed);
        }
    }

    /// <summary>
    /// 释放技能 （技能数据的唯一ID）
    /// </summary>
    public class SkillRelease : BattleComponent
    {
        /// <summary>
        /// When SkillDebug is true, reference changes and release ends are logged. This happens
        /// only for the main release (MainIID equals the release id) whose config MainID equals
        /// SkillDebugID.
        /// </summary>
        public static bool SkillDebug = false;
        public static int SkillDebugID = 1300901;

        /// <summary>
        /// Keyed by release id. Each value's IID entry holds the same id, which lets the private
        /// Remove find the key again from the DData alone.
        /// </summary>
        private Dictionary<long, ETModel.DData> m_ReleaseData;

        protected override void OnAwake()
        {
            m_ReleaseData = new Dictionary<long, ETModel.DData>();
        }

        protected override void OnDisposed()
        {

        }

        #region Func

        /// <summary>
        /// A new entry starts with RefCount 1 from the single Retain. A duplicate id logs an error
        /// and returns null, so callers must null-check; use CreateOrGet when reuse is wanted.
        /// </summary>
        public ETModel.DData Create(long id)
        {
            if (!m_ReleaseData.ContainsKey(id))
            {
                var releaseData = ETModel.Pool<ETModel.DData>.Take();
                var refCounter = ETModel.Pool<ETModel.RefCounter>.Take();
                releaseData.SetLong(IID, id);
                m_ReleaseData[id] = releaseData;

                refCounter.Retain();
                // The closure captures id, not the DData, so it only removes whatever entry is
                // stored under that id when it runs.
                refCounter.SetZeroAction(() =>
                {
                    this.Remove(id);
                });
                releaseData.Set(RefCount, refCounter);
            }
            else
            {
                ETModel.Log.Error($"{BattleField.BattleType}重复创建SkillRelease : {id}");
                return null;
            }

            return m_ReleaseData[id];
        }

        /// <summary>
        /// Same setup as Create, but an existing entry is returned unchanged and gets no extra
        /// Retain.
        /// </summary>
        public ETModel.DData CreateOrGet(long id)
        {
            if (!m_ReleaseData.ContainsKey(id))
            {
                var releaseData = ETModel.Pool<ETModel.DData>.Take();
                var refCounter = ETModel.Pool<ETModel.RefCounter>.Take();
                releaseData.SetLong(IID, id);
                m_ReleaseData[id] = releaseData;
                refCounter.Retain();
                refCounter.SetZeroAction(() =>
                {
                    this.Remove(id);
                });
                releaseData.Set(RefCount, refCounter);
            }
            return m_ReleaseData[id];
        }

        /// <summary>
        /// A missing id logs an error and returns null; call UnAvailable first to avoid the log.
        /// </summary>
        public ETModel.DData Get(long id)
        {
            if (!m_ReleaseData.ContainsKey(id))
            {
                ETModel.Log.Error($"获取空的 SkillRelease : {id}, 请进行可用判断！");
                return null;
            }
            return m_ReleaseData[id];
        }

        /// <summary>
        /// An unknown id is ignored, so repeated removals, such as the zero action after an
        /// explicit Remove, are harmless.
        /// </summary>
        public void Remove(long id)
        {
            if (!m_ReleaseData.ContainsKey(id))
            {
                return;
            }
            Remove(m_ReleaseData[id]);
        }

        private void Remove(ETModel.DData releaseData)
        {
            if (releaseData == null)
            {
                return;
            }

            // The id is read back from the DData, so this works for entries reached through
            // UnAvailable as well as through the public Remove.
            var id = releaseData.QueryLong(IID, 0);
            if (m_ReleaseData.ContainsKey(id))
            {
                m_ReleaseData.Remove(id);
            }

            var skillData = releaseData.Query<SkillData>(SkillReleaseField.SkillData);
            var skillDataId = releaseData.QueryLong(SkillDataID);
            var backupReleaseCount = false;
            // The SkillData is settled only if it is still the instance recorded at release time.
            // If InstanceId differs, the SkillData object has been reused for another skill, and
            // its counter must not be touched.
            if (skillData != null && skillDataId != 0 && skillData.InstanceId == skillDataId)
            {
                // ReleaseCounter is skipped when SkillData.ReleaseID equals this release id.
                if (skillData.ReleaseID != id)
                {
                    skillData.ReleaseCounter();
                }
                backupReleaseCount = true;
            }

            var refCounter = releaseData.Query<ETModel.RefCounter>(RefCount);
            if (refCounter != null)
            {
                if (SkillDebug)
                {
                    var mainId = releaseData.QueryLong(MainIID);
                    var config = releaseData.Query<UnitSkillConfig>(Config);
                    if (config != null && mainId == id && refCounter.RefCount < 9000 && backupReleaseCount && config.MainID == SkillDebugID)
                    { ETModel.Log.Info($"技能结束引用： {mainId}"); }
                }
                refCounter = null;
            }

            // ReleaseAction may hold several delegates combined by AddReleaseAction; all run here,
            // in the order added, after the entry has left the dictionary.
            var releaseAction = releaseData.Query<Action>(ReleaseAction);
            releaseAction?.Invoke();
            // SkillTargets is disposed last, after the release actions, so those actions can still
            // read the targets.
            var targets = releaseData.Query<ETModel.LongArray>(SkillTargets);
            targets?.Dispose();
        }

        /// <summary>
        /// Keys are copied first because Remove deletes from m_ReleaseData, and changing a
        /// Dictionary while enumerating it throws.
        /// </summary>
        public void Clear()
        {
            var keys = new List<long>(m_ReleaseData.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                var id = keys[i];
                Remove(id);
            }
        }

        public void Print()
        {
            ETModel.Log.Error($"ReleaseData： {m_ReleaseData.Count}");
        }

        #endregion

        #region Related Func
        /// <summary>
        /// Returns true for unknown ids. With isRelease left true, a known but stale entry is also
        /// removed as a side effect, so a check-only caller must pass false.
        /// </summary>
        public bool UnAvailable(long releaseID, bool isRelease = true) {
            if (!m_ReleaseData.ContainsKey(releaseID)) {
                return true;
            }
            return UnAvailable(m_ReleaseData[releaseID], isRelease);
        }

        private bool UnAvailable(ETModel.DData releaseData, bool isRelease = true) {
            if (releaseData == null) {
                return true;
            }
            var skillData = releaseData.Query<SkillData>(SkillReleaseField.SkillData);
            var skillDataId = releaseData.QueryLong(SkillDataID);
            // An entry is stale in any of these cases: no SkillData, no recorded SkillDataID, a
            // SkillData whose InstanceId no longer equals that recorded id, or a SkillData whose
            // UnitAvailable is false.
            if (skillData == null ||
                skillDataId == 0 ||
                skillData.InstanceId != skillDataId ||
                !skillData.UnitAvailable
            ) {
                if (isRelease) {
                    Remove(releaseData);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unknown ids and entries without a counter are ignored silently. Example: after Create
        /// the count is 1, and RefRetain(id, 2) makes it 3.
        /// </summary>
        public void RefRetain(long releaseID, int count = 1) {
            if (!m_ReleaseData.ContainsKey(releaseID)) {
                return;
            }

            var releaseData = m_ReleaseData[releaseID];

            var refCounter = releaseData?.Query<ETModel.RefCounter>(RefCount);
            if (refCounter == null) {
                if (releaseData != null) {
                    var config = releaseData.Query<UnitSkillConfig>(Config);
                }
                return;
            }
            refCounter.Retain(count);

            if (SkillDebug) {
                var config = releaseData.Query<UnitSkillConfig>(Config);
                var mainId = releaseData.QueryLong(MainIID);
                if (releaseID == mainId && config != null && config.MainID == SkillDebugID) {
                    ETModel.Log.Warning($"技能[{config.Id}-{releaseID}]占用 + {count} => {refCounter.RefCount}");
                }
            }
        }

        /// <summary>
        /// If the entry has no counter, it is removed outright instead of being decremented.
        /// </summary>
        public void RefRelease(long releaseID) {
            if (!m_ReleaseData.ContainsKey(releaseID)) {
                return;
            }

            var releaseData = m_ReleaseData[releaseID];

            var refCounter = releaseData?.Query<ETModel.RefCounter>(RefCount);
            if (refCounter == null) {
                if (releaseData != null) {
                    var config = releaseData.Query<UnitSkillConfig>(Config);
                }
                Remove(releaseID);
                return;
            }

            if (SkillDebug) {
                var config = releaseData.Query<UnitSkillConfig>(Config);
                var mainId = releaseData.QueryLong(MainIID);
                if (releaseID == mainId && config != null && config.MainID == SkillDebugID) {
                    ETModel.Log.Warning($"技能[{config.Id}-{releaseID}]占用 - 1 => {refCounter.RefCount - 1}");
                }
            }

            // A RefCount of 1 means this call removes the last hold. The Final trigger fires
            // before the decrement, so its handlers still find the entry. IsFinalRelease makes it
            // fire once per release even if a handler retains again and a later call brings the
            // count back to 1. Example: after RefRetain(id, 2) the count is 3, so the third
            // RefRelease sees 1 and fires Final.
            if (refCounter.RefCount == 1 && !releaseData.QueryBoolean(SkillReleaseField.IsFinalRelease, false)) {
                releaseData.SetBoolean(IsFinalRelease, true);

                var skillData = releaseData.Query<SkillData>(SkillReleaseField.SkillData);
                skillData?.SkillComponent?.OnTriggerSkill(RefTriggerType.Final, releaseID);
            }

            // The availability check runs with removal enabled. A stale entry is removed here
            // instead of being released. A valid one is decremented, and reaching zero runs the
            // zero action, which removes it.
            if (!UnAvailable(releaseID)) {
                refCounter.Release();
            }
        }

        #endregion

        /// <summary>
        /// A null action and an unknown id are both ignored. A later action is appended with
        /// delegate +, so earlier actions are kept and run first when the entry is removed.
        /// </summary>
        public void AddReleaseAction(long releaseID, System.Action action) {
            if (action == null || !m_ReleaseData.ContainsKey(releaseID)) {
                return;
            }
            var releaseData = m_ReleaseData[releaseID];
            if (!releaseData.ContainsKey(ReleaseAction)) {
                releaseData.Set(ReleaseAction, action);
            } else {
                releaseData.Set(ReleaseAction, releaseData.Query<System.Action>(ReleaseAction) + action);
            }
        }
    }
}
