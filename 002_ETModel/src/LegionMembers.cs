/*
 * Keeps the members of a legion, stored under data key "m", as child LegionMember entities.
 * Alongside them it maintains two indexes: ZoneMembers maps each district to the set of member
 * indexes in it, and OtherDists lists every district other than App.DistId that has members. The
 * OnAddEntity hook updates both indexes each time a member is added or removed. RefreshZones
 * rebuilds them from scratch from the current members.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LegionMembers : ILegionContainer
    {
        public override string DataKey { get { return "m"; } }

        /// <summary>
        /// 备注：
        /// League成员的战区比较特殊，主要用来做战区判断，会有多余数据：比如02服之战区选手，再跨服的时候，成员战区部分会保留02服，而Member则会刷新，无法做到
        /// 一一对应
        /// </summary>
        public Dictionary<int, HashSet<string>> ZoneMembers = new Dictionary<int, HashSet<string>>();

        /// <summary>
        /// Districts with at least one member, excluding App.DistId. HasCross is true when this set
        /// is non-empty.
        /// </summary>
        public HashSet<int> OtherDists = new HashSet<int>();

        public LegionMembers(DDomain domain, DData db, 
            bool isDirty = true, bool fromDomain = true) :
            base(domain, db, isDirty, fromDomain)
        { }

        public bool HasCross
        {
            get
            {
                return OtherDists.Count > 0;
            }
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            // Every child created from stored data becomes a LegionMember, which is what
            // OnAddEntity and RefreshZones cast to.
            return new LegionMember(this, index, entityDB, true);
        }

        protected override void OnAddEntity(DEntity entity, bool isRemove)
        {
            // Entities that are not LegionMember are ignored by both indexes.
            if (entity is LegionMember member)
            {
                if (isRemove)
                {
                    this.DelDistMember(member);
                    return;
                }
                this.AddDistMember(member);
            }
        }

        protected void AddDistMember(LegionMember member)
        {
            var dist = member.Dist;
            // A district is added to OtherDists only when its bucket is first created, so adding a
            // second member from the same district changes only the member set.
            if (!ZoneMembers.TryGetValue(dist, out var members))
            {
                members = new HashSet<string>();
                ZoneMembers.Add(dist, members);
                if (dist != App.DistId)//战区成员中不包含自己,方便跨服判断
                {
                    OtherDists.Add(dist);
                }
            }
            members.Add(member.Index);
        }

        protected void DelDistMember(LegionMember member)
        {
            var dist = member.Dist;
            // Once the last member of a district leaves, its bucket and its OtherDists entry are
            // both removed. Removing App.DistId from OtherDists does nothing, because it was never
            // added.
            if (ZoneMembers.TryGetValue(dist, out var members))
            {
                members.Remove(member.Index);
                if (members.Count == 0)
                {
                    OtherDists.Remove(dist);
                    ZoneMembers.Remove(dist);
                }
            }
        }

        public void RefreshZones()
        {
            // Both indexes are cleared before re-adding, so stale district entries (for example
            // after a member's Dist changed) do not survive the rebuild.
            this.OtherDists.Clear();
            this.ZoneMembers.Clear();
            foreach (LegionMember member in this.Values)
            {
                this.AddDistMember(member);
            }
        }

        public HashSet<string> GetDistMembers(int dist)
        {
            // Returns the live internal set, so a caller's edits change the index. An unknown
            // district gives null, not an empty set.
            if (ZoneMembers.TryGetValue(dist, out var members))
                return members;
            return null;
        }
    }
}
