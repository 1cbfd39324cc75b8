namespace NPBehave
{
    /// <summary>
    /// Tries its children one after another until one succeeds, which makes the selector
    /// succeed; it fails when every child failed.
    /// </summary>
    public class Selector : Composite
    {
        private int m_CurrentIndex = -1;

        public Selector(params Node[] children) : base("Selector", children)
        {
        }

        protected override void DoStart()
        {
            m_CurrentIndex = -1;
            ProcessChildren();
        }

        protected override void DoStop()
        {
            Children[m_CurrentIndex].Stop();
        }

        protected override void DoChildStopped(Node child, bool result)
        {
            if (result)
            {
                Stopped(true);
            }
            else
            {
                ProcessChildren();
            }
        }

        private void ProcessChildren()
        {
            if (++m_CurrentIndex < Children.Length)
            {
                if (IsStopRequested)
                {
                    Stopped(false);
                }
                else
                {
                    Children[m_CurrentIndex].Start();
                }
            }
            else
            {
                Stopped(false);
            }
        }

        /// <summary>
        /// A higher-priority child became runnable: the running child after it is stopped. With
        /// immediateRestart the selector goes on from the given child, otherwise it fails, and
        /// whoever restarts it tries the given child first.
        /// </summary>
        public override void StopLowerPriorityChildrenForChild(Node abortForChild, bool immediateRestart)
        {
            int index = System.Array.IndexOf(Children, abortForChild);
            int running = m_CurrentIndex;
            if (index < 0 || running <= index || running >= Children.Length || !Children[running].IsActive)
            {
                return;
            }
            m_CurrentIndex = immediateRestart ? index - 1 : Children.Length;
            Children[running].Stop();
        }
    }
}
