/*
 * Behavior-tree flow node that polls each frame-timer tick until the tree's TraverseTaskCount,
 * raised by async NPTraverse steps, is back to zero. It always waits at least one tick and fails
 * with false if the node becomes unavailable.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("5_流程/等待遍历任务")]
    public class NPWaitTraverseTask: NPImpactData
    {
        public override bool IsArray => true;
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            do
            {
                await battleField.FrameTimer.WaitAsync(1);
                if (this.UnAvailable)
                    return false;
            } while (this.RuntimeTree.DData.QueryInt("TraverseTaskCount") > 0);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
