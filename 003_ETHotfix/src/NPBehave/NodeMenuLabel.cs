using System;

namespace NPBehave
{
    /// <summary>
    /// The path under which the tree editor's menu lists a node class; like the other editor
    /// attributes it keeps nothing.
    /// </summary>
    public class NodeMenuLabel : Attribute
    {
        public NodeMenuLabel(string label) {}
    }
}
