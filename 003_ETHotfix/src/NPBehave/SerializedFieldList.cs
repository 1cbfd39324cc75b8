using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NPBehave
{
    /// <summary>
    /// A list field of a node that the tree editor can serialize: the items are in List, and a
    /// tree file writes it as an object with that one member.
    /// </summary>
    [Serializable, JsonObject]
    public class SerializedFieldList<T> : IEnumerable<T>
    {
        public List<T> List = new List<T>();

        public int Count => List.Count;

        public int IndexOf(T item) => List.IndexOf(item);

        public T this[int index]
        {
            get => List[index];
            set => List[index] = value;
        }

        public List<T>.Enumerator GetEnumerator() => List.GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
    }
}
