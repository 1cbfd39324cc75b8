/*
 * Base for behaviour-tree action nodes that apply a skill effect to battle units. The tree polls
 * OnFunc2 each tick. On the first tick the node either queues a copy of itself in the tree's
 * TraverseTask list or starts DoImpact as a fire-and-forget coroutine, and later ticks read
 * m_FuncState to report Progress, Success or Failed. DoImpact picks either the caster or the
 * stored Targets and passes through DoArray and DoTarget, which run the overridable Execute and,
 * off the logic battlefield, D_Execute. DoMultiTask later replays the queued copies against one
 * target or a target list, while SetSkillTargets, SetCacheSkillTargets and RecordUnit keep target
 * and unit state in the tree's and the release's DData.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
#pragma warning disable 4014

namespace ETHotfix
{
    /// <summary>
    /// NP技能影响数据
    /// </summary>
    [Serializable]
    public abstract class NPImpactData : ANPActionData
    {
        /// <summary>
        /// When true on a non-array node, DoImpact and DoMultiTask apply the effect to the tree's
        /// own SubUnit instead of the stored targets.
        /// </summary>
        protected bool IsSelfTarget;
        /// <summary>
        /// Tick state read by OnFunc2: 0 ready to start, 1 DoImpact running, 2 finished with
        /// success, 3 finished with failure; SetResult and a stop reset it to 0.
        /// </summary>
        private int m_FuncState;

        /// <summary>
        /// The as-cast gives null when the owner is not an ETRuntimeTree; the properties below,
        /// except BattleType, dereference it without a check.
        /// </summary>
        public ETRuntimeTree RuntimeTree => OwnerRuntimeTree as ETRuntimeTree;
        public BaseBattleField BattleField => RuntimeTree.BattleField;
        /// <summary>
        /// Only this accessor tolerates a missing tree, falling back to BattleType.None.
        /// </summary>
        public BattleType BattleType => RuntimeTree?.BattleType ?? BattleType.None;
        public long ReleaseId => RuntimeTree.ReleaseId;
        public bool UnAvailable => RuntimeTree.UnAvailable;
        /// <summary>
        /// Nodes reporting true never queue themselves into TraverseTask and run their impact at
        /// once.
        /// </summary>
        protected virtual bool IsTraverseNode => false;
        /// <summary>
        /// Read by DoMultiTask: when true, the Position this task leaves becomes the start position
        /// of the following queued tasks.
        /// </summary>
        protected virtual bool IsChangePos => false;
        /// <summary>
        /// Read by DoMultiTask: when true, the Targets array this task writes is taken over as the
        /// target list of the following queued tasks.
        /// </summary>
        protected virtual bool IsChangeTargets => false;

        /// <summary>
        /// Binds the tick callback; the tree keeps calling it while it returns Progress.
        /// </summary>
        public override Func<bool, NPBehave.Action.Result> GetFunc2ToBeDone()
        {
            Func2 = OnFunc2;
            return Func2;
        }

        private NPBehave.Action.Result OnFunc2(bool isStop)
        {
            // A stop request resets the node to state 0 so the next activation starts over, and
            // reports Success.
            if (isStop)
            {
                OnStop();
                SetFuncState(0);
                return NPBehave.Action.Result.Success;
            }

            // Once the tree is unavailable the node fails, and SetResult then asks the tree to
            // stop unless it is disposed.
            if (UnAvailable)
            {
                return SetResult(NPBehave.Action.Result.Failed);
            }

            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            if (m_FuncState == 0)
            {
                OnInit();
                // While TraverseTask exists, ordinary nodes do not run: they append a Copy and
                // succeed at once so the tree moves on, and DoMultiTask runs them later.
                List<NPImpactData> impactDatas = IsTraverseNode ? null : runtimeTree.DData.Query<List<NPImpactData>>("TraverseTask");
                if (impactDatas != null)
                {
                    impactDatas.Add(Copy());
                    return SetResult(NPBehave.Action.Result.Success);
                }

                // The state is set to 1 before the coroutine starts because DoImpact can finish
                // synchronously and set 2 or 3; the checks below then return that outcome on the
                // same tick.
                SetFuncState(1);
                DoImpact().Coroutine();
            }

            if (m_FuncState == 2)
            {
                return SetResult(NPBehave.Action.Result.Success);
            }

            if (m_FuncState == 3)
            {
                return SetResult(NPBehave.Action.Result.Failed);
            }

            // Still state 1, so the coroutine has not finished yet.
            return NPBehave.Action.Result.Progress;
        }

        /// <summary>
        /// The default queues this same instance, so every queued entry shares its fields;
        /// overrides can snapshot per-activation values.
        /// </summary>
        protected virtual NPImpactData Copy()
        {
            return this;
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected async ETVoid DoImpact()
        {
            bool result = false;
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            BaseBattleField battleField = runtimeTree.BattleField;
            // If the tree is already unavailable, result stays false and the node ends in state 3.
            if (!UnAvailable)
            {
                // Captured before awaiting so that a release started in the meantime can be
                // detected below.
                long releaseID = ReleaseId;
                // A self-targeting single node hits the caster; everything else goes through
                // DoArray, which may still choose the single ImpactTarget.
                if (!IsArray && IsSelfTarget)
                {
                    result = await DoTarget(battleField, releaseID, runtimeTree.SubUnit);
                }  
                else
                {
                    LongArray targets = runtimeTree.DData.Query<LongArray>("Targets");
                    result = await DoArray(battleField, releaseID, targets);
                }

                // The tree moved to another release during the await, so the state is left
                // untouched and this result cannot complete the new activation.
                if (releaseID != ReleaseId)
                {
                    return;
                }
            }

            // Only a node still in state 1 takes the result; a stop that reset the state to 0
            // meanwhile takes precedence.
            if (m_FuncState == 1)
            {
                SetFuncState(result ? 2 : 3);
            }
        }

        protected async ETTask DoSub(BaseBattleField battleField, ETTask<bool> task, long releaseID)
        {
            // Adds one reference on the release before awaiting the task and removes it
            // afterwards, but skips the removal when the tree has become unavailable.
            battleField.SkillRelease.RefRetain(releaseID, 1);
            await task;
            if (UnAvailable)
            {
                return;
            }

            battleField.SkillRelease?.RefRelease(releaseID);
        }

        protected virtual NPBehave.Action.Result SetResult(NPBehave.Action.Result result, bool isStop = true)
        {
            // Only final results have side effects: the node returns to state 0 unless the tree is
            // disposed, and a failure also runs OnStop and, when isStop is true, requests a tree
            // stop; Progress passes through unchanged.
            if (result == NPBehave.Action.Result.Success || result == NPBehave.Action.Result.Failed)
            {
                ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
                if (!runtimeTree.IsDisposed)
                {
                    SetFuncState(0);
                    if (result == NPBehave.Action.Result.Failed)
                    {
                        OnStop();
                        if (isStop)
                        {
                            runtimeTree.RequestStop();
                        }
                    }
                }
            }

            return result;
        }

        private void SetFuncState(int state)
        {
            m_FuncState = state;
        }

        public virtual bool IsArray => false;

        public virtual async ETTask<bool> DoArray(
            BaseBattleField battleField, long releaseID, LongArray targets = null)
        {
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            // A non-array node with ImpactTarget set ignores the list and hits only the unit whose
            // id is stored under Target.
            if (!IsArray && runtimeTree.DData.QueryBoolean("ImpactTarget", false))
            {
                long targetId = runtimeTree.DData.QueryLong("Target", 0L);
                return await DoTarget(battleField, releaseID, battleField.GetUnit(targetId, false));
            }

            // Otherwise each id is resolved and run through DoTarget in order, stopping at the
            // first false; a null or empty list counts as success.
            if (targets == null || targets.Length <= 0)
            {
                return true;
            }

            int targetLength = targets.Length;
            for (int i = 0; i < targetLength; i++)
            {
                // Checked on every pass because DoTarget awaits between items; a null backing
                // Array is logged as use of a released array and ends the loop with success.
                if (targets.Array == null)
                {
                    Log.Error($"[{RuntimeTree?.SkillConfig?.Id ?? 0}]尝试使用释放的数组 ");
                    return true;
                }
                if (!await DoTarget(battleField, releaseID, battleField.GetUnit(targets[i], false)))
                {
                    return false;
                }
            }
            return true;
        }

        public async ETTask<bool> DoTarget(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // On a non-logic battlefield, D_Execute starts alongside without being awaited,
            // wrapped by DoSub under the current ReleaseId; the returned value comes only from
            // Execute.
            if (!battleField.IsLogic)
            {
                DoSub(battleField, D_Execute(battleField, releaseID, target), ReleaseId).Coroutine();
            }
            return await Execute(battleField, releaseID, target);
        }

        public async ETTask<bool> ExecuteArray(
            BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // Runs Execute alone, without D_Execute, on each resolved unit in order, stopping at
            // the first false; a null or empty list succeeds.
            if (targets == null)
            {
                return true;
            }

            int targetLength = targets.Length;
            for (int i = 0; i < targetLength; i++)
            {
                if (!await Execute(battleField, releaseID, battleField.GetUnit(targets[i], false)))
                {
                    return false;
                }
            }

            return true;
        }

        public virtual async ETTask<bool> Execute(
            BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // The default effect does nothing and succeeds; subclasses supply the effect.
            await ETTask.CompletedTask;
            return true;
        }

        public virtual async ETTask<bool> D_ExecuteArray(
            BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // Same loop as ExecuteArray, but calling D_Execute.
            if (targets == null)
            {
                return true;
            }

            int targetLength = targets.Length;
            for (int i = 0; i < targetLength; i++)
            {
                if (!await D_Execute(battleField, releaseID, battleField.GetUnit(targets[i], false)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 跳过这个技能, 使用跳过的技能的时候会调用.
        /// Execute在非顶端时, 不会被调用防止数据出错. Trigger替代.
        /// 除了Trigger 不会被触发
        /// </summary>
        public virtual async ETTask<bool> D_Execute(
            BaseBattleField battleField, long releaseID, SubUnit target)
        {
            await ETTask.CompletedTask;
            return true;
        }

        /// <summary>
        /// 获取使用过的模型
        /// </summary>
        public virtual List<string> GetAllModels()
        {
            // Each of these resource queries returns null by default, so callers receive null
            // rather than an empty collection for nodes that declare nothing.
            return null;
        }

        public virtual List<string> GetAllBullets()
        {
            return null;
        }
        
        /// <summary>
        /// 获取模型皮肤
        /// </summary>
        public virtual List<string> GetSkins()
        {
            return null;
        }
        
        /// <summary>
        /// 获取目标单位
        /// </summary>
        public virtual List<int> GetUnits()
        {
            return null;
        }
        
        /// <summary>
        /// 获取皮肤对应的单位
        /// </summary>
        public virtual Dictionary<int, Dictionary<string, string>> GetSkinUnits()
        {
            return null;
        }

        /// <summary>
        /// 设置技能目标
        /// </summary>
        protected void SetTargets(bool isCache, LongArray array, bool isAdd = false, bool canRepeat = false)
        {
            // isCache picks the CacheTargets slot instead of the live Targets slot; only the live
            // path also updates the release data.
            if (isCache)
            {
                SetCacheSkillTargets(array, isAdd, canRepeat);
            }
            else
            {
                SetSkillTargets(array, isAdd, canRepeat);
            }
        }

        /// <summary>
        /// 设置技能目标
        /// 分为当前目标和技能释放的目标.
        /// 当前目标可设置为不可用. 释放目标告诉上层本次技能修改生效.
        /// 正常调用一次该接口. Targets会被释放.
        /// </summary>
        protected void SetSkillTargets(LongArray array, bool isAdd = false, bool canRepeat = false)
        {
            // The method owns array: it is disposed here when the tree is unavailable, and
            // otherwise stored, or merged and disposed, below.
            if (UnAvailable)
            {
                array?.Dispose();
                return;
            }
            ETRuntimeTree runtimeTree = RuntimeTree;
            // Adding with nothing to add still needs an array to merge into and to receive the
            // ImpactTarget id.
            if (isAdd && array == null)
            {
                array = LongArray.Create(1, true);
            }

            // A pending single target is put at the front, e.g. Target 3 with array [7,9] gives
            // [3,7,9], unless the id is already there and canRepeat is false.
            if (isAdd && runtimeTree.DData.QueryBoolean("ImpactTarget", false))
            {
                long id = runtimeTree.DData.QueryLong("Target", 0L);
                if (id > 0)
                {
                    if (canRepeat || !array.Contains(id))
                    {
                        array.Insert(0, id);
                    }
                }
            }

            DData data = runtimeTree.DData;
            LongArray skillTargets = data.Query<LongArray>("Targets");
            if (skillTargets != null)
            {
                // Ids above 0 are appended to the existing Targets, skipping duplicates unless
                // canRepeat is set; the references are then swapped so the merged list is kept and
                // the incoming array is disposed. For example, Targets [5,7] plus [7,9] becomes
                // [5,7,9].
                if (isAdd)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i] > 0)
                        {
                            if (canRepeat || !skillTargets.Contains(array[i]))
                            {
                                skillTargets.Add(array[i]);
                            }
                        }
                    }
                    LongArray temp = skillTargets;
                    skillTargets = array;  // skillTarget 与array交换, temp设置为array分配给skillTargets.
                    array = temp;
                }
                // Without isAdd the old Targets is simply disposed and replaced.
                skillTargets.Dispose();
            }
            // Stored even when null, which clears the targets.
            data.Set("Targets", array);

            // The release keeps its own copy under SkillTargets, independent of the tree's array;
            // IsUpdateTargets marks the change, and ImpactTarget is cleared so DoArray walks the
            // new list.
            DData releaseData = BattleField.SkillRelease.Get(ReleaseId);
            LongArray skillTempTargets = releaseData.Query<LongArray>("SkillTargets");
            if (skillTempTargets != null)
            {
                skillTempTargets.Dispose();
            }
            releaseData.Set("SkillTargets", array?.Copy());
            releaseData.SetBoolean("IsUpdateTargets", true);
            data.SetBoolean("ImpactTarget", false);
        }

        protected void SetCacheSkillTargets(LongArray array, bool isAdd = false, bool canRepeat = false)
        {
            // Same ownership and merge rules as SetSkillTargets, applied to CacheTargets, without
            // the ImpactTarget insertion or any release-data update.
            if (UnAvailable)
            {
                array?.Dispose();
                return;
            }
            ETRuntimeTree runtimeTree = RuntimeTree;
            if (isAdd && array == null)
            {
                array = LongArray.Create(1, true);
            }
            DData data = runtimeTree.DData;
            LongArray skillTargets = data.Query<LongArray>("CacheTargets");
            if (skillTargets != null)
            {
                if (isAdd)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i] > 0)
                        {
                            if (canRepeat || !skillTargets.Contains(array[i]))
                            {
                                skillTargets.Add(array[i]);
                            }
                        }
                    }
                    LongArray temp = skillTargets;
                    skillTargets = array;  // skillTarget 与array交换, temp设置为array分配给skillTargets.
                    array = temp;
                }
                skillTargets.Dispose();
            }
            data.Set("CacheTargets", array);
        }

        protected void RecordUnit(SubUnit target, bool isRecord, bool isMain = false)
        {
            if (target == null || UnAvailable)
            {
                return;
            }

            // GetReleaseData(isMain) selects the data object; if it returns null, the call does
            // nothing.
            DData data = RuntimeTree.GetReleaseData(isMain);
            if (data == null)
            {
                return;
            }

            // The RecordUnits set is created only when a unit is first recorded; removal from a
            // missing set does nothing.
            HashSet<long> hashSet = data.Query<HashSet<long>>("RecordUnits");
            if (isRecord)
            {
                if (hashSet == null)
                {
                    hashSet = new HashSet<long>();
                    data.Set("RecordUnits", hashSet);
                }
                hashSet.Add(target.Id);
                return;
            }

            hashSet?.Remove(target.Id);
        }

        /// <summary>
        /// 遍历多个任务
        /// </summary>
        protected async ETTask DoMultiTask(long targetId, bool isSingle, LongArray targets = null, System.Action endAction = null)
        {
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            // If the caller passed the very array stored as Targets, the DData entry is cleared so
            // that this method alone disposes it at the end.
            if (targets != null)
            {
                LongArray longs = runtimeTree.DData.Query<LongArray>("Targets");
                if (longs != null && longs == targets)
                {
                    runtimeTree.DData.Set("Targets", null);
                }
            }
            List<NPImpactData> taskList = runtimeTree.DData.Query<List<NPImpactData>>("TraverseTask");
            if (taskList != null)
            {
                // Removing the list ends collection, so nodes ticked afterwards run directly
                // instead of being queued.
                runtimeTree.DData.Remove("TraverseTask");
                long releaseID = runtimeTree.ReleaseId;
                BaseBattleField battleField = runtimeTree.BattleField;
                // One release reference is held for the whole replay and returned after the loop.
                runtimeTree.BattleField.SkillRelease.RefRetain(releaseID, 1);
                Fix3 lastPos = runtimeTree.DData.QueryFix3("Position");
                for (int i = 0; i < taskList.Count; i++)
                {
                    // Each queued task starts from lastPos, which only an IsChangePos task moves
                    // forward.
                    runtimeTree.SetPosition(lastPos);
                    bool result;
                    if (!taskList[i].IsArray && taskList[i].IsSelfTarget)
                    {
                        result = await taskList[i].DoTarget(battleField, releaseID, runtimeTree.SubUnit);
                    }
                    else
                    {
                        // With a target list, ImpactTarget is turned off so DoArray walks the
                        // list; without one, targetId is stored as Target and ImpactTarget is
                        // turned on.
                        if (targets != null)
                        {
                            runtimeTree.DData.SetBoolean("ImpactTarget", false);
                        }
                        else
                        {
                            runtimeTree.DData.SetLong("Target", targetId);
                            runtimeTree.DData.SetBoolean("ImpactTarget", true);
                        }
                        result = await taskList[i].DoArray(battleField, releaseID, targets);
                    }
                    
                    // The chain stops at the first failing task, when the tree becomes
                    // unavailable, or when a different release has begun; on this path only
                    // targets is disposed before returning.
                    if (!result || UnAvailable || releaseID != runtimeTree.ReleaseId)
                    {
                        targets?.Dispose();
                        return;
                    }
                    
                    if (taskList[i].IsChangePos)
                    {
                        lastPos = runtimeTree.DData.QueryFix3("Position");
                    }

                    if (taskList[i].IsChangeTargets)
                    {
                        // The list written by the task replaces the current one, and its DData
                        // entry is cleared so it is owned and later disposed here.
                        targets?.Dispose();
                        targets = runtimeTree.DData.Query<LongArray>("Targets");
                        runtimeTree.DData.Set("Targets", null);
                    }
                }
                // After the replay, ImpactTarget is set to isSingle.
                runtimeTree.DData.SetBoolean("ImpactTarget", isSingle);
                runtimeTree.BattleField.SkillRelease.RefRelease(runtimeTree.ReleaseId);
            }
            targets?.Dispose();
            // TraverseTaskCount drops by one for each traversal that reaches the end, and
            // endAction runs last.
            runtimeTree.DData.AddInt("TraverseTaskCount", -1);
            endAction?.Invoke();
        }
    }
}
