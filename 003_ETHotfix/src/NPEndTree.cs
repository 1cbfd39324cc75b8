/*
 * Behaviour-tree action that closes its runtime tree. While the tree's data shows traversal tasks
 * or child waits still pending, it completes any stored ReleaseTask, marks the owner tree for
 * auto-dispose and reports Progress. Once neither count is above zero, it requests the tree stop.
 */
using ETModel;
using NPBehave;
using System;
using Action = NPBehave.Action;

namespace ETHotfix
{
    /// <summary>
    /// 结束技能行为树
    /// </summary>
    [Serializable]
    [NodeMenuLabel("结束行为树")]
    public class NPEndTree : NPImpactData
    {
        public override Func<bool, Action.Result> GetFunc2ToBeDone()
        {
            Func2 = OnFunc2;
            return Func2;
        }

        private Action.Result OnFunc2(bool isStop)
        {
            if (isStop)
            {
                return Action.Result.Failed;
            }
            
            // A count above zero means work is still running, so the tree is not stopped yet.
            if (RuntimeTree.DData.QueryInt("TraverseTaskCount", 0) > 0)
            {
                AutoDispose();
                return Action.Result.Progress;
            }

            if (RuntimeTree.DData.QueryInt("ChildWaitCount", 0) > 0)
            {
                AutoDispose();
                return Action.Result.Progress;
            }

            RuntimeTree.RequestStop();
            
            return Action.Result.Progress;
        }

        private void AutoDispose()
        {
            // The task is removed before SetResult, so a repeat call finds no key and cannot
            // complete it twice.
            if (RuntimeTree.DData.ContainsKey("ReleaseTask"))
            {
                (OwnerRuntimeTree as ETRuntimeTree).DData.SetBoolean("AutoDispose", true);
                ETModel.ETTask task = RuntimeTree.DData.Query<ETModel.ETTask>("ReleaseTask");
                RuntimeTree.DData.Remove("ReleaseTask");
                task?.SetResult();
            }
        }
    }
}
