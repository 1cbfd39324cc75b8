/*
 * Groups several values under one key in a SortedDictionary, so keys stay in ascending order and
 * First and FirstKey return the smallest key. Each value list is taken from Pools when a key gets
 * its first value and handed back to Pools when the key is dropped, so a stored key never keeps an
 * empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public class MultiMap<T, K>
    {
        private readonly SortedDictionary<T, List<K>> dictionary = new SortedDictionary<T, List<K>>();

        /// <summary>
        /// Returns the live inner dictionary; changes made through it skip the pooling that Add and
        /// Remove do.
        /// </summary>
        public SortedDictionary<T, List<K>> GetDictionary()
        {
            return this.dictionary;
        }

        /// <summary>
        /// Duplicate values are kept, so adding k twice under t stores it twice.
        /// </summary>
        public void Add(T t, K k)
        {
            this.dictionary.TryGetValue(t, out List<K> list);
            if (list == null)
            {
                list = Pools.GetList<K>();
                this.dictionary[t] = list;
            }
            list.Add(k);
        }
        
        /// <summary>
        /// Both First and FirstKey throw InvalidOperationException when the map is empty.
        /// </summary>
        public KeyValuePair<T, List<K>> First()
        {
            return this.dictionary.First();
        }

        public T FirstKey()
        {
            return this.dictionary.Keys.First();
        }

        public int Count
        {
            get
            {
                return this.dictionary.Count;
            }
        }

        /// <summary>
        /// Removes one occurrence of k and returns true. When that empties the list, the key is
        /// removed and the list goes back to the pool.
        /// </summary>
        public bool Remove(T t, K k)
        {
            this.dictionary.TryGetValue(t, out List<K> list);
            if (list == null)
            {
                return false;
            }

            if (!list.Remove(k))
            {
                return false;
            }

            if (list.Count == 0)
            {
                this.dictionary.Remove(t);
                Pools.Release(list);
            }

            return true;
        }

        public bool Remove(T t)
        {
            this.dictionary.TryGetValue(t, out List<K> list);
            if (list != null)
            {
                Pools.Release(list);
            }

            return this.dictionary.Remove(t);
        }

        /// <summary>
        /// Returns a copy, or an empty array for an unknown key, so callers can change the map
        /// while looping over the result.
        /// </summary>
        public K[] GetAll(T t)
        {
            this.dictionary.TryGetValue(t, out List<K> list);
            if (list == null)
            {
                return new K[] { };
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the live pooled list, or null for an unknown key; do not hold it after the key
        /// is removed, since the pool may hand it out again.
        /// </summary>
        public List<K> this[T t]
        {
            get
            {
                this.dictionary.TryGetValue(t, out List<K> list);
                return list;
            }
        }
        
        public K GetOne(T t)
        {
            this.dictionary.TryGetValue(t, out List<K> list);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            return default(K);
        }

        public bool Contains(T t, K k)
        {
            this.dictionary.TryGetValue(t, out List<K> set);
            if (set == null)
            {
                return false;
            }

            return set.Contains(k);
        }

        public bool ContainsKey(T t)
        {
            return this.dictionary.ContainsKey(t);
        }

        public void Clear()
        {
            foreach (List<K> list in this.dictionary.Values)
            {
                Pools.Release(list);
            }
            this.dictionary.Clear();
        }
    }
}
