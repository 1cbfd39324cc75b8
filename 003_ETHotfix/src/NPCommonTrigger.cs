/*
 * Behaviour-tree action that succeeds when the skill helper's base trigger check passes for the
 * owning runtime tree, and then marks its blackboard so execution can proceed automatically. It
 * fails when the tree has no skill config or no unit.
 */
using System;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    [Serializable]
    public class NPCommonTrigger : ANPActionData
    {
        public string Type;
        public int Value;


        public override Func<bool, NPBehave.Action.Result> GetFunc2ToBeDone()
        {
            // Caches the delegate in Func2 as well as returning it.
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

            bool isAuto = runtimeTree.GetBlackboard().Get<bool>("IsAuto");
            // On success both CanExecute and IsAuto are written as true before Success is
            // returned; a failed check leaves the blackboard untouched.
            if (SingleComponent<SkillHelper>.Instance.Trigger_Base(runtimeTree))
            {
                runtimeTree.GetBlackboard().Set("CanExecute", true);
                runtimeTree.GetBlackboard().Set("IsAuto", true);
                return NPBehave.Action.Result.Success;
            }

            return NPBehave.Action.Result.Failed;
        }
    }
}
