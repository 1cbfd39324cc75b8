using System;

namespace ETModel
{
    /// <summary>
    /// A CorExecutor lane held by one coroutine; Dispose hands it on.
    /// </summary>
    public class CorWorker : IDisposable
    {
        private readonly CorExecutor m_Executor;

        private readonly int m_Lane;

        internal CorWorker(CorExecutor executor, int lane)
        {
            m_Executor = executor;
            m_Lane = lane;
        }

        public void Dispose()
        {
            m_Executor.Release(m_Lane);
        }
    }
}
