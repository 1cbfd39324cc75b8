/*
 * Behavior-tree flow node that waits, one frame-timer tick at a time, until the tree's
 * ChildWaitCount drops to zero, failing with false if the node becomes unavailable. It always
 * waits at least one tick, even when the count is already zero.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("5_流程/等待子树任务")]
    public class NPWaitChildTask: NPImpactData
    {
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            do
            {
                await battleField.FrameTimer.WaitAsync(1);
                if (this.UnAvailable)
                    return false;
            } while (this.RuntimeTree.DData.QueryInt("ChildWaitCount") > 0);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
