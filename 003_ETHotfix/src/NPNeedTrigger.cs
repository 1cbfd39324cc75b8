/*
 * Behaviour-tree action that waits on the skill helper's need trigger: it reports Success once
 * Trigger_Need passes, Progress while it does not, and Failed when the tree has no skill config or
 * unit.
 */
using System;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    [Serializable]
    public class NPNeedTrigger : ANPActionData
    {
        public override Func<bool, NPBehave.Action.Result> GetFunc2ToBeDone()
        {
            Func2 = OnFunc2;
            return Func2;
        }

        public NPBehave.Action.Result OnFunc2(bool isStop)
        {
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            SubUnit unit = runtimeTree?.SubUnit;

            if (runtimeTree?.SkillConfig == null || unit == null)
            {
                return NPBehave.Action.Result.Failed;
            }

            if (SingleComponent<SkillHelper>.Instance.Trigger_Need(runtimeTree))
            {
                return NPBehave.Action.Result.Success;
            }
            // Returning Progress instead of Failed leaves the action running rather than ending
            // it.
            return NPBehave.Action.Result.Progress;
        }
    }
}
