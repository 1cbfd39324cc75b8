/*
 * Maps keys to lock queues for one lock type; the component adds a queue on the first Wait and
 * removes it through Remove once it is empty, which also disposes it.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public class CoroutineLockQueueType: Entity
    {
        private readonly Dictionary<long, CoroutineLockQueue> workQueues = new Dictionary<long, CoroutineLockQueue>();
        
        public bool Empty => this.workQueues.Count == 0;
        
        public int Count => this.workQueues.Count;
        
        /// <summary>
        /// Sums the entry counts of all queues, holders and waiters together; for example, two
        /// queues with 1 and 3 entries give 4.
        /// </summary>
        public int Total => workQueues.Select(x => x.Value.Count).Sum();

        public void Add(long key, CoroutineLockQueue coroutineLockQueue)
        {
            // Dictionary.Add throws if the key is already registered.
            this.workQueues.Add(key, coroutineLockQueue);
        }

        public void Remove(long key)
        {
            if (this.workQueues.TryGetValue(key, out CoroutineLockQueue queue))
            {
                // Removal disposes the queue, so it must not be used afterwards.
                queue.Dispose();
            }
            this.workQueues.Remove(key);
        }

        public bool ContainsKey(long key)
        {
            return this.workQueues.ContainsKey(key);
        }

        public bool TryGetValue(long key, out CoroutineLockQueue coroutineLockQueue)
        {
            return this.workQueues.TryGetValue(key, out coroutineLockQueue);
        }
        
        protected override void OnDisposed()
        {
            base.OnDisposed();
            
            foreach (var kv in this.workQueues)
            {
                kv.Value.Dispose();
            }

            this.workQueues.Clear();
        }
    }
}
