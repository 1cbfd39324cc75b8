/*
 * Keeps a pooled set of named attribute values for one group type, keyed by attribute name.
 * Callers write values with SetAttrModifier, which overwrites, or AddAttrModifier, which
 * accumulates, and read them with GetValue or GetPValue. The callback given to Create fires only
 * when a name gets its first PropertyValue, so a listener can hook that object once and see later
 * writes through it. Clear resets values in place without removing entries, so those hooked
 * objects stay valid.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class AttrGroup : Pool<AttrGroup>
    {
        public Dictionary<string, PropertyValue> Attrs;
        public long GroupType { get; private set; }
        private Action<string, PropertyValue> m_Action;

        public static AttrGroup Create(long type, Action<string, PropertyValue> action)
        {
            AttrGroup group = Take(true);
            group.GroupType = type;
            group.m_Action = action;
            // A new dictionary is made on every Create because Dispose hands the old one to
            // Pools.Release and sets Attrs to null.
            group.Attrs = new Dictionary<string, PropertyValue>();
            return group;
        }

        public override void Dispose()
        {
            if (Attrs != null)
            {
                foreach (var keyValue in this.Attrs)
                {
                    // Each PropertyValue is disposed before the dictionary is released, so values
                    // obtained earlier through GetPValue must not be used after Dispose.
                    keyValue.Value.Dispose();
                }
                Pools.Release(this.Attrs);
            }
            Attrs = null;
            base.Dispose();
        }

        public Fix64 GetValue(string attr)
        {
            PropertyValue value;
            if (Attrs.TryGetValue(attr, out value))
            {
                return value.Value;
            }
            // A missing attribute reads as zero rather than failing; use GetPValue to tell a
            // missing entry from a zero one.
            return Fix64.zero;
        }

        public PropertyValue GetPValue(string attr)
        {
            PropertyValue value;
            if (Attrs.TryGetValue(attr, out value))
            {
                return value;
            }
            return null;
        } 

        public void SetAttrModifier(string attr, Fix64 value, bool isDebuff, Fix64 defaultValue = default)
        {
            // Debuffs are stored negated: value 5 with isDebuff true stores -5.
            var modifier = isDebuff ? -value : value;
            PropertyValue valueRef;
            // An existing entry is overwritten in place; its default is not reset and the callback
            // is not raised again.
            if (Attrs.TryGetValue(attr, out valueRef))
            {
                valueRef.Value = modifier;
                return;
            }
            Attrs.Add(attr, PropertyValue.Create(modifier, true));
            // New entries get their default before the callback runs, so the listener receives a
            // fully set-up value.
            Attrs[attr].SetDefault(defaultValue);
            m_Action?.Invoke(attr, Attrs[attr]);
        }

        public void AddAttrModifier(string attr, Fix64 value, bool isDebuff, Fix64 defaultValue)
        {
            var modifier = isDebuff ? -value : value;
            PropertyValue valueRef;
            if (Attrs.TryGetValue(attr, out valueRef))
            {
                // Modifiers accumulate: an entry at 3 given 2 as a debuff becomes 1.
                valueRef.Value += modifier;
                return;
            }
            // The first write for a name creates the entry the same way SetAttrModifier does,
            // including the default and the callback.
            Attrs.Add(attr, PropertyValue.Create(modifier, true));
            Attrs[attr].SetDefault(defaultValue);
            m_Action?.Invoke(attr, Attrs[attr]);
        }

        public void Clear()
        {
            foreach (var item in Attrs)
            {
                // Entries stay in the dictionary and each non-null value only gets SetDefault(),
                // so objects already handed to listeners remain the ones in use.
                if (item.Value != null)
                {
                    item.Value.SetDefault();
                }
            }
        }
    }
}
