namespace NPBehave
{
    /// <summary>
    /// A node of a behaviour tree. Start makes it active; it ends by calling Stopped, which tells
    /// its parent container the result. Stop asks a running node to end early; the node still
    /// reports through Stopped.
    /// </summary>
    public abstract class Node
    {
        public enum State
        {
            INACTIVE,
            ACTIVE,
            STOP_REQUESTED,
        }

        protected State currentState = State.INACTIVE;

        public State CurrentState => currentState;

        public Root RootNode { get; private set; }

        public Container ParentNode { get; private set; }

        public string Name { get; }

        public virtual Blackboard Blackboard => RootNode.Blackboard;

        public virtual Clock Clock => RootNode.Clock;

        public bool IsStopRequested => currentState == State.STOP_REQUESTED;

        public bool IsActive => currentState == State.ACTIVE;

        public Node(string name)
        {
            this.Name = name;
        }

        public virtual void SetRoot(Root rootNode)
        {
            this.RootNode = rootNode;
        }

        public void SetParent(Container parent)
        {
            this.ParentNode = parent;
        }

        public void Start()
        {
            Log.AssertIsTrue(currentState == State.INACTIVE, $"can only start inactive nodes: {Name}");
            currentState = State.ACTIVE;
            DoStart();
        }

        /// <summary>
        /// Only an active node takes a stop request; the node reports through Stopped once it has
        /// ended.
        /// </summary>
        public void Stop()
        {
            if (currentState != State.ACTIVE)
            {
                return;
            }
            currentState = State.STOP_REQUESTED;
            DoStop();
        }

        protected virtual void DoStart()
        {
        }

        protected virtual void DoStop()
        {
        }

        protected virtual void Stopped(bool success)
        {
            currentState = State.INACTIVE;
            ParentNode?.ChildStopped(this, success);
        }

        /// <summary>
        /// Called when the composite above this node ends, so nodes that keep watching after they
        /// stopped (blackboard conditions) let go.
        /// </summary>
        public virtual void ParentCompositeStopped(Composite composite)
        {
            DoParentCompositeStopped(composite);
        }

        protected virtual void DoParentCompositeStopped(Composite composite)
        {
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
