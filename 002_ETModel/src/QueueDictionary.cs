/*
 * Keeps key-value pairs in insertion order. The list holds the order of the keys and the
 * dictionary holds their values, and each method updates both so they stay in step.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class QueueDictionary<T, K>
    {
        private readonly List<T> list = new List<T>();
        private readonly Dictionary<T, K> dictionary = new Dictionary<T, K>();

        /// <summary>
        /// Keys must be unique, since Dictionary.Add throws on a duplicate.
        /// </summary>
        public void Enqueue(T t, K k)
        {
            this.list.Add(t);
            this.dictionary.Add(t, k);
        }

        /// <summary>
        /// Removes the oldest key; an empty queue is left as it is.
        /// </summary>
        public void Dequeue()
        {
            if (this.list.Count == 0)
            {
                return;
            }
            T t = this.list[0];
            this.list.RemoveAt(0);
            this.dictionary.Remove(t);
        }

        /// <summary>
        /// Finds the key by scanning the list, so the cost grows with the count.
        /// </summary>
        public void Remove(T t)
        {
            this.list.Remove(t);
            this.dictionary.Remove(t);
        }

        public bool ContainsKey(T t)
        {
            return this.dictionary.ContainsKey(t);
        }

        public int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        /// <summary>
        /// FirstKey and FirstValue throw when the queue is empty, so check Count first.
        /// </summary>
        public T FirstKey
        {
            get
            {
                return this.list[0];
            }
        }
        
        public K FirstValue
        {
            get
            {
                T t = this.list[0];
                return this[t];
            }
        }

        public K this[T t]
        {
            get
            {
                return this.dictionary[t];
            }
        }

        public void Clear()
        {
            this.list.Clear();
            this.dictionary.Clear();
        }
    }
}
