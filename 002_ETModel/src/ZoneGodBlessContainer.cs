/*
 * Keeps bless entries keyed by guid, together with caches built from them: counts of normal and
 * senior entries per slot, a list of all entries ordered by Time, and a list of entries per slot.
 * RefreshMembers rebuilds every cache from the stored entries, while AddMember and RemoveMember
 * change an entry and the caches together. Changing an entry's Slot or IsSenior directly leaves
 * the caches out of date until the next RefreshMembers.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ZoneGodBlessContainer : AGameplayContainer
    {
        public override string DataKey => "p4";

        public readonly Dictionary<int, int> Normals = new Dictionary<int, int>(30);
        
        public readonly Dictionary<int, int> Seniors = new Dictionary<int, int>(30);
        
        /// <summary>
        /// 宠物列表
        /// </summary>
        public readonly List<ZoneGodBless> Members = new List<ZoneGodBless>(256);

        /// <summary>
        /// 代号 -> 宠物
        /// </summary>
        public readonly Dictionary<int, List<ZoneGodBless>> Datas = new Dictionary<int, List<ZoneGodBless>>();

        public ZoneGodBlessContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB) => new ZoneGodBless(this, index, entityDB, isDirty);

        public override void Clear()
        {
            base.Clear();
            Normals.Clear();
            Seniors.Clear();
            Members.Clear();
            Datas.Clear();
        }

        public void RefreshMembers()
        {
            // Clearing first stops counts from doubling when the refresh runs again; each entry
            // then adds one to its slot's normal or senior count.
            Normals.Clear();
            Seniors.Clear();
            Members.Clear();
            Datas.Clear();
            foreach (ZoneGodBless bless in Values)
            {
                Members.Add(bless);
                var slot = bless.Slot;
                // 缓存
                CollectionHelper.Add(Datas, slot, bless);
                AddGuardNum(slot, bless.IsSenior);
            }

            // Sorts once after the loop, using each entry's Time as the score.
            SortHelper.SortQ(Members, ZoneGodBless.GetSortScore, true);
        }

        public void AddGuardNum(int rank, bool senior, int value = 1)
        {
            if (senior) CollectionHelper.AddValue(Seniors, rank, value);
            else CollectionHelper.AddValue(Normals, rank, value);
        }

        public void SubGuardNum(int rank, bool senior, int value = 1)
        {
            if (senior) CollectionHelper.AddValue(Seniors, rank, -value);
            else CollectionHelper.AddValue(Normals, rank, -value);
        }

        public int GetNormalNum(int rank)
        {
            return CollectionHelper.GetValue(Normals, rank);
        }

        public int GetSeniorNum(int rank)
        {
            return CollectionHelper.GetValue(Seniors, rank);
        }

        /// <summary>
        /// Gives null, not an empty list, for a slot with no entries.
        /// </summary>
        public List<ZoneGodBless> GetMembers(int rank)
        {
            if (Datas.TryGetValue(rank, out List<ZoneGodBless> value)) return value;
            return null;
        }

        public ZoneGodBless GetMember(string guid)
        {
            return Query(guid) as ZoneGodBless;
        }

        /// <summary>
        /// Passing false for delFromMembers leaves the ordered list untouched, but the entry is
        /// still removed from its slot's list and its slot's normal or senior count still drops by
        /// one.
        /// </summary>
        public void RemoveMember(ZoneGodBless member, bool delFromMembers = true)
        {
            Remove(member.Index);
            if (delFromMembers) Members.Remove(member);
            int slot = member.Slot;
            CollectionHelper.Remove(Datas, slot, member);
            SubGuardNum(slot, member.IsSenior);
        }

        public ZoneGodBless AddMember(string guid, int slot, long time, Fix64 addition, bool senior = false)
        {
            ZoneGodBless bless = New(guid, new DData("p1", slot, "p2", time)) as ZoneGodBless;
            bless.Addition = addition;
            if (senior)
            {
                bless.IsSenior = senior;
                AddGuardNum(slot, true);
            }
            else
            {
                AddGuardNum(slot, false);
            }

            // The new entry goes to the end of the list, so Members keeps its Time order only as
            // of the last RefreshMembers.
            Members.Add(bless);
            CollectionHelper.Add(Datas, bless.Slot, bless);
            return bless;
        }
    }
}
