namespace NPBehave
{
    /// <summary>
    /// A node with children; each child reports its end through ChildStopped.
    /// </summary>
    public abstract class Container : Node
    {
        public Container(string name) : base(name)
        {
        }

        public void ChildStopped(Node child, bool succeeded)
        {
            Log.AssertIsTrue(currentState != State.INACTIVE, $"a child of the inactive container {Name} stopped");
            DoChildStopped(child, succeeded);
        }

        protected abstract void DoChildStopped(Node child, bool succeeded);
    }
}
