namespace NPBehave
{
    /// <summary>
    /// A leaf running a step function: func(false) is called at start and then on every clock
    /// update while it answers Progress; Success or Failed ends the node with that result. A stop
    /// request calls func(true) once and ends the node with the answer (Progress counts as
    /// failed).
    /// </summary>
    public class Action : Node
    {
        public enum Result
        {
            Success,
            Failed,
            Progress,
        }

        private readonly System.Func<bool, Result> m_Func;

        public Action(System.Func<bool, Result> func) : base("Action")
        {
            this.m_Func = func;
        }

        protected override void DoStart()
        {
            Result result = m_Func(false);
            // The step may have ended this node already (a stop of the whole tree).
            if (currentState != State.ACTIVE)
            {
                return;
            }
            if (result == Result.Progress)
            {
                Clock.AddUpdateObserver(OnUpdate);
            }
            else
            {
                Stopped(result == Result.Success);
            }
        }

        private void OnUpdate()
        {
            Result result = m_Func(false);
            if (result != Result.Progress && currentState == State.ACTIVE)
            {
                Clock.RemoveUpdateObserver(OnUpdate);
                Stopped(result == Result.Success);
            }
        }

        protected override void DoStop()
        {
            Clock.RemoveUpdateObserver(OnUpdate);
            Result result = m_Func(true);
            Stopped(result == Result.Success);
        }
    }
}
