/*
 * Holds the saved form of a behaviour tree and the helpers it uses. NPBehaveData stores every
 * node's data in a dictionary keyed by int. The root node data carries the initial shared
 * blackboard values into the runtime Root it builds. SerializeReferenceArray wraps a plain T array
 * and sends every collection interface member to that array. The shared value types give values of
 * any T one non-generic base, so a single dictionary can hold them all. Values are copied between
 * them through a chain of SetValueFrom overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NPBehave
{
    [Serializable]
    public class NPBehaveData
    {
        [Serializable]
        public class NodeDictionary : SerializeReferenceDictionary<int, ANPNodeDataBase>
        {
            public NodeDictionary()
            {
            }

            /// <summary>
            /// Passes the serialization info and context to the base, so the dictionary can be
            /// rebuilt during deserialization.
            /// </summary>
            protected NodeDictionary(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        public string id;
        public NodeDictionary allNode = new();
        public object args;
    
    }
    
    [Serializable]
    public class NPRootNodeData:ANPNodeDataBase
    {
        [Serializable]
        public class SharedValueDictionary : SerializeReferenceDictionary<string, ASharedValue>
        {
            public SharedValueDictionary()
            {
            }

            protected SharedValueDictionary(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }
        /// <summary>
        /// Keyed by string; this whole dictionary is handed to the Root constructor as its
        /// blackboard values.
        /// </summary>
        public SharedValueDictionary blackboardValues = new();
        [NonSerialized] public Root Root;

    
        public override Decorator CreateDecoratorNode(RuntimeTree runtimeTree, Node node)
        {
            // Root gets the child, the runtime tree's clock and the blackboard values. The result
            // is stored in the public Root field, which stays null until this method runs.
            Root = new Root(node, runtimeTree.GetClock, blackboardValues);
            return Root;
        }

        public override Node GetNode()
        {
            return Root;
        }
    }
    
    

    /// <summary>
    /// A fixed-size wrapper whose members all forward to the inner array, so it behaves like T[]
    /// for indexing, enumeration, structural comparison and the non-generic IList.
    /// </summary>
    [Serializable]
    public class SerializeReferenceArray<T> : ICloneable, IList, ICollection, IEnumerable, IStructuralComparable,
        IStructuralEquatable
    {
        protected T[] items;

        public T[] Array => items;
        
        public int Length => items.Length;
        /// <summary>
        /// The length is fixed here: a count of 3 gives three slots, each holding default(T).
        /// </summary>
        public SerializeReferenceArray(int count) =>
            items = new T[count];

        public T this [int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        #region ICollection

        int ICollection.Count => ((ICollection) items).Count;

        public bool IsSynchronized => items.IsSynchronized;

        public object SyncRoot => items.SyncRoot;

        public void CopyTo(System.Array array, int index)
            => items.CopyTo(array, index);

        #endregion

        #region ICloneable

        /// <summary>
        /// Returns a shallow copy of the inner array as an object, not a new
        /// SerializeReferenceArray.
        /// </summary>
        public object Clone() => items.Clone();

        #endregion

        #region IStructuralEquatable

        int IStructuralComparable.CompareTo(object other, IComparer comparer) =>
            ((IStructuralComparable) items).CompareTo(other, comparer);

        bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer) =>
            ((IStructuralEquatable) items).Equals(other, comparer);

        int IStructuralEquatable.GetHashCode(IEqualityComparer comparer) =>
            ((IStructuralEquatable) items).GetHashCode(comparer);

        #endregion

        #region IEnumerable

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        #endregion
        
        
        #region IList

        object IList.this[int index]
        {
            get => items[index];
            // Goes through the array's own IList indexer, so a value of the wrong type is rejected
            // at runtime.
            set => ((IList) items)[index] = value;
        }
        
        public bool IsFixedSize => items.IsFixedSize;
        public bool IsReadOnly => items.IsReadOnly;
        /// <summary>
        /// Arrays have a fixed size, so the array's IList Add, Insert, Remove and RemoveAt throw
        /// NotSupportedException. Clear resets the elements to their defaults without changing
        /// Length.
        /// </summary>
        int IList.Add(object value) => ((IList)items).Add(value); void IList.Clear() => ((IList)items).Clear();
        bool IList.Contains(object value) => ((IList)items).Contains(value);
        int IList.IndexOf(object value) => ((IList)items).IndexOf(value);
        void IList.Insert(int index, object value) => ((IList)items).Insert(index, value);
        void IList.Remove(object value) => ((IList)items).Remove(value);
        void IList.RemoveAt(int index) => ((IList)items).RemoveAt(index);
        
        #endregion
    }
    
    /// <summary>
    /// This non-generic base lets values with different T share one SharedValueDictionary and be
    /// copied without knowing T.
    /// </summary>
    [Serializable]
    public abstract class ASharedValue
    {
        public abstract Type ValueType { get; }

        public abstract void SetValueFrom(ASharedValue sharedValue);
    }

    [Serializable]
    public abstract class ASharedValueBase<T>: ASharedValue, ISharedValue<T>
    {
        /// <summary>
        /// Not serialized, so after loading it holds default(T) until one of the SetValueFrom
        /// overloads assigns it.
        /// </summary>
        [NonSerialized]
        public T Value;

        public T GetValue()
        {
            return Value;
        }

        public override void SetValueFrom(ASharedValue aSharedValue)
        {
            // The source is rejected if it is null or if its T differs. For example, an
            // ASharedValueBase<int> passed to an ASharedValueBase<float> logs an error and
            // returns, leaving Value unchanged.
            if (aSharedValue == null || !(aSharedValue is ASharedValueBase<T> sharedValueBase))
            {
                Log.Error($"{typeof(T)} Copy failed, anpBbValue is null or illegal type");
                return;
            }
            
            // The copy goes through three overloads in turn: the abstract one, then the protected
            // ISharedValue<T> one, then the T one. A subclass can override the last one to change
            // how a value is assigned.
            SetValueFrom((ISharedValue<T>)sharedValueBase);
        }

        protected virtual void SetValueFrom(ISharedValue<T> sharedValue)
        {
            if (sharedValue == null || !(sharedValue is ASharedValueBase<T>))
            {
                Log.Error($"{typeof(T)} Copy failed, anpBbValue is null or illegal type");
                return;
            }
            SetValueFrom(sharedValue.GetValue());
        }

        /// <summary>
        /// Plain assignment: when T is a reference type, both shared values end up pointing at the
        /// same object.
        /// </summary>
        public virtual void SetValueFrom(T sharedValue)
        {
            Value = sharedValue;
        }
    }
}
