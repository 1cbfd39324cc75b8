/*
 * Behavior-tree flow node that walks a list of target ids one at a time, pointing the tree at each
 * in turn by writing Target and ImpactTarget into its shared DData. Each DoArray call first closes
 * the previous step with EndArray, which advances or caps the release's AtkIndex and decides
 * whether to continue. It then opens the next step with StartArray, which picks the next usable
 * id. Count, raised by kills up to KillAddNum, bounds the walk through MaxAtkIndex on the release
 * data, and IsLoop wraps around the list.
 */
using System;
using ETModel;
using NPBehave;
using Action = NPBehave.Action;
using UnityEngine;

namespace ETHotfix
{
	[Serializable]
	[NodeMenuLabel("5_流程/遍历单位")]
	public class NPTraverse : NPImpactData
	{
        [CustomLabel("是否异步")]
		public bool IsAsync;
        [CustomLabel("间隔时长")]
		public float Time;
        [CustomLabel("遍历数量")]
		public int Count;

        [CustomLabel("不可以重复")]
        public bool CantRepeat;

        [CustomLabel("跳过死亡单位")]
        public bool JumpDead;

        [CustomLabel("击杀最大添加数量")]
        public int KillAddNum;
        [CustomLabel("击杀后伤害比例")]
        public float KillDamage;

        [CustomLabel("是否循环")]
        public bool IsLoop;

        /// <summary>
        /// Per-run cursor state, cleared by OnStop: whether MaxAtkIndex was computed, whether a
        /// step has started, whether the last StartArray found a target, and the next position in
        /// the targets array.
        /// </summary>
        private bool m_IsInit;
        private bool m_IsStart;
        private bool m_ExistTarget;
        private int m_Index;

        protected override bool IsTraverseNode => true;

        public override bool IsArray => true;

        /// <summary>
        /// Always passes isStop as false to the base, whatever the caller asked.
        /// </summary>
        protected override Action.Result SetResult(Action.Result result, bool isStop = true)
        {
            return base.SetResult(result, false);
        }

        protected override void OnStop()
        {
            base.OnStop();
            m_IsInit = false;
            m_IsStart = false;
            m_ExistTarget = false;
            m_Index = 0;
        }

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            bool flag = true;
            // The first call has no open step to close; later calls only start a new step when
            // EndArray says to continue.
            if (m_IsStart)
                flag = await this.EndArray(battleField, releaseID, targets, false);
            m_IsStart = true;
            if (flag)
                flag = await this.StartArray(battleField, releaseID, targets);
            return flag;
        }

        /// <summary>
        /// Sets MaxAtkIndex to Count plus the smaller of KillAddNum and the tree's KillNum. For
        /// example, Count 3, KillAddNum 2 and 5 kills give 5. With Count 0, no limit is written.
        /// </summary>
        private void RefreshAtkNum(BaseBattleField battleField, long releaseID)
        {
            var tree = this.OwnerRuntimeTree as ETRuntimeTree;
            var releaseData = battleField.SkillRelease.Get(releaseID);
            if (this.Count > 0)
            {
                int maxNum = this.Count;
                if (this.KillAddNum > 0)
                {
                    int killNum = tree.DData.QueryInt("KillNum");
                    maxNum += Mathf.Min(this.KillAddNum, killNum);
                }
                releaseData.SetInt("MaxAtkIndex", maxNum);
                // m_IsInit is only set here, so StartArray computes the limit once per run, while
                // EndArray refreshes it on every step.
                if (!m_IsInit)
                {
                    m_IsInit = true;
                }
            }
            else
            {
                if (this.IsLoop)
                {
                    Log.Error($"NPTraverse 设置了循环，但是没有设置上限！");
                }
            }
        }

        public async ETTask<bool> StartArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (this.UnAvailable)
                return false;

            if (!this.m_IsInit)
                RefreshAtkNum(battleField, releaseID);

            var tree = this.OwnerRuntimeTree as ETRuntimeTree;
            var releaseData = battleField.SkillRelease.Get(releaseID);

            int atkIndex = releaseData.QueryInt("AtkIndex");
            int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex");

            // 刷新本次指向
            if (m_Index == 0)
            {
                // At the start of a pass, the found-target flag is cleared. With CantRepeat, a
                // visited-id record sized to MaxAtkIndex is created once per tree.
                m_ExistTarget = false;
                if (this.CantRepeat)
                {
                    if (!tree.DData.ContainsKey("TraverseUnitRecord"))
                        tree.DData.Set("TraverseUnitRecord", LongArray.Create(maxAtkIndex, true));
                }
            }

            LongArray record = tree.DData.Query<LongArray>("TraverseUnitRecord");
            long target = 0;

