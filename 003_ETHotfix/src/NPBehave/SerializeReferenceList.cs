using System;
using System.Collections.Generic;

namespace NPBehave
{
    /// <summary>
    /// A list field whose items the tree editor serializes by reference, so each keeps its own
    /// type (a tree file gives the type of each item).
    /// </summary>
    [Serializable]
    public class SerializeReferenceList<T>
    {
        public List<T> List = new List<T>();

        public T this[int index]
        {
            get => List[index];
            set => List[index] = value;
        }
    }
}
