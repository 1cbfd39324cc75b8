/*
 * Stores collection records under the "collections" key, with children built by
 * CollectionEns.Create. Get(int) returns the record for an id, or null when it is absent or not a
 * CollectionEns.
 */
namespace ETModel
{
    public class CollectionContainer : IRoleContainer
    {
        public override string DataKey { get { return "collections"; } }
        public CollectionContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return CollectionEns.Create(this, index, entityDB, isDirty);
        }

        public CollectionEns Get(int id)
        {
            return Query(id) as CollectionEns;
        }
    }
}
