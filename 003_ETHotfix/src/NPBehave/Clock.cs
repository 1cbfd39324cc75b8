using System;
using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// The time a behaviour tree runs on. Its time is the sum of the Update steps plus what the
    /// time source returns; a battle passes a source that always returns 0 and steps the clock
    /// itself. Timers fire during Update once their time has come; update observers run on every
    /// Update.
    /// </summary>
    public class Clock
    {
        private class Timer
        {
            public double DueTime;
            public float Delay;
            /// <summary>
            /// Fires left after the next one; -1 repeats for ever.
            /// </summary>
            public int Repeat;
        }

        private readonly Func<float> m_TimeSource;
        private double m_Elapsed;
        private readonly List<System.Action> m_UpdateObservers = new List<System.Action>();
        private readonly Dictionary<System.Action, Timer> m_Timers = new Dictionary<System.Action, Timer>();
        private readonly List<KeyValuePair<System.Action, Timer>> m_DueTimers = new List<KeyValuePair<System.Action, Timer>>();
        private readonly List<System.Action> m_UpdateList = new List<System.Action>();

        public Clock(Func<float> timeSource)
        {
            this.m_TimeSource = timeSource;
        }

        public double ElapsedTime => m_Elapsed + m_TimeSource();

        /// <summary>
        /// Calls action after delay; repeat 0 fires once, n fires n + 1 times, -1 for ever. Adding
        /// an action that already has a timer replaces it.
        /// </summary>
        public void AddTimer(float delay, int repeat, System.Action action)
        {
            m_Timers[action] = new Timer { DueTime = ElapsedTime + delay, Delay = delay, Repeat = repeat };
        }

        public void RemoveTimer(System.Action action)
        {
            m_Timers.Remove(action);
        }

        public bool HasTimer(System.Action action)
        {
            return m_Timers.ContainsKey(action);
        }

        public void AddUpdateObserver(System.Action action)
        {
            if (!m_UpdateObservers.Contains(action))
            {
                m_UpdateObservers.Add(action);
            }
        }

        public void RemoveUpdateObserver(System.Action action)
        {
            m_UpdateObservers.Remove(action);
        }

        /// <summary>
        /// Fires the due timers, then steps the update observers. A timer or observer added during
        /// an Update waits for the next one; one removed during it is skipped.
        /// </summary>
        public void Update(float deltaTime)
        {
            m_Elapsed += deltaTime;
            double now = ElapsedTime;

            m_UpdateList.Clear();
            m_UpdateList.AddRange(m_UpdateObservers);
            m_DueTimers.Clear();
            foreach (KeyValuePair<System.Action, Timer> pair in m_Timers)
            {
                if (pair.Value.DueTime <= now)
                {
                    m_DueTimers.Add(pair);
                }
            }

            foreach (KeyValuePair<System.Action, Timer> due in m_DueTimers)
            {
                System.Action action = due.Key;
                Timer timer = due.Value;
                if (!m_Timers.TryGetValue(action, out Timer current) || current != timer)
                {
                    continue;
                }
                if (timer.Repeat == 0)
                {
                    m_Timers.Remove(action);
                }
                else
                {
                    if (timer.Repeat > 0)
                    {
                        timer.Repeat--;
                    }
                    timer.DueTime += timer.Delay;
                }
                action();
            }

            foreach (System.Action observer in m_UpdateList)
            {
                if (m_UpdateObservers.Contains(observer))
                {
                    observer();
                }
            }
        }
    }
}
