namespace NPBehave
{
    /// <summary>
    /// Starts all children together. Policy One ends the parallel at the first child with that
    /// result (success policy: a success, failure policy: a failure) and stops the others; once
    /// every child has ended, it succeeds when the success policy is met.
    /// </summary>
    public class Parallel : Composite
    {
        public enum Policy
        {
            One,
            All,
        }

        private readonly Policy m_SuccessPolicy;
        private readonly Policy m_FailurePolicy;
        private int m_RunningCount;
        private int m_SucceededCount;
        private bool? m_Decided;
        private bool m_Starting;

        public Parallel(Policy successPolicy, Policy failurePolicy, params Node[] children) : base("Parallel", children)
        {
            this.m_SuccessPolicy = successPolicy;
            this.m_FailurePolicy = failurePolicy;
        }

        protected override void DoStart()
        {
            m_RunningCount = 0;
            m_SucceededCount = 0;
            m_Decided = null;
            m_Starting = true;
            foreach (Node child in Children)
            {
                // A child that ended at once may have decided the outcome; the rest stay unstarted.
                if (m_Decided != null || IsStopRequested)
                {
                    break;
                }
                m_RunningCount++;
                child.Start();
            }
            m_Starting = false;
            if (m_RunningCount == 0)
            {
                Finish();
            }
        }

        protected override void DoStop()
        {
            StopChildren();
        }

        private void StopChildren()
        {
            foreach (Node child in Children)
            {
                child.Stop();
            }
        }

        protected override void DoChildStopped(Node child, bool result)
        {
            m_RunningCount--;
            if (result)
            {
                m_SucceededCount++;
            }
            if (m_Decided == null && !IsStopRequested)
            {
                if (result && m_SuccessPolicy == Policy.One)
                {
                    m_Decided = true;
                }
                else if (!result && m_FailurePolicy == Policy.One)
                {
                    m_Decided = false;
                }
                if (m_Decided != null)
                {
                    StopChildren();
                }
            }
            if (m_RunningCount == 0 && !m_Starting)
            {
                Finish();
            }
        }

        private void Finish()
        {
            bool success = m_Decided ?? (!IsStopRequested && (m_SuccessPolicy == Policy.One ? m_SucceededCount > 0 : m_SucceededCount == Children.Length));
            Stopped(success);
        }

        /// <summary>
        /// Children of a parallel have no order of priority; with immediateRestart the given
        /// child is started again if it has ended.
        /// </summary>
        public override void StopLowerPriorityChildrenForChild(Node abortForChild, bool immediateRestart)
        {
            if (immediateRestart && !abortForChild.IsActive && abortForChild.CurrentState == State.INACTIVE)
            {
                m_RunningCount++;
                abortForChild.Start();
            }
        }
    }
}
