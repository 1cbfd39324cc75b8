// Stands in for the ObjectCloner library's DeepClone extension.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ObjectCloner.Extensions
{
    public static class ObjectClonerExtensions
    {
        /// <summary>
        /// Copies the whole object graph field by field; strings and other immutable values are
        /// shared, an object met twice is copied once (so cycles and shared children survive).
        /// </summary>
        public static T DeepClone<T>(this T source)
        {
            return (T)Clone(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static object Clone(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }
            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is Type || source is Delegate)
            {
                return source;
            }
            if (copies.TryGetValue(source, out object done))
            {
                return done;
            }
            if (source is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                copies[source] = arrayCopy;
                int[] index = new int[array.Rank];
                CopyArray(array, arrayCopy, 0, index, copies);
                return arrayCopy;
            }
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                copies[source] = copy;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Clone(field.GetValue(source), copies));
                }
            }
            return copy;
        }

        private static void CopyArray(Array source, Array copy, int dimension, int[] index, Dictionary<object, object> copies)
        {
            for (int i = source.GetLowerBound(dimension); i <= source.GetUpperBound(dimension); i++)
            {
                index[dimension] = i;
                if (dimension + 1 < source.Rank)
                {
                    CopyArray(source, copy, dimension + 1, index, copies);
                }
                else
                {
                    copy.SetValue(Clone(source.GetValue(index), copies), index);
                }
            }
        }
    }
}
