/*
 * Extension helpers for lists and arrays. Strings are appended only when not already present, and
 * list elements can be swapped in place, which the two shuffles build on. Int and string arrays
 * get a linear search, with each Contains delegating to its IndexOf.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using System.Linq;
    using ETModel;

    public static class ListHelper
    {
        public static void AddEx(this List<string> list, string key, string pref = null)
        {
            // A null list or empty key is silently ignored. The prefix is applied before the
            // duplicate check, so key "a" with pref "x" is checked and stored as "xa".
            if (list == null || string.IsNullOrEmpty(key)) return;
            if (!string.IsNullOrEmpty(pref)) { key = pref + key; }
            if (list.Contains(key)) return;
            list.Add(key);
        }
        public static void AddRangeEx(this List<string> list, List<string> targetList)
        {
            // Duplicates inside targetList are skipped too, since each check sees keys already
            // added.
            if (targetList == null) return;
            for (int i = 0; i < targetList.Count; i++)
            {
                string key = targetList[i];
                if (list.Contains(key)) continue;
                list.Add(key);
            }
        }

        /// <summary>
        /// Indices are not checked, so an out-of-range index throws from the list indexer. Equal
        /// indices leave the list unchanged.
        /// </summary>
        public static void Swap<T>(this List<T> list, int index1, int index2)
        {
            T temp = list[index2];
            list[index2] = list[index1];
            list[index1] = temp;
        }

        /// <summary>
        /// Next(0, i + 1) is assumed here to exclude i + 1, so an element may stay in place by its
        /// own swap. If the upper bound is exclusive, this is a uniform Fisher-Yates
        /// shuffle.
        /// </summary>
        public static void SortRandom<T>(this List<T> list)
        {
            int random;
            for (var i = list.Count - 1; i > 0; i--)
            {
                random = RandomX.I.Next(0, i + 1);
                list.Swap(random, i);
            }
        }
        public static void SortRandom<T>(this List<T> list, RandomX randomX)
        {
            // Same shuffle, but it draws from the given generator instead of the shared RandomX.I.
            int random;
            for (var i = list.Count - 1; i > 0; i--)
            {
                random = randomX.Next(0, i + 1);
                list.Swap(random, i);
            }
        }
        public static int IndexOf(this int[] array, int key)
        {
            // Returns the first match, or -1 for null, empty or absent, e.g. [4,7,7] with key 7
            // gives 1.
            if (array == null || array.Length == 0) return -1;
            for (var i = 0; i < array.Length; i++)
            {
                if (array[i] == key) return i;
            }
            return -1;
        }
        public static bool Contains(this int[] array, int key)
        {
            return IndexOf(array, key) >= 0;
        }

        public static int IndexOf(this string[] array, string key)
        {
            if (array == null || array.Length == 0) return -1;
            for (var i = 0; i < array.Length; i++)
            {
                // String == compares content, and a null key matches the first null element.
                if (array[i] == key) return i;
            }
            return -1;
        }
        public static bool Contains(this string[] array, string key)
        {
            return IndexOf(array, key) >= 0;
        }
    }
}
