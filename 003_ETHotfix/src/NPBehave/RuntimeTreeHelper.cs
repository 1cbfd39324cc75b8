using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// Builds the nodes of a runtime tree from its node data.
    /// </summary>
    public static class RuntimeTreeHelper
    {
        /// <summary>
        /// Builds every node from the leaves up, starting at the root node data, and gives the
        /// tree its root. A tree file without a root node data gives a tree without a root, which
        /// starts and stops as a no-op.
        /// </summary>
        public static void SetupRuntimeTree(RuntimeTree runtimeTree)
        {
            Dictionary<int, ANPNodeDataBase> allNode = runtimeTree.OwnerData.allNode;
            foreach (ANPNodeDataBase nodeData in allNode.Values)
            {
                if (nodeData is NPRootNodeData)
                {
                    runtimeTree.SetRoot((Root)Build(runtimeTree, allNode, nodeData));
                    return;
                }
            }
            Log.Error($"行为树没有根节点: {runtimeTree.OwnerUnitId}");
        }

        private static Node Build(RuntimeTree runtimeTree, Dictionary<int, ANPNodeDataBase> allNode, ANPNodeDataBase nodeData)
        {
            Node[] children = new Node[nodeData.linkedIds.Count];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = Build(runtimeTree, allNode, allNode[nodeData.linkedIds[i]]);
            }
            switch (nodeData.NodeType)
            {
                case NodeType.Composite:
                    return nodeData.CreateComposite(children);
                case NodeType.Decorator:
                    return nodeData.CreateDecoratorNode(runtimeTree, children[0]);
                default:
                    return nodeData.CreateTask(runtimeTree);
            }
        }
    }
}
