/*
 * Iteration helpers that tolerate null: each overload returns at once when the collection or the
 * delegate is null, and the Dictionary overloads visit keys only.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public class ModelUtil
    {
        public static void Foreach(DData data, Action<string> action)
        {
            if (data == null || action == null)
            {
                return;
            }
            foreach (string key in data.Keys)
            {
                action(key);
            }
        }

        /// <summary>
        /// Stops at the first item for which func returns true; later items are not visited.
        /// </summary>
        public static void Foreach<T>(HashSet<T> data, Func<T, bool> func)
        {
            if (data == null || func == null)
            {
                return;
            }
            foreach (var item in data)
            {
                if (func(item))
                    break;
            }
        }

        public static void Foreach<T>(HashSet<T> data, Action<T> action)
        {
            if (data == null || action == null)
            {
                return;
            }
            // The action must not add or remove items of data, since changing a HashSet during
            // enumeration throws InvalidOperationException.
            foreach (var item in data)
            {
                action(item);
            }
        }

        /// <summary>
        /// The func receives only keys, never values, and a true return ends the loop.
        /// </summary>
        public static void Foreach<T, K>(Dictionary<T, K> data, Func<T, bool> func)
        {
            if (data == null || func == null)
            {
                return;
            }
            foreach (var key in data.Keys)
            {
                if (func(key))
                    break;
            }
        }

        public static void Foreach<T, K>(Dictionary<T, K> data, Action<T> action)
        {
            if (data == null || action == null)
            {
                return;
            }
            foreach (var item in data.Keys)
            {
                action(item);
            }
        }
    }
}
