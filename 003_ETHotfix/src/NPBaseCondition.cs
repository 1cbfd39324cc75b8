using System;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Base of the condition nodes: Execute (or DoArray) answers whether the condition holds, on
    /// the caster when IsSelf is set and on the tree's targets otherwise, and a subclass inverts
    /// its answer when Operator is anything but "Equal". A subclass hides the fields it does not
    /// use from the editor through GetShowSelf and GetShowOpt.
    /// </summary>
    [Serializable]
    public abstract class NPBaseCondition : NPImpactData
    {
        [Conditional("GetShowSelf", BoolTest.ShowIfTrue)]
        [CustomLabel("判断自身")]
        public bool IsSelf;

        [Conditional("GetShowOpt", BoolTest.ShowIfTrue)]
        [CustomLabel("比较")]
        public string Operator = "Equal";

        protected virtual bool GetShowSelf => true;

        protected virtual bool GetShowOpt => true;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        /// <summary>
        /// A condition that does not hold fails only its own node, so the branch above can go on
        /// (a selector tries its next child); it does not stop the whole tree as a failed effect
        /// does.
        /// </summary>
        protected override NPBehave.Action.Result SetResult(NPBehave.Action.Result result, bool isStop = true)
        {
            return base.SetResult(result, false);
        }
    }
}
