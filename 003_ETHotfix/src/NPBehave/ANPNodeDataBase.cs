using System;
using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// One node of a tree file (an entry of NPBehaveData.allNode). NodeType says which Create
    /// method builds its runtime node, and linkedIds lists the keys of its children in allNode,
    /// highest priority first; RuntimeTreeHelper builds the children before the parent.
    /// </summary>
    [Serializable]
    public abstract class ANPNodeDataBase
    {
        public NodeType NodeType;
        public List<int> linkedIds = new List<int>();

        public virtual Composite CreateComposite(Node[] nodes)
        {
            return null;
        }

        public virtual Decorator CreateDecoratorNode(RuntimeTree runtimeTree, Node node)
        {
            return null;
        }

        public virtual Node CreateTask(RuntimeTree runtimeTree)
        {
            return null;
        }

        public abstract Node GetNode();
    }
}
