/*
 * Keeps one AttrGroup per long group type and creates groups on demand, giving every new group the
 * callback passed to Create. Refresh is the main write path: it fetches or creates the group,
 * resets it, and lets a handler refill it, so each refresh starts from reset values. Reads through
 * GetGroupValue fall back to PropertyValue.Defult when the group or attribute is absent. Dispose
 * releases everything, while ClearAndDispose disposes the groups but keeps the dictionary for
 * reuse.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class AttrGroups : Pool<AttrGroups>
    {
        public Dictionary<long, AttrGroup> Groups;
        private Action<string, PropertyValue> m_Action;

        public static AttrGroups Create(Action<string, PropertyValue> action, bool isPool)
        {
            AttrGroups state = Take(isPool);
            state.Groups = new Dictionary<long, AttrGroup>();
            state.m_Action = action;
            return state;
        }

        public override void Dispose()
        {
            if (Groups != null)
            {
                foreach (var keyValue in this.Groups)
                {
                    keyValue.Value.Dispose();
                }
                Pools.Release(this.Groups);
            }
            Groups = null;
            base.Dispose();
        }

        public void Refresh(long type, Action<AttrGroup> handler)
        {
            AttrGroup group = GetGroup(type, true);
            // Clearing before the handler runs means values the handler no longer sets are left at
            // their defaults instead of keeping stale numbers.
            group.Clear();
            handler.Invoke(group);
        }

        public PropertyValue GetGroupValue(long type, string attr)
        {
            AttrGroup group = GetGroup(type);
            // A missing group and a missing attribute both yield PropertyValue.Defult, so callers
            // get the shared default rather than null.
            return group?.GetPValue(attr) ?? PropertyValue.Defult;
        }

        public AttrGroup GetGroup(long type, bool addIfNoExist = false)
        {
            AttrGroup group;
            if (Groups.TryGetValue(type, out group))
            {
                return group;
            }

            // Without addIfNoExist a missing type returns null and the dictionary is left
            // unchanged.
            if (addIfNoExist)
            {
                group = AttrGroup.Create(type, m_Action);

                Groups.Add(type, group);
            }

            return group;
        }

        public void Clear(long type)
        {
            AttrGroup group;
            if (this.Groups.TryGetValue(type, out group))
            {
                group.Clear();
            }
        }

        public void ClearAll()
        {
            // Indexing while enumerating the keys works because AttrGroup.Clear only resets values
            // and never adds or removes groups.
            foreach (var item in Groups.Keys)
            {
                Groups[item].Clear();
            }
        }

        public void ClearAndDispose()
        {
            if (Groups != null)
            {
                foreach (var value in Groups.Values)
                {
                    value.Dispose();
                }
                // Unlike Dispose, the dictionary is emptied but kept, so the same AttrGroups can
                // take new groups afterwards.
                Groups.Clear();
            }
        }
    }
}
