using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Several values per key, kept in the order they were added; keys are not sorted.
    /// </summary>
    public class UnOrderMultiMap<T, K>
    {
        private readonly Dictionary<T, List<K>> dictionary = new Dictionary<T, List<K>>();

        public void Add(T t, K k)
        {
            if (!this.dictionary.TryGetValue(t, out List<K> list))
            {
                list = new List<K>();
                this.dictionary.Add(t, list);
            }
            list.Add(k);
        }

        public bool ContainsKey(T t)
        {
            return this.dictionary.ContainsKey(t);
        }

        public void Clear()
        {
            this.dictionary.Clear();
        }

        /// <summary>
        /// The key's values, or null when the key has none.
        /// </summary>
        public List<K> this[T t]
        {
            get
            {
                this.dictionary.TryGetValue(t, out List<K> list);
                return list;
            }
        }
    }
}
