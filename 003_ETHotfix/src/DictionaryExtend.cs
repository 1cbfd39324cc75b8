/*
 * Extension helpers that walk hash sets, dictionaries and arrays with callbacks, and remove or
 * dispose dictionary entries. In every callback form that returns bool, returning true stops the
 * walk early. When the element types pass IsValueType, the hash set and dictionary forms hand the
 * work to ModelUtil.Foreach; otherwise they walk the collection with its own enumerator. The
 * removal helpers build on these loops: ClearAndDispose walks the keys first and only then clears
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
    public static class DictionaryExtend
    {
        public static Type Fix64Type = typeof(Fix64);
        public static Type Fix3Type = typeof(Fix3);
        public static Type StrType = typeof(string);

        /// <summary>
        /// Counts as true for any CLR value type and also for Fix64, Fix3 and string, which are not
        /// all value types. Example: int gives true because int is a value type, string gives true
        /// by the explicit check, and a Component subclass gives false.
        /// </summary>
        public static bool IsValueType<T>()
        {
            var type = typeof(T);
            bool result = type.IsValueType ||
                type == Fix64Type ||
                type == Fix3Type ||
                type == StrType;
            return result;
        }

        /// <summary>
        /// Calls func on each element until func returns true.
        /// </summary>
        public static void Foreach<T> (this HashSet<T> self, Func<T, bool> func)
        {
            if (IsValueType<T>())
            {
                ModelUtil.Foreach<T>(self, func);
                return;
            }
            var enumerator = self.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (func(enumerator.Current))
                    break;
            }
        }

        public static void Foreach<T>(this HashSet<T> self, Action<T> func)
        {
            if (IsValueType<T>())
            {
                ModelUtil.Foreach<T>(self, func);
                return;
            }
            var enumerator = self.GetEnumerator();
            while (enumerator.MoveNext())
            {
                func(enumerator.Current);
            }
        }

        //遍历 字典 key
        public static void Foreach<T, K>(this Dictionary<T, K> self, Func<T, bool> func)
        {
            if (IsValueType<T>() && IsValueType<K>())
            {
                ModelUtil.Foreach<T, K>(self, func);
                return;
            }
            var enumerator = self.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (func(enumerator.Current.Key))
                    break;
            }
        }

        public static void Foreach<T, K>(this Dictionary<T, K> self, Action<T> func)
        {
            if (IsValueType<T>() && IsValueType<K>())
            {
                ModelUtil.Foreach<T, K>(self, func);
                return;
            }
            var enumerator = self.GetEnumerator();
            while (enumerator.MoveNext())
            {
                func(enumerator.Current.Key);
            }
        }

        /// <summary>
        /// On the ModelUtil path, each value is fetched again with self[key] for every key that is
        /// visited.
        /// </summary>
        public static void Foreach<T, K>(this Dictionary<T, K> self, Func<T, K, bool> func)
        {
            if (IsValueType<T>() && IsValueType<K>())
            {
                ModelUtil.Foreach<T, K>(self, key =>
                {
                    return func(key, self[key]);
                });
            }
            else
            {
                var enumerator = self.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (func(enumerator.Current.Key, enumerator.Current.Value))
                        break;
                }
            }
        }

        public static void Foreach<T, K>(this Dictionary<T, K> self, Action<T, K> func)
        {
            if (IsValueType<T>() && IsValueType<K>())
            {
                ModelUtil.Foreach<T, K>(self, key =>
                {
                    func(key, self[key]);
                });
            }
            else
            {
                var enumerator = self.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    func(enumerator.Current.Key, enumerator.Current.Value);
                }
            }
        }

        //批量删除key
        public static void RemoveKeys<T, K>(this Dictionary<T, K> self, Action<List<T>> action)
            where K : Component
        {
            var keys = Pools.GetList<T>();
            action?.Invoke(keys);
            foreach (var item in keys)
            {
                self.Remove(item);
            }
            Pools.Release(keys);
        }

        public static void RemoveAndDispose<T, K>(this Dictionary<T, K> self, T key)
            where K: Component
        {
            K value;
            // Disposes the stored component, if it is not null, before removing its key; a missing
            // key does nothing.
            if (self.TryGetValue(key, out value))
            {
                Component comp = value;
                if (comp != null)
                    comp.Dispose();
                self.Remove(key);
            }
        }

        public static void ClearAndDispose<T, K>(this Dictionary<T, K> self)
            where K : Component
        {
            // K is a Component, so this goes through the key enumerator; null values are skipped
            // rather than disposed.
            self.Foreach(key =>
            {
                Component comp = self[key];
                if (comp == null)
                    return;
                comp.Dispose();
            });
            // Clear runs after the loop so the dictionary is not changed while it is being
            // enumerated.
            self.Clear();
        }

        //遍历 一维数组
        public static void ForeachKey<T>(this T[] self, Func<int, bool> func)
        {
            for (int i=0;i<self.Length;++i)
            {
                if (func(i))
                    break;
            }
        }
        public static void ForeachKey<T>(this T[] self, Action<int> func)
        {
            for (int i = 0; i < self.Length; ++i)
            {
                func(i);
            }
        }
        public static void Foreach<T>(this T[] self, Func<T, bool> func)
        {
            for (int i = 0; i < self.Length; ++i)
            {
                if (func(self[i]))
                    break;
            }
        }
        public static void Foreach<T>(this T[] self, Action<T> func)
        {
            for (int i = 0; i < self.Length; ++i)
            {
                func(self[i]);
            }
        }
        /// <summary>
        /// Gets both the index and the element; returning true ends the loop.
        /// </summary>
        public static void Foreach<T>(this T[] self, Func<int, T, bool> func)
        {
            for (int i = 0; i < self.Length; ++i)
            {
                if (func(i, self[i]))
                    break;
            }
        }
        public static void Foreach<T>(this T[] self, Action<int, T> func)
        {
            for (int i = 0; i < self.Length; ++i)
            {
                func(i, self[i]);
            }
        }
    }
}
