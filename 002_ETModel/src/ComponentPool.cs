/*
 * Recycles Component instances by their exact runtime type. ObjectPool keeps one ComponentQueue
 * per type: Recycle reparents an object and enqueues it, and Fetch dequeues one or builds a new
 * instance when none is waiting. Fetch marks every returned component IsFromPool, while Clear and
 * a queue's disposal reset that flag before disposing. One lock on the dictionary also guards the
 * queues, which have no lock of their own.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class ComponentQueue : Component
    {
        public string TypeName { get; }
        private readonly Queue<Component> m_Queue = new Queue<Component>();

        public ComponentQueue(string typeName)
        {
            this.TypeName = typeName;
        }

        public void Enqueue(Component component)
        {
            // This overrides the pool parent that Recycle set, so a waiting component ends up
            // owned by its queue.
            component.Parent = this;
            m_Queue.Enqueue(component);
        }

        public Component Dequeue()
        {
            return m_Queue.Dequeue();
        }

        public Component Peek()
        {
            return m_Queue.Peek();
        }

        public int Count
        {
            get
            {
                return m_Queue.Count;
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Drains the queue and disposes each waiting component, clearing IsFromPool first, as
            // ObjectPool.Clear does for the queues themselves.
            while (m_Queue.Count > 0)
            {
                Component component = m_Queue.Dequeue();
                component.IsFromPool = false;
                component.Dispose();
            }
        }
    }

    public class ObjectPool : Component
    {
        private readonly Dictionary<Type, ComponentQueue> m_Dictionary = new Dictionary<Type, ComponentQueue>();

        public string Name { get; set; }

        public Component Fetch(Type type)
        {
            Component component;
            ComponentQueue queue;
            lock (m_Dictionary)
            {
                // A missing queue and an empty queue both fall back to a new instance, so Fetch
                // never waits for a pooled object. The type needs a public parameterless
                // constructor for Activator.
                if (!m_Dictionary.TryGetValue(type, out queue))
                {
                    component = (Component)Activator.CreateInstance(type);
                }
                else if (queue.Count == 0)
                {
                    component = (Component)Activator.CreateInstance(type);
                }
                else
                {
                    component = queue.Dequeue();
                }
            }
            component.IsFromPool = true;
            return component;
        }

        public T Fetch<T>() where T : Component
        {
            return (T)Fetch(typeof(T));
        }

        public void Recycle(Component obj)
        {
            obj.Parent = this;
            Type type = obj.GetType();
            lock (m_Dictionary)
            {
                // Queues are keyed by obj.GetType(), so Fetch hands a derived instance back only
                // when asked for that derived type. Recycling the same object twice enqueues it
                // twice.
                if (!m_Dictionary.TryGetValue(type, out var queue))
                {
                    queue = new ComponentQueue(type.Name);
                    queue.Parent = this;
                    m_Dictionary.Add(type, queue);
                }
                queue.Enqueue(obj);
            }
        }

        public void Clear()
        {
            lock (m_Dictionary)
            {
                foreach (KeyValuePair<Type, ComponentQueue> kv in m_Dictionary)
                {
                    kv.Value.IsFromPool = false;
                    kv.Value.Dispose();
                }
                m_Dictionary.Clear();
            }
        }
    }
}
