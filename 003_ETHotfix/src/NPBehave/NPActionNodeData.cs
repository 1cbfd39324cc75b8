using System;

namespace NPBehave
{
    /// <summary>
    /// A task node of a tree file: the leaf that runs its action data.
    /// </summary>
    [Serializable]
    public class NPActionNodeData : ANPNodeDataBase
    {
        public ANPActionData actionData;

        [NonSerialized]
        private Action m_ActionNode;

        public override Node CreateTask(RuntimeTree runtimeTree)
        {
            actionData.OwnerRuntimeTree = runtimeTree;
            m_ActionNode = actionData.CreateAction();
            return m_ActionNode;
        }

        public override Node GetNode()
        {
            return m_ActionNode;
        }
    }
}
