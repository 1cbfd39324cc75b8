/*
 * Holds title records under the "title" key, each built as an AppellationEns from its stored data.
 */
namespace ETModel
{
    public class AppellationContainer : IRoleContainer
    {
        public override string DataKey { get { return "title"; } }
        public AppellationContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new AppellationEns(this, index, entityDB, isDirty);
        }
        /// <summary>
        /// Scans every record and compares its Index with the decimal text of configId, so 105
        /// matches "105". The cost grows with the number of titles because no keyed lookup is used.
        /// </summary>
        public bool HasAppellation(int configId)
        {
            foreach (AppellationEns ens in Values)
            {
                if (ens.Index == configId.ToString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same scan as HasAppellation and returns the first matching record, or null.
        /// </summary>
        public AppellationEns GetEns(int configId)
        {
            foreach (AppellationEns ens in Values)
            {
                if (ens.Index == configId.ToString())
                {
                    return ens;
                }
            }
            return null;
        }
    }
}
