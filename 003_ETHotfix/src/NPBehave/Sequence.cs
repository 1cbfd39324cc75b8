namespace NPBehave
{
    /// <summary>
    /// Runs its children one after another while they succeed; the first failure fails the
    /// sequence, and success of the last child makes it succeed.
    /// </summary>
    public class Sequence : Composite
    {
        private int m_CurrentIndex = -1;
        private bool m_Restart;

        public Sequence(params Node[] children) : base("Sequence", children)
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
            if (m_Restart)
            {
                // A higher-priority child asked to run again: go on from it, whatever the
                // stopped child answered.
                m_Restart = false;
                ProcessChildren();
            }
            else if (result)
            {
                ProcessChildren();
            }
            else
            {
                Stopped(false);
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
                Stopped(true);
            }
        }

        /// <summary>
        /// Stops the running child after the given one; with immediateRestart the sequence then
        /// goes on from the given child, otherwise the stop fails the sequence.
        /// </summary>
        public override void StopLowerPriorityChildrenForChild(Node abortForChild, bool immediateRestart)
        {
            int index = System.Array.IndexOf(Children, abortForChild);
            int running = m_CurrentIndex;
            if (index < 0 || running <= index || running >= Children.Length || !Children[running].IsActive)
            {
                return;
            }
            if (immediateRestart)
            {
                m_Restart = true;
                m_CurrentIndex = index - 1;
            }
            Children[running].Stop();
        }
    }
}
