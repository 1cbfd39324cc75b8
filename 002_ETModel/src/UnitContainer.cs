/*
 * Holds the role's units under the "units" key, with lookup tables by id and by quality plus a
 * HeroCount, which nothing here fills except through the static BindProxy hook. New and Remove
 * pass each single change to BindProxy before OnAdd or OnRemove. Bind zeroes the tables and the
 * count and then replays every stored unit. Clear resets records, tables and count together.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class UnitContainer : IRoleContainer
    {
        public Dictionary<int, List<long>> ID2List;
        public Dictionary<int, List<long>> Quality2List;
        public override string DataKey { get { return "units"; } }
        public UnitContainer(DDomain domain, DData db) : base(domain, db, true, true)
        {
            ID2List = new Dictionary<int, List<long>>();
            Quality2List = new Dictionary<int, List<long>>();
            HeroCount = 0;
        }

        public int HeroCount { get; set; }

        public static Action<UnitContainer, UnitEns, bool> BindProxy;
        /// <summary>
        /// If the new record is not a UnitEns, it returns null and skips BindProxy and OnAdd.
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

        public override void Clear()
        {
            base.Clear();
            ID2List.Clear();
            Quality2List.Clear();
            HeroCount = 0;
        }

        public void Bind()
        {
            ID2List.Clear();
            Quality2List.Clear();
            HeroCount = 0;
            foreach (UnitEns ens in m_Entities.Values)
            {
                BindProxy?.Invoke(this, ens, true);
            }
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return UnitEns.Create(this, index, entityDB, isDirty);
        }

        public UnitEns GetUnit(string index)
        {
            return Query<UnitEns>(index);
        }

        /// <summary>
        /// Turns the numeric id into its RadixHelper.UID key text, the same form the string
        /// overload queries.
        /// </summary>
        public UnitEns GetUnit(long iid)
        {
            return GetUnit(RadixHelper.UID(iid));
        }
    }

}
