/*
 * Keeps relic records under the "relic" key, creating each child through RelicEns.Create with the
 * dirty flag passed on.
 */
namespace ETModel
{
    public class RelicContainer : IRoleContainer
    {
        public override string DataKey { get { return "relic"; } }
        public RelicContainer(DDomain domain, DData db) : base(domain, db, true, true) { }
        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return RelicEns.Create(this, index, entityDB, isDirty);
        }
    }
}
