/*
 * Holds special units under the "sunits" key, with two lookup tables that only the static
 * BindProxy hook fills here. New and Remove pass each single change to BindProxy before OnAdd or
 * OnRemove, and Bind replays every stored unit with true. Lookups accept either the key text or
 * the numeric id, which is turned into key text with RadixHelper.UID.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class SpecialUnitContainer : IRoleContainer
    {
        public Dictionary<int, List<long>> ID2List;
        public Dictionary<int, List<long>> Type2List;
        public override string DataKey { get { return "sunits"; } }
        public SpecialUnitContainer(DDomain domain, DData db) : base(domain, db, true, true)
        {
            ID2List = new Dictionary<int, List<long>>();
            Type2List = new Dictionary<int, List<long>>();
        }
        public static Action<SpecialUnitContainer, UnitEns, bool> BindProxy;

        /// <summary>
        /// If the created record is not a UnitEns, it returns null and skips BindProxy and OnAdd.
        /// </summary>
        public override DEntity New(string index, DData entityDB)
        {
            UnitEns ens = New(index, entityDB, false) as UnitEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, true);
            OnAdd(ens);
            return ens;
        }

        public override DEntity Remove(string index)
        {
            UnitEns ens = Remove(index, false) as UnitEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, false);
            OnRemove(ens);
            return ens;
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return UnitEns.Create(this, index, entityDB, isDirty);
        }

        /// <summary>
        /// Empties ID2List first, so the replay starts from an empty table.
        /// </summary>
        public void Bind()
        {
            ID2List.Clear();
            foreach (UnitEns ens in m_Entities.Values)
            {
                BindProxy?.Invoke(this, ens, true);
            }
        }

        public UnitEns GetSpecialUnit(string index)
        {
            return Query<UnitEns>(index);
        }

        public UnitEns GetSpecialUnit(long iid)
        {
            return GetSpecialUnit(RadixHelper.UID(iid));
        }

        public override void Clear()
        {
            base.Clear();
            ID2List.Clear();
        }
    }

}
