/*
 * Holds equipment under the "equips" key, and numeric ids are turned into key text with
 * RadixHelper.UID before querying.
 */
namespace ETModel
{
    public class EquipContainer : IRoleContainer
    {
        public override string DataKey { get { return "equips"; } }
        public EquipContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return EquipEns.Create(this, index, entityDB, isDirty);
        }

        /// <summary>
        /// Counts the records whose ClassId equals itemId by scanning all equipment, and gives 0
        /// for an empty container or an unknown id.
        /// </summary>
        public int GetCount(int itemId)
        {
            int nCount = 0;
            foreach (EquipEns ens in Values)
            {
                if (ens.ClassId == itemId) nCount++;
            }
            return nCount;
        }

        public EquipEns Get(long iid)
        {
            return Get(RadixHelper.UID(iid));
        }
        public EquipEns Get(string iid)
        {
            return Query<EquipEns>(iid);
        }
    }
}
