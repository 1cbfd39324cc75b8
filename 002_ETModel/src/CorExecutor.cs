using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Bounds how many coroutines run a kind of work at once. Each name is hashed to one of
    /// 'capacity' lanes and a lane admits one worker at a time, so work under the same name runs
    /// one after another in arrival order (names whose hashes meet share a lane too), and at most
    /// 'capacity' workers run together. All calls come from the main-loop thread.
    /// </summary>
    public class CorExecutor
    {
        private readonly bool[] m_Busy;

        private readonly Queue<ETTask<CorWorker>>[] m_Waiting;

        // Workers running plus workers waiting.
        private int m_Count;

        private int m_Running;

        public CorExecutor(int capacity)
        {
            m_Busy = new bool[capacity];
            m_Waiting = new Queue<ETTask<CorWorker>>[capacity];
            for (int i = 0; i < capacity; i++)
            {
                m_Waiting[i] = new Queue<ETTask<CorWorker>>();
            }
        }

        /// <summary>
        /// True when no worker runs and none waits.
        /// </summary>
        public bool Empty => m_Count == 0;

        /// <summary>
        /// The worker comes once its lane is free; disposing it frees the lane for the next.
        /// </summary>
        public ETTask<CorWorker> Wait(string name)
        {
            int lane = (name.GetHashCode() & int.MaxValue) % m_Busy.Length;
            var tcs = ETTask.Create<CorWorker>(true);
            m_Count++;
            if (m_Busy[lane])
            {
                m_Waiting[lane].Enqueue(tcs);
            }
            else
            {
                m_Busy[lane] = true;
                m_Running++;
                tcs.SetResult(new CorWorker(this, lane));
            }
            return tcs;
        }

        /// <summary>
        /// Hands the lane to its next waiter, which resumes here, or frees it.
        /// </summary>
        internal void Release(int lane)
        {
            m_Count--;
            if (m_Waiting[lane].Count > 0)
            {
                m_Waiting[lane].Dequeue().SetResult(new CorWorker(this, lane));
                return;
            }
            m_Busy[lane] = false;
            m_Running--;
        }

        /// <summary>
        /// Load for tracing: running/capacity and how many wait.
        /// </summary>
        public string Snapshot()
        {
            return $"[{m_Running}/{m_Busy.Length} wait {m_Count - m_Running}]";
        }
    }
}
