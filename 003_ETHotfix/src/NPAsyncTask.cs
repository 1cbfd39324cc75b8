/*
 * Runs a flow node that counts nested traversal tasks on the owning tree's shared DData or
 * dispatches queued work. When asynchronous mode is off, start nodes add 1 to "TraverseTaskCount"
 * and end nodes subtract 1. When it is on, a start node adds 1 and opens a fresh "TraverseTask"
 * list. An end node fires DoMultiTask at the stored "Target" without awaiting it.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 异步任务
    /// </summary>
    [Serializable, NodeMenuLabel("5_流程/异步任务")]
    public class NPAsyncTask : NPImpactData
    {
        [CustomLabel("是否开始")]
        public bool IsStart;

        [CustomLabel("异步序列")]
        public bool IsAsyncTask;

        public override bool IsArray => true;
        protected override bool IsTraverseNode => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            if (IsAsyncTask)
            {
                if (IsStart)
                {
                    curTree.DData.AddInt("TraverseTaskCount", 1);
                    curTree.DData.Set("TraverseTask", new List<NPImpactData>());
                }
                else
                {
                    // Read "ImpactTarget" before "Targets" is cleared, because it decides how the
                    // stored target is handled.
                    bool isImpactTarget = curTree.DData.QueryBoolean("ImpactTarget");
                    curTree.DData.Set("Targets", null);
                    // Coroutine() runs the dispatch without awaiting it, so this node returns true
                    // at once.
                    DoMultiTask(curTree.DData.QueryLong("Target"), isImpactTarget, targets).Coroutine();
                }
            }
            else
            {
                curTree.DData.AddInt("TraverseTaskCount", IsStart ? 1 : -1);
            }
            
            await ETTask.CompletedTask;
            return true;
        }
    }
}
