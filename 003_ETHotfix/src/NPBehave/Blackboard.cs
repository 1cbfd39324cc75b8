using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// The values a tree's nodes share, by key. Observers of a key hear of a new or changed value
    /// on the next clock update, not inside Set, so a node setting a value is never stopped in the
    /// middle of its own step.
    /// </summary>
    public class Blackboard
    {
        private readonly Clock m_Clock;
        private readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();
        private readonly Dictionary<string, List<System.Action>> m_Observers = new Dictionary<string, List<System.Action>>();
        private readonly List<string> m_ChangedKeys = new List<string>();
        private readonly List<string> m_NotifyKeys = new List<string>();

        public Blackboard(Clock clock)
        {
            this.m_Clock = clock;
        }

        public void Set(string key, object value)
        {
            if (m_Data.TryGetValue(key, out object old) && Equals(old, value))
            {
                return;
            }
            m_Data[key] = value;
            if (!m_ChangedKeys.Contains(key))
            {
                m_ChangedKeys.Add(key);
            }
            if (!m_Clock.HasTimer(NotifyObservers))
            {
                m_Clock.AddTimer(0f, 0, NotifyObservers);
            }
        }

        /// <summary>
        /// An unset key, or a value of another type, gives default(T).
        /// </summary>
        public T Get<T>(string key)
        {
            return m_Data.TryGetValue(key, out object value) && value is T t ? t : default;
        }

        public object Get(string key)
        {
            m_Data.TryGetValue(key, out object value);
            return value;
        }

        public bool Isset(string key)
        {
            return m_Data.ContainsKey(key);
        }

        public void AddObserver(string key, System.Action observer)
        {
            if (!m_Observers.TryGetValue(key, out List<System.Action> list))
            {
                list = new List<System.Action>();
                m_Observers[key] = list;
            }
            if (!list.Contains(observer))
            {
                list.Add(observer);
            }
        }

        public void RemoveObserver(string key, System.Action observer)
        {
            if (m_Observers.TryGetValue(key, out List<System.Action> list))
            {
                list.Remove(observer);
            }
        }

        private void NotifyObservers()
        {
            m_NotifyKeys.Clear();
            m_NotifyKeys.AddRange(m_ChangedKeys);
            m_ChangedKeys.Clear();
            foreach (string key in m_NotifyKeys)
            {
                if (!m_Observers.TryGetValue(key, out List<System.Action> list))
                {
                    continue;
                }
                foreach (System.Action observer in list.ToArray())
                {
                    // An observer removed by an earlier one of this round is not called.
                    if (list.Contains(observer))
                    {
                        observer();
                    }
                }
            }
        }
    }
}
