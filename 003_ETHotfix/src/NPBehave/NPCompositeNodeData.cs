/*
 * Serializable data for three composite node kinds: parallel, selector and sequence. Each one
 * builds its runtime composite over an array of child nodes that has already been built, and keeps
 * that instance in a non-serialized field. GetNode returns that field, so it yields null until
 * CreateComposite has been called.
 */
using System;

namespace NPBehave
{
    [Serializable]
    public class NPParallelNodeData: ANPNodeDataBase
    {
        /// <summary>
        /// Both policies default to All; they go to the Parallel constructor in the order success,
        /// then failure.
        /// </summary>
        public Parallel.Policy successPolicy = Parallel.Policy.All;
        public Parallel.Policy failurePolicy = Parallel.Policy.All;
        /// <summary>
        /// Marked NonSerialized so the built node is not saved with the data; each CreateComposite
        /// call replaces it with a new instance.
        /// </summary>
        [NonSerialized]
        Parallel m_ParallelNode;
        public override Composite CreateComposite(Node[] nodes)
        {
            m_ParallelNode = new(successPolicy, failurePolicy, nodes);
            return m_ParallelNode;
        }

        public override Node GetNode()
        {
            return m_ParallelNode;
        }
    }

    [Serializable]
    public class NPSelectorNodeData: ANPNodeDataBase
    {
        [NonSerialized]
        Selector m_SelectorNode;
        public override Composite CreateComposite(Node[] nodes)
        {
            m_SelectorNode = new(nodes);
            return m_SelectorNode;
        }

        public override Node GetNode()
        {
            return m_SelectorNode;
        }
    }

    [Serializable]
    public class NPSequenceNodeData: ANPNodeDataBase
    {
        [NonSerialized]
        Sequence m_SequenceNode;
        public override Node GetNode()
        {
            return m_SequenceNode;
        }

        public override Composite CreateComposite(Node[] nodes)
        {
            m_SequenceNode = new(nodes);
            return m_SequenceNode;
        }

    }
}
