using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// The top of a tree: it owns the tree's blackboard, filled from the tree data's shared
    /// values, and runs the tree on the given clock. When the tree ends by itself the root starts
    /// it again on the next clock update; only a stop request ends the root.
    /// </summary>
    public class Root : Decorator
    {
        public enum RootState
        {
            INACTIVE,
            ACTIVE,
            STOP_REQUESTED,
        }

        private readonly Node m_MainNode;
        private readonly Blackboard m_Blackboard;
        private readonly Clock m_Clock;

        public override Blackboard Blackboard => m_Blackboard;

        public override Clock Clock => m_Clock;

        public new RootState CurrentState => (RootState)currentState;

        public Root(Node mainNode, Clock clock, IDictionary<string, ASharedValue> blackboardValues) : base("Root", mainNode)
        {
            this.m_MainNode = mainNode;
            this.m_Clock = clock;
            this.m_Blackboard = new Blackboard(clock);
            if (blackboardValues != null)
            {
                foreach (KeyValuePair<string, ASharedValue> pair in blackboardValues)
                {
                    SharedValueHelper.SetBlackboardValue(pair.Value, m_Blackboard, pair.Key);
                }
            }
            this.SetRoot(this);
        }

        protected override void DoStart()
        {
            m_MainNode.Start();
        }

        protected override void DoStop()
        {
            if (m_MainNode.IsActive)
            {
                m_MainNode.Stop();
            }
            else
            {
                m_Clock.RemoveTimer(m_MainNode.Start);
                Stopped(false);
            }
        }

        /// <summary>
        /// A null child (a caller forcing the root down) ends the root like a stop request does.
        /// </summary>
        protected override void DoChildStopped(Node child, bool success)
        {
            if (child != null && !IsStopRequested)
            {
                m_Clock.AddTimer(0f, 0, m_MainNode.Start);
            }
            else
            {
                m_Clock.RemoveTimer(m_MainNode.Start);
                Stopped(success);
            }
        }
    }
}
