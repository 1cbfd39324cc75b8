namespace NPBehave
{
    /// <summary>
    /// Runs its service action when it starts and then every interval of clock time (on every
    /// clock update when interval is 0 or less) for as long as its child runs; it ends with the
    /// child's result.
    /// </summary>
    public class Service : Decorator
    {
        private readonly float m_Interval;
        private readonly System.Action m_ServiceMethod;

        public Service(float interval, System.Action service, Node decoratee) : base("Service", decoratee)
        {
            this.m_Interval = interval;
            this.m_ServiceMethod = service;
        }

        protected override void DoStart()
        {
            if (m_Interval <= 0f)
            {
                Clock.AddUpdateObserver(m_ServiceMethod);
            }
            else
            {
                Clock.AddTimer(m_Interval, -1, m_ServiceMethod);
            }
            m_ServiceMethod();
            Decoratee.Start();
        }

        protected override void DoStop()
        {
            Decoratee.Stop();
        }

        protected override void DoChildStopped(Node child, bool result)
        {
            Clock.RemoveUpdateObserver(m_ServiceMethod);
            Clock.RemoveTimer(m_ServiceMethod);
            Stopped(result);
        }
    }
}
