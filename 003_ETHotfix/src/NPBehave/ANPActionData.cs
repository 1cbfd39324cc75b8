using System;

namespace NPBehave
{
    /// <summary>
    /// What a task node of a tree does. Subclasses give their step function through
    /// GetFunc2ToBeDone: func(false) is a step that answers Success, Failed or Progress, and
    /// func(true) tells the action it is being stopped.
    /// </summary>
    [Serializable]
    public abstract class ANPActionData
    {
        [NonSerialized]
        public RuntimeTree OwnerRuntimeTree;

        [NonSerialized]
        public Func<bool, Action.Result> Func2;

        public virtual Func<bool, Action.Result> GetFunc2ToBeDone()
        {
            return Func2;
        }

        /// <summary>
        /// The action as a plain call (for a service): one step of the step function.
        /// </summary>
        public virtual System.Action GetActionToBeDone()
        {
            Func<bool, Action.Result> func = GetFunc2ToBeDone();
            return () => func(false);
        }

        public Action CreateAction()
        {
            return new Action(GetFunc2ToBeDone());
        }
    }
}
