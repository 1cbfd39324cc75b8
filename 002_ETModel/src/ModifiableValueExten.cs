/*
 * Adds an extension that removes every copy of an item from any ICollection by calling Remove
 * until it fails, then returns the count. For example, removing a from a, b, a returns 2.
 */
using System.Collections;
using System.Collections.Generic;

namespace ETModel
{
    public static class ModifiableValueExten
    {
        public static int RemoveAll<T>(this System.Collections.Generic.ICollection<T> collection, T item)
        {
            int times = 0;
            while (collection.Remove(item))
            {
                times++;
            }
            return times;
        }
    }
}
