/*
 * Saves a service decorator's interval and action data. Building it first ties the action data to
 * the runtime tree, then passes the interval and the resulting action to a Service that wraps the
 * child.
 */
using System;

namespace NPBehave
{
    [Serializable]
    public class NPServiceNodeData : ANPNodeDataBase
    {
        [NonSerialized] public Service Service;
        
        
        public float interval;
        public ANPActionData actionData;


        public override Node GetNode()
        {
            return Service;
        }

        public override Decorator CreateDecoratorNode(RuntimeTree runtimeTree, Node node)
        {
            Log.Error($"{runtimeTree}");
            // This is set before GetActionToBeDone is called, so that call already sees its owning
            // tree.
            actionData.OwnerRuntimeTree = runtimeTree;
            Service = new Service(interval, actionData.GetActionToBeDone(), node);
            return Service;
        }
    }
}
