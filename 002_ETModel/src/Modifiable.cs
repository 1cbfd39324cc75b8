using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ETModel
{
    /// <summary>
    /// Pooled modifiable value: Value is the initial value passed through each enabled modifier in
    /// the order added, read afresh every time. A change to the initial value, to a modifier or to
    /// the modifier list raises PropertyChanged.
    /// </summary>
    public class Modifiable : Pool<Modifiable>, IModifiable
    {
        private static readonly PropertyChangedEventArgs s_EventArgs = PropertyChangedEventArgsPool.I.Get("Value");

        private PropertyValue m_Initial;
        private bool m_OwnsInitial;
        private readonly ModifierList m_Modifiers;

        public Modifiable()
        {
            m_Modifiers = new ModifierList(this);
        }

        /// <summary>
        /// With ownsInitial the initial value is disposed together with this one.
        /// </summary>
        public static Modifiable Create(PropertyValue initial, bool ownsInitial, bool isPool)
        {
            var ret = Take(isPool);
            ret.m_Initial = initial;
            ret.m_OwnsInitial = ownsInitial;
            initial.PropertyChanged += ret.Chain;
            return ret;
        }

        public IReadOnlyValue Initial => m_Initial;

        public ICollection<IModifier> Modifiers => m_Modifiers;

        public Fix64 Value
        {
            get
            {
                var value = m_Initial.Value;
                foreach (var modifier in m_Modifiers)
                {
                    if (modifier.Enabled)
                    {
                        value = modifier.Modify(value);
                    }
                }
                return value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Chain(object sender, PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, s_EventArgs);
        }

        /// <summary>
        /// The modifiers are let go but not disposed; whoever made them keeps them.
        /// </summary>
        public override void Dispose()
        {
            PropertyChanged = null;
            m_Modifiers.Clear();
            if (m_Initial != null)
            {
                m_Initial.PropertyChanged -= Chain;
                if (m_OwnsInitial)
                {
                    m_Initial.Dispose();
                }
                m_Initial = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Ordered list that listens to each modifier while it is in the list.
        /// </summary>
        private class ModifierList : ICollection<IModifier>
        {
            private readonly List<IModifier> m_List = new List<IModifier>();
            private readonly Modifiable m_Owner;

            public ModifierList(Modifiable owner)
            {
                m_Owner = owner;
            }

            public int Count => m_List.Count;

            public bool IsReadOnly => false;

            public void Add(IModifier item)
            {
                m_List.Add(item);
                item.PropertyChanged += m_Owner.Chain;
                m_Owner.Chain(this, null);
            }

            public bool Remove(IModifier item)
            {
                if (!m_List.Remove(item))
                {
                    return false;
                }
                item.PropertyChanged -= m_Owner.Chain;
                m_Owner.Chain(this, null);
                return true;
            }

            public void Clear()
            {
                foreach (var item in m_List)
                {
                    item.PropertyChanged -= m_Owner.Chain;
                }
                m_List.Clear();
                m_Owner.Chain(this, null);
            }

            public bool Contains(IModifier item) => m_List.Contains(item);

            public void CopyTo(IModifier[] array, int arrayIndex) => m_List.CopyTo(array, arrayIndex);

            public List<IModifier>.Enumerator GetEnumerator() => m_List.GetEnumerator();

            IEnumerator<IModifier> IEnumerable<IModifier>.GetEnumerator() => m_List.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => m_List.GetEnumerator();
        }
    }
}
