/*
 * Holds the role's items under the "items" key, plus two lookup tables, by class id and by
 * ItemType, that only the static BindProxy hook fills here. New and Remove hand each single change
 * to BindProxy. Bind clears both tables and replays every stored item, and Clear empties records
 * and tables together.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class ItemContainer : IRoleContainer
    {
        public Dictionary<int, List<ItemEns>> ID2Entity;
        public Dictionary<ItemType, List<ItemEns>> Type2Entity;
        public override string DataKey { get { return "items"; } }
        public ItemContainer(DDomain domain, DData db) : base(domain, db, true, true)
        {
            ID2Entity = new Dictionary<int, List<ItemEns>>();
            Type2Entity = new Dictionary<ItemType, List<ItemEns>>();
        }

        public static Action<ItemContainer, ItemEns, bool> BindProxy;
        /// <summary>
        /// If the new record is not an ItemEns, it returns null without calling BindProxy or OnAdd.
        /// </summary>
        public override DEntity New(string index, DData entityDB)
        {
            ItemEns ens = New(index, entityDB, false) as ItemEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, true);
            OnAdd(ens);
            return ens;
        }

        public override DEntity Remove(string index)
        {
            ItemEns ens = Remove(index, false) as ItemEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, false);
            OnRemove(ens);
            return ens;
        }

        public override void Clear()
        {
            base.Clear();
            ID2Entity.Clear();
            Type2Entity.Clear();
        }

        public void Bind()
        {
            ID2Entity.Clear();
            Type2Entity.Clear();
            foreach (ItemEns ens in m_Entities.Values)
            {
                BindProxy?.Invoke(this, ens, true);
            }
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return ItemEns.Create(this, index, entityDB, isDirty);
        }

        /// <summary>
        /// Goes through the New override, so BindProxy and OnAdd run for the item.
        /// </summary>
        public ItemEns Add(string index, DData entityDB)
        {
            return New(index, entityDB) as ItemEns;
        }

        public ItemEns GetItem(long iid)
        {
            return Query<ItemEns>(RadixHelper.UID(iid));
        }
        public ItemEns GetItem(string index)
        {
            return Query<ItemEns>(index);
        }

        /// <summary>
        /// Without copy, the caller gets the table's own list, so changing it changes the table;
        /// copy=true returns a separate list. A class id with no entry gives null, not an empty
        /// list.
        /// </summary>
        public List<ItemEns> FindByClassId(int classId, bool copy = false)
        {
            if (ID2Entity.TryGetValue(classId, out List<ItemEns> ens))
            {
                if (!copy) return ens;
                return new List<ItemEns>(ens);
            }
            return null;
        }

        /// <summary>
        /// A missing item counts as 0 rather than throwing.
        /// </summary>
        public int GetItemNumByIID(long iid)
        {
            var item = GetItem(iid);
            return item != null ? item.Amount : 0;
        }
    }
}
