/*
 * Holds emblem records under the "emblems" key. Get(long) turns the numeric id into its
 * RadixHelper.UID key text and defers to Get(string), which queries by that key.
 */
namespace ETModel
{
    public class EmblemContainer : IRoleContainer
    {
        public override string DataKey { get { return "emblems"; } }
        public EmblemContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return EmblemEns.Create(this, index, entityDB, isDirty);
        }

        public EmblemEns Get(long iid)
        {
            return Get(RadixHelper.UID(iid));
        }
        public EmblemEns Get(string iid)
        {
            return Query<EmblemEns>(iid);
        }
    }
}
