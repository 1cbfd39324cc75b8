using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NPBehave
{
    /// <summary>
    /// A dictionary whose values the tree editor serializes by reference, so each keeps its own
    /// type (a tree file gives the type of each value).
    /// </summary>
    [Serializable]
    public class SerializeReferenceDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializeReferenceDictionary()
        {
        }

        protected SerializeReferenceDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