            var flag = tree.DData.QueryBoolean("ImpactTarget");
            // When the tree already points at a target, that single id is checked against JumpDead
            // and the record instead of taking one from the array.
            if (flag)
            {
                target = tree.DData.QueryLong("Target");
                SubUnit unit = battleField.GetUnit(target);
                if (this.JumpDead)
                {
                    if (unit == null || unit.IsDie)
                        return await this.EndArray(battleField, releaseID, targets, true);
                }

                // 判断是否重复
                if (record != null)
                {
                    if (record.Contains(target))
                        return await this.EndArray(battleField, releaseID, targets, true);
                    else
                        record.Add(target);
                }
            }
            else
            {
                if (targets == null || targets.Length <= 0)
                    return await this.EndArray(battleField, releaseID, targets, true);
                // Past the end of the array, IsLoop restarts at the first id; otherwise the step
                // ends as skipped.
                if (m_Index >= targets.Length)
                {
                    if (this.IsLoop)
                    {
                        m_Index = 0;
                    }
                    else
                    {
                        return await this.EndArray(battleField, releaseID, targets, true);
                    }
                }
                target = targets[m_Index++];

                // Skips forward past dead or already recorded ids. It may wrap at most once more
                // when IsLoop is set, so a list with no usable id ends the walk instead of
                // spinning.
                if (record != null || this.JumpDead)
                {
                    bool canLoop = this.IsLoop;
                    while (true)
                    {
                        // 判断是否死亡
                        bool isRecord = true;
                        SubUnit unit = battleField.GetUnit(target);
                        if (this.JumpDead)
                        {
                            if (unit == null || unit.IsDie)
                                isRecord = false;
                        }

                        // 判断是否重复
                        if (isRecord && (record == null || !record.Contains(target)))
                            break;

                        if (m_Index >= targets.Length)
                        {
                            if (canLoop)
                            {
                                canLoop = false;
                                m_Index = 0;
                            }
                            else
                            {
                                return await this.EndArray(battleField, releaseID, targets, true);
                            }
                        }
                        target = targets[m_Index++];

                    }
                    record?.Add(target);
                }
            }
            m_ExistTarget = true;

            // On the step where AtkIndex is one past Count, SkillDamage is scaled by KillDamage
            // percent. For example, 200 with KillDamage 50 becomes 100.
            if (this.Count == atkIndex - 1 && this.KillDamage > 0)
            {
                Fix64 damage = releaseData.QueryFix64("SkillDamage");
                damage *= this.KillDamage / Fix64.hundred;
                releaseData.SetFix64("SkillDamage", damage);
            }

            // 设置成目标伤害
            tree.DData.SetLong("Target", target);
            tree.DData.SetBoolean("ImpactTarget", true);

            // In async mode, each step raises TraverseTaskCount, which NPWaitTraverseTask polls,
            // and sets NoCheckAtkIndex on the release.
            if (this.IsAsync)
            {
                tree.DData.AddInt("TraverseTaskCount", 1);
                tree.DData.Set("TraverseTask", new System.Collections.Generic.List<NPImpactData>());
                releaseData.SetBoolean("NoCheckAtkIndex", true);
            }

            return true;
        }

        public async ETTask<bool> EndArray(BaseBattleField battleField, long releaseID, LongArray targets, bool isJump)
        {
            if (this.UnAvailable)
                return false;

            var tree = this.OwnerRuntimeTree as ETRuntimeTree;
            var releaseData = battleField.SkillRelease.Get(releaseID);
            // isEnd means m_Index is 0, either after a wrap or because the target came from
            // ImpactTarget rather than the array.
            bool isEnd = this.m_Index == 0;

            // A skipped step (isJump) never hands its target to DoMultiTask.
            if (this.IsAsync && !isJump)
            {
                // 多人攻击处理，执行完成后添加动作
                DoMultiTask(tree.DData.QueryLong("Target"), isEnd).Coroutine();
            }

            this.RefreshAtkNum(battleField, releaseID);
            int atkIndex = releaseData.QueryInt("AtkIndex");
            int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex");

            // ImpactTarget is cleared so the next StartArray takes its id from the array; when
            // isEnd is true, it stays set.
            if (!isEnd)
                tree.DData.SetBoolean("ImpactTarget", false);

            // The walk ends once AtkIndex reaches MaxAtkIndex or the last start found nothing.
            // TraverseCountDone is then flagged on the tree's main data, and AtkIndex is pinned to
            // the maximum.
            if ((Count > 0 && atkIndex >= maxAtkIndex) || !this.m_ExistTarget)
            {
                tree.MainData.SetBoolean("TraverseCountDone", true);
                if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
                    releaseData.SetInt("AtkIndex", maxAtkIndex);
                return false;
            }

            // Time is the pause between steps, awaited on the battle's frame timer.
            if (Time > 0)
            {
                await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(this.Time));
            }

            if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
                releaseData.AddInt("AtkIndex", 1);

            // With IsLoop, the walk only stops through the AtkIndex limit above.
            if (this.IsLoop) return true;
            if (this.m_Index == 0)
            {
                if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
                    releaseData.SetInt("AtkIndex", maxAtkIndex);
                return false;
            }
            if (UnAvailable)
                return false;
            // Having consumed the last id ends the walk and, when Count is set, pins AtkIndex to
            // the maximum.
            if (targets != null && this.m_Index >= targets.Length)
            {
                if (this.Count > 0)
                    releaseData.SetInt("AtkIndex", maxAtkIndex);
                return false;
            }

            return true;
        }
	}
}
